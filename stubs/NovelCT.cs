// Stand-in for the scanner maker's NovelCT protocol-file library: the object model of a CT protocol
// file (protocol, timing groups, series, clusters, recons and their named parameters), read from
// XML with XmlSerializer.
using System.Collections.Generic;
using System.Xml.Serialization;

namespace NovelCT
{
    /// <summary>
    /// One named protocol value; the value is text, converted by the reader.
    /// </summary>
    public class NovelScanParameter
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }

    public class NovelScanCluster
    {
        public List<NovelScanParameter> Parameters { get; set; } = new List<NovelScanParameter>();
    }

    public class NovelScanRecon
    {
        public List<NovelScanParameter> Parameters { get; set; } = new List<NovelScanParameter>();
    }

    public class NovelScanReformat
    {
    }

    /// <summary>
    /// One series: a TOPO, AXIAL or HELICAL scan with its clusters and recons.
    /// </summary>
    public class NovelScanSeries
    {
        [XmlAttribute]
        public string ScanType { get; set; }

        public List<NovelScanParameter> Parameters { get; set; } = new List<NovelScanParameter>();

        public List<NovelScanCluster> Clusters { get; set; } = new List<NovelScanCluster>();

        public List<NovelScanRecon> Recons { get; set; } = new List<NovelScanRecon>();
    }

    public class NovelScanTimingGroup
    {
        [XmlElement("NovelScanSeries")]
        public List<NovelScanSeries> NovelScanSeries { get; set; } = new List<NovelScanSeries>();
    }

    public class NovelScanInfomationGroup
    {
    }

    /// <summary>
    /// The root of a protocol file: the protocol's own parameters and its timing groups.
    /// </summary>
    public class NovelScanProtocol
    {
        public List<NovelScanParameter> Parameters { get; set; } = new List<NovelScanParameter>();

        public List<NovelScanTimingGroup> TimingGroups { get; set; } = new List<NovelScanTimingGroup>();
    }
}
