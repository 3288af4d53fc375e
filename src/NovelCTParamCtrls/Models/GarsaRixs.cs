/*
 * Holds one CT scan protocol: titles, dose figures, patient position, anatomical region, scan
 * length and the nested cluster and recon data. Every property setter raises a change notification
 * through BaseViewModel's OnPropertyChanged, so bound views update. XmlSerializer writes most
 * values as attributes and the two nested data objects as child elements. The scanning state,
 * scope counters and protocol ID are marked XmlIgnore, so they keep their field defaults after
 * loading. Clone gives a shallow copy.
 */
using System;
using System.Xml.Serialization;

using LanbeFen.NovelCTParamCtrls.ViewModels;
using LanbeFen.NovelCTParamCtrls.DataBase;

namespace LanbeFen.NovelCTParamCtrls.Models
{
    /// <summary>
    /// Serializable allows runtime serialization, and XmlType fixes the XML type name as GarsaRixs.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "GarsaRixs")]
    public class GarsaRixs : BaseViewModel, ICloneable
    {
        private string protocolTitle;
        private string protocolName;
        private string protocolType;

        private float cTD;
        private float dLP;
        private float cTD2;
        private float dLP2;

        private bool isPopOpen;
        private bool isEndScan;
        private bool isScanning;

        /// <summary>
        /// Both counters start at -1. A deserialized instance keeps -1 because the matching
        /// properties are XmlIgnore.
        /// </summary>
        private int cTScanScopeIndex = -1;
        private int cTScanScopeNum = -1;

        /// <summary>
        /// These two fields hold references, so Clone copies the references and not the objects.
        /// </summary>
        private NovelCTClusterDataBase clusterData;
        private NovelCTReconDataBase reconData;

        private string patientPosition;
        private string anatomicalRegion;
        private string protocolID;
        private float scanLength;
        private string reconName;

        /// <summary>
        /// 协议标题
        /// </summary>
        [XmlAttribute("ProtocolTitle")]
        public string ProtocolTitle
        {
            get { return this.protocolTitle; }
            // Each setter stores the value and notifies without comparing it to the old one, so
            // assigning an equal value still raises a change event.
            set
            {
                this.protocolTitle = value;
                this.OnPropertyChanged("ProtocolTitle");
            }
        }

        /// <summary>
        /// 协议名
        /// </summary>
        [XmlAttribute("ProtocolName")]
        public string ProtocolName
        {
            get { return this.protocolName; }
            set
            {
                this.protocolName = value;
                this.OnPropertyChanged("ProtocolName");
            }
        }

        /// <summary>
        /// IsPopOpen is written to XML like the protocol fields, so a saved protocol restores its
        /// value on load.
        /// </summary>
        [XmlAttribute("IsPopOpen")]
        public bool IsPopOpen
        {
            get { return this.isPopOpen; }
            set
            {
                this.isPopOpen = value;
                this.OnPropertyChanged("IsPopOpen");
            }
        }

        /// <summary>
        /// CDT
        /// </summary>
        [XmlAttribute("CDT")]
        public float CDT
        {
            get { return this.cTD; }
            set
            {
                this.cTD = value;
                this.OnPropertyChanged("CDT");
            }
        }


        /// <summary>
        /// DLP
        /// </summary>
        [XmlAttribute("DLP")]
        public float DLP
        {
            get { return this.dLP; }
            set
            {
                this.dLP = value;
                this.OnPropertyChanged("DLP");
            }
        }

        /// <summary>
        /// CDT2
        /// </summary>
        [XmlAttribute("CDT2")]
        public float CDT2
        {
            get { return this.cTD2; }
            set
            {
                this.cTD2 = value;
                this.OnPropertyChanged("CDT2");
            }
        }

        /// <summary>
        /// DLP2
        /// </summary>
        [XmlAttribute("DLP2")]
        public float DLP2
        {
            get { return this.dLP2; }
            set
            {
                this.dLP2 = value;
                this.OnPropertyChanged("DLP2");
            }
        }

