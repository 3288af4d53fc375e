/*
 * Checks how the CT panel reads, copies and converts scan protocols. Each shipped protocol file is
 * split into its id and XML body, which must deserialize into TOPO, AXIAL and HELICAL series
 * holding every parameter the protocol reader takes. A GarsaRixs built by Protocol goes through an
 * XML round trip, a JSON conversion into plan series, and the insert-protocol dialog's view model.
 * That view model enables protocol and scan types according to the protocol it is given, and hands
 * back a retyped copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Novel.CommonUtil.Helpers;
using NovelCT;
using NovelSPECTAcqDefine;
using LanbeFen.MainParamCtrls.Data;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.Models;
using LanbeFen.NovelCTParamCtrls.Utils;
using LanbeFen.NovelCTParamCtrls.ViewModels;
using Xunit;

namespace LanbeFen.Tests
{
    public class CTProtocolTests
    {
        /// <summary>
        /// The parameters the CT panel's protocol reader takes from each series' cluster and recon.
        /// </summary>
        private static readonly Dictionary<string, string[][]> SeriesParameters = new Dictionary<string, string[][]>
        {
            ["TOPO"] = new[]
            {
                new[] { "kv", "ma", "bowtiefilter", "topostartangle", "startmode", "scandirection", "scanlength", "autovoicedelay", "prescanrecording", "postscanrecording" },
                new[] { "reconname", "kernelname", "width", "level" }
            },
            ["AXIAL"] = new[]
            {
                new[] { "kv", "ma", "collimatoropening", "bowtiefilter", "scandirection", "scanspeed", "tableposition", "tablefeed", "numberofacquisitions", "tiltangle", "startmode", "clusterdelay", "intershotdelay", "fullacquisition", "autovoicedelay", "prescanrecording", "postscanrecording" },
                new[] { "reconname", "kernelname", "fieldofview", "reconcenterx", "reconcentery", "startacquisitionnumber", "endacquisitionnumber", "reconlength", "imagethickness", "width", "level", "fullrecon", "lisaweighting" }
            },
            ["HELICAL"] = new[]
            {
                new[] { "kv", "ma", "collimatoropening", "bowtiefilter", "scandirection", "scanspeed", "startmode", "clusterdelay", "pitch", "mamodulation", "autovoicedelay", "prescanrecording", "postscanrecording" },
                new[] { "reconname", "kernelname", "fieldofview", "reconcenterx", "reconcentery", "spiralreconincrement", "reconlength", "imagethickness", "width", "level", "lisaweighting" }
            }
        };

        /// <summary>
        /// Lowercases every name, so the checks below compare names without regard to case.
        /// </summary>
        private static IEnumerable<string> Names(List<NovelScanParameter> parameters)
        {
            return parameters.Select(p => p.Name.ToLower());
        }

        /// <summary>
        /// Each row is one theory case: the configured CT protocol file name, then the NM one.
        /// </summary>
        public static IEnumerable<object[]> ProtocolFiles()
        {
            yield return new object[] { NovelSPECTAcqCTConfig.cTProtocol };
            yield return new object[] { NovelSPECTAcqCTConfig.nMProtocol };
        }

        [Theory]
        [MemberData(nameof(ProtocolFiles))]
        public void ShippedProtocolFileSplitsAndReadsWithEveryParameterTheReaderNeeds(string file)
        {
            string id = null;
            // The name is resolved against the test output directory. XmlSplit returns the XML
            // body and puts the protocol id into the ref argument.
            string xml = NovelXmlHelper.XmlSplit(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Encoding.UTF8, ref id);
            NovelScanProtocol protocol = (NovelScanProtocol)new XmlSerializer(typeof(NovelScanProtocol)).Deserialize(new StringReader(xml));

            // The split-off id must be exactly 32 lowercase hexadecimal characters.
            Assert.Matches("^[0-9a-f]{32}$", id);
            // xUnit's Subset takes the superset first, so this passes when the protocol-level
            // names include all three listed names.
            Assert.Subset(new HashSet<string>(Names(protocol.Parameters)), new HashSet<string> { "anatomicalregion", "patientposition", "protocolname" });
            List<NovelScanSeries> series = protocol.TimingGroups.SelectMany(g => g.NovelScanSeries).ToList();
            // Series are flattened across all timing groups in file order, and must come out as
            // exactly TOPO, AXIAL, HELICAL.
            Assert.Equal(new[] { "TOPO", "AXIAL", "HELICAL" }, series.Select(s => s.ScanType));
            foreach (NovelScanSeries one in series)
            {
                Assert.Contains("title", Names(one.Parameters));
                // Single throws unless the series has exactly one cluster, and likewise one recon
                // below. Entry [0] of the scan type's row lists the cluster names the file must
                // contain, and [1] lists the recon names.
                Assert.Subset(new HashSet<string>(Names(one.Clusters.Single().Parameters)), new HashSet<string>(SeriesParameters[one.ScanType][0]));
                Assert.Subset(new HashSet<string>(Names(one.Recons.Single().Parameters)), new HashSet<string>(SeriesParameters[one.ScanType][1]));
            }
        }

        /// <summary>
        /// The type goes into both ProtocolType and ClusterData.ScanType. ProtocolID and
        /// CTScanScopeNum are set to non-default values, so the round-trip test can see they do not
        /// come back.
        /// </summary>
        private static GarsaRixs Protocol(string type)
        {
            return new GarsaRixs
            {
                ProtocolTitle = "轴扫",
                ProtocolName = "CT Routine",
                ProtocolType = type,
                CDT = 3.5f,
                CDT2 = 4.5f,
                DLP = 120f,
                ProtocolID = "0123456789abcdef0123456789abcdef",
                CTScanScopeNum = 2,
                ClusterData = new NovelCTClusterDataBase
                {
                    ScanType = type,
                    Kv = 120,
                    CollimatorOpening = 1.25f,
                    StartMode = 2,
                    ScanDirection = 1,
                    Feeds = new List<NovelValue> { new NovelValue { Name = "1.25", Value = "1.25" } }
                },
                ReconData = new NovelCTReconDataBase { ReconStartPosition = 502.5, ReconEndPosition = 397.5, ImageThickness = 0.625f, KernelName = "Standard" }
            };
        }

        [Fact]
        public void ProtocolXmlRoundTripKeepsItsDataAndDropsRunTimeState()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(GarsaRixs));
            StringWriter writer = new StringWriter();
            // The same serializer instance writes and reads, so the type is the only thing the
            // round trip depends on.
            serializer.Serialize(writer, Protocol("AXIAL"));

            GarsaRixs read = (GarsaRixs)serializer.Deserialize(new StringReader(writer.ToString()));

            // Comparing tuples checks every field in one assertion. The title holds non-ASCII
            // text, so this also shows it survives serialization.
            Assert.Equal(("轴扫", "CT Routine", "AXIAL", 3.5f, 4.5f, 120f), (read.ProtocolTitle, read.ProtocolName, read.ProtocolType, read.CDT, read.CDT2, read.DLP));
            // The u suffixes are needed because Kv and ScanDirection are unsigned. With int
            // literals the tuple types would differ and the assertion would fail.
            Assert.Equal((120u, 1.25f, 2, 1u, "1.25"), (read.ClusterData.Kv, read.ClusterData.CollimatorOpening, read.ClusterData.StartMode, read.ClusterData.ScanDirection, read.ClusterData.Feeds.Single().Value));
            Assert.Equal((502.5, 397.5, 0.625f, "Standard"), (read.ReconData.ReconStartPosition, read.ReconData.ReconEndPosition, read.ReconData.ImageThickness, read.ReconData.KernelName));
            // ProtocolID comes back null, and CTScanScopeNum comes back as -1 rather than the 2
            // that was written.
            Assert.Null(read.ProtocolID);
            Assert.Equal(-1, read.CTScanScopeNum);
        }

        [Fact]
        public void PlanWrittenFromTheProtocolsKeepsTheirDoses()
        {
            // Converts a one-protocol list into the plan's series type. The doses and cluster
            // values must carry over under the plan's own member names.
            ObservableCollection<NovelCTSeriesInfo> plan = JsonHelper.Convert<ObservableCollection<NovelCTSeriesInfo>>(new ObservableCollection<GarsaRixs> { Protocol("AXIAL") });

            NovelCTSeriesInfo series = plan.Single();
            // StartMode 2 arrives in startModel, and CDT, CDT2 and DLP arrive in cTD, cTD2 and
            // dLP.
            Assert.Equal((3.5f, 4.5f, 120f, 2, 120u), (series.cTD, series.cTD2, series.dLP, series.clusterData.startModel, series.clusterData.kv));
        }

        [Fact]
        public void InsertDialogGivesACopyOfTheProtocolTheChosenScanType()
        {
            GarsaRixs selected = Protocol("AXIAL");
            // Marking the source as scanning lets the test show that the copy does not inherit the
            // flag.
            selected.IsScanning = true;
            NovelCTInsertProtocolViewModel viewModel = new NovelCTInsertProtocolViewModel(selected);

            // For an AXIAL protocol, the first two of the three protocol types are enabled and the
            // last is not. All three scan types are enabled.
            Assert.Equal(new[] { true, true, false }, viewModel.ProtocolTypeDataSource.Select(t => t.IsTypeEnabled));
            Assert.Equal(new[] { true, true, true }, viewModel.ScanTypeDataSource.Select(t => t.IsTypeEnabled));
            NovelCTParameterType helical = viewModel.ProtocolTypeDataSource.Single(t => t.TypeValue == "HELICAL");
            // Setting the selected type is what fills that type's SelectProtocolItem with the copy
            // read on the next line.
            viewModel.SelectTypeItem = helical;

            GarsaRixs inserted = helical.SelectProtocolItem;
            Assert.NotSame(selected, inserted);
            // The copy takes the new type in both places, along with that type's title.
            Assert.Equal(("HELICAL", "HELICAL", "螺旋扫描"), (inserted.ProtocolType, inserted.ClusterData.ScanType, inserted.ProtocolTitle));
            // The copy gets a new ID instead of the source's, and its scanning flag is cleared.
            Assert.NotEqual(selected.ProtocolID, inserted.ProtocolID);
            Assert.False(inserted.IsScanning);
            // The source keeps its own type, while the cluster values of the copy, such as the
            // collimator opening, are carried over.
            Assert.Equal(("AXIAL", 1.25f), (selected.ProtocolType, inserted.ClusterData.CollimatorOpening));
        }

        [Fact]
        public void InsertDialogOffersOnlyAScoutForAScoutProtocol()
        {
            // A TOPO protocol leaves only the TOPO protocol type enabled, and only the CLUSTER and
            // TXT scan types, in that order.
            NovelCTInsertProtocolViewModel viewModel = new NovelCTInsertProtocolViewModel(Protocol("TOPO"));

            Assert.Equal(new[] { "TOPO" }, viewModel.ProtocolTypeDataSource.Where(t => t.IsTypeEnabled).Select(t => t.TypeValue));
            Assert.Equal(new[] { "CLUSTER", "TXT" }, viewModel.ScanTypeDataSource.Where(t => t.IsTypeEnabled).Select(t => t.TypeValue));
        }
    }
}