        /// <summary>
        /// 聚束信息
        /// </summary>
        [XmlElement("ClusterData")]
        public NovelCTClusterDataBase ClusterData
        {
            get { return clusterData; }
            set
            {
                clusterData = value;
                this.OnPropertyChanged("ClusterData");
            }
        }

        /// <summary>
        /// 重建信息
        /// </summary>
        [XmlElement("ReconData")]
        public NovelCTReconDataBase ReconData
        {
            get { return reconData; }
            set
            {
                reconData = value;
                this.OnPropertyChanged("ReconData");
            }
        }

        /// <summary>
        /// ScanLength is a float attribute; if the attribute is absent, the value is 0 after
        /// deserialization.
        /// </summary>
        [XmlAttribute("ScanLength")]
        public float ScanLength
        {
            get { return this.scanLength; }
            set
            {
                this.scanLength = value;
                this.OnPropertyChanged("ScanLength");
            }
        }

        [XmlAttribute("ReconName")]
        public string ReconName
        {
            get { return this.reconName; }
            set
            {
                this.reconName = value;
                this.OnPropertyChanged("ReconName");
            }
        }

        /// <summary>
        /// 协议类型
        /// </summary>
        [XmlAttribute("ProtocolType")]
        public string ProtocolType
        {
            get { return this.protocolType; }
            set
            {
                this.protocolType = value;
                this.OnPropertyChanged("ProtocolType");
            }
        }

        /// <summary>
        /// 是否已经完成扫描
        /// </summary>
        [XmlAttribute("IsEndScan")]
        [XmlIgnore]
        public bool IsEndScan
        {
            get { return this.isEndScan; }
            set
            {
                this.isEndScan = value;
                this.OnPropertyChanged("IsEndScan");
            }
        }

        /// <summary>
        /// 扫描体位
        /// </summary>
        [XmlAttribute("PatientPosition")]
        public string PatientPosition
        {
            get { return this.patientPosition; }
            set
            {
                this.patientPosition = value;
                this.OnPropertyChanged("PatientPosition");
            }
        }

        /// <summary>
        /// 解剖区域
        /// </summary>
        [XmlAttribute("AnatomicalRegion")]
        public string AnatomicalRegion
        {
            get { return this.anatomicalRegion; }
            set
            {
                this.anatomicalRegion = value;
                this.OnPropertyChanged("AnatomicalRegion");
            }
        }

        /// <summary>
        /// CT扫描范围序号
        /// </summary>
        [XmlAttribute("CTScanScopeIndex")]
        [XmlIgnore]
        public int CTScanScopeIndex
        {
            get { return this.cTScanScopeIndex; }
            set
            {
                this.cTScanScopeIndex = value;
                this.OnPropertyChanged("CTScanScopeIndex");
            }
        }

        /// <summary>
        /// CT扫描范围总数
        /// </summary>
        [XmlAttribute("CTScanScopeNum")]
        [XmlIgnore]
        public int CTScanScopeNum
        {
            get { return this.cTScanScopeNum; }
            set
            {
                this.cTScanScopeNum = value;
                this.OnPropertyChanged("CTScanScopeNum");
            }
        }

        /// <summary>
        /// 协议ID
        /// </summary>
        [XmlAttribute("ProtocolID")]
        [XmlIgnore]
        public string ProtocolID
        {
            get { return protocolID; }
            set
            {
                this.protocolID = value;
                OnPropertyChanged("ProtocolID");
            }
        }

        /// <summary>
        /// 是否正在扫描
        /// </summary>
        [XmlAttribute("IsScanning")]
        [XmlIgnore]
        public bool IsScanning
        {
            get { return isScanning; }
            set
            {
                isScanning = value;
                OnPropertyChanged("IsScanning");
            }
        }

        #region ICloneable 成员

        /// <summary>
        /// MemberwiseClone copies each field value directly. Strings and numbers end up equal,
        /// while ClusterData and ReconData point to the same objects as the source, so editing them
        /// through the clone also changes the original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
