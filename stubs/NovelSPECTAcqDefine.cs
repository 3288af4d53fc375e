// Stand-in for the scanner maker's NovelSPECTAcqDefine library: the acquisition data definitions the
// panels load and save, and NovelSPECTAcqConfig, which reads the acquisition choices (collimators,
// energy sessions, detector modes, scan directions) from NovelSPECTAcqConfig.xml beside the program.
// Also the CT scan plan (NovelCTScanParam, NovelCTSeriesInfo) and NovelSPECTAcqCTConfig, which reads
// the CT protocol file paths from NovelSPECTAcqCTConfig.xml.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;

namespace NovelSPECTAcqDefine
{
    /// <summary>
    /// Scan types; the first thirteen in the order the main panel's SetVisibility(int) numbers them.
    /// </summary>
    public enum NovelScanType
    {
        SPECT_STATIC,
        SPECT_DYNAMIC_WHOLE,
        SPECT_DYNAMIC_WHOLE_TOMO,
        SPECT_STATIC_HEART,
        SPECT_STATIC_CONTINUOUS_IMAGING,
        SPECT_STATIC_TOMO,
        SPECT_STATIC_HEART_TOMO,
        SPECT_STATIC_CONTINUOUS_IMAGING_TOMO,
        SPECT_DYNAMIC_WHOLE_TOMO_HEART,
        SPECT_STATIC_HEART_TOMO_FAST,
        SPECT_STATIC_HEART_TOMO_TestMode,
        SPECT_DYNAMIC_GATED_TOMO_WHOLE_BODY,
        SPECT_DYNAMIC_STATIC,
        None,
        BW,
        SPECT,
        Imager,
        SPECT_AC,
        SPECT_TR,
        SPECT_CD,
        SPECT_CS,
        SPECT_Cone,
        SPECT_BrainAC,
        DynamicWBMScan,
        GatedWBMScan,
        NovelScanStaticPlanarQ,
        NovelScanTomoSPECT,
        NovelScanGatedSPECT,
        NovelScanWOLETotal,
        NovelScanDynamicI,
        NovelScanPhantomUniformity,
        NovelScanSPECTMPH,
        NovelScanTomoGatedSPECT
    }

    public class NovelGatedParam
    {
        public enum GatedFrameType
        {
            GatedFrm_Forward,
            GatedFrm_Backward
        }

        /// <summary>
        /// The panel maps these to list positions, so the order is fixed.
        /// </summary>
        public enum GatedTimeFrameType
        {
            GTFT_1_3_2_3,
            GTFT_1_0,
            GTFT_0_1,
            GTFT_1_2_1_2,
            GTFT_2_3_1_3
        }

        public class AvgBeatWindow
        {
            public bool bUsed;
            public int nIndex;
            public int nAvgBpm;
            public int nAcceptedWindow;
        }

        public int nImagesPerCycle;
        public GatedTimeFrameType eTimeFramtType;
        public int nMsPerImage;
        public GatedFrameType eGatedFrameType;
        public List<AvgBeatWindow> vecBpmWin = new List<AvgBeatWindow>();
        public bool bBmpAutoUpdateByPeak;
        public bool bBpmAutoUpdate;
        public int nBpmUpdateInterval;
        public int nBpmUpdateIntervalByPeak;
        public bool bPVC_Rejection;
        public int nPVC_ThresholdWithBeatPerMs;
        public int nPVC_ThresholdWithMsPerBeat;
    }

    public class NovelScanLocationParam
    {
        public enum GantryDetectorMode
        {
            GantryDetectorMode_1N1,
            IMAGING_180_ANGLE_ORBIT,
            IMAGING_90_ANGLE_ORBIT
        }

        public enum ScanDirection
        {
            Head2Tail,
            Tail2Head
        }

        public GantryDetectorMode eDetectorMode;
        public double dStartingAngle;
        public bool bScanOnExtender;
        public bool bDefaultAcqTableHeight;
        /// <summary>Table heights in hundredths of a cm.</summary>
        public int nDefaultTableHeight;
        public int nDefinitionTableHeight;
        public int nTableHeight;

        /// <summary>
        /// Gantry rotation direction; the values are those of SPECTRotation.ERotAngleOrientation.
        /// </summary>
        public enum RotationDirectionType
        {
            RDT_Clockwise,
            RDT_CounterClockwise
        }

        public RotationDirectionType eRotationDir;
        /// <summary>ID of the chosen patient position, as configured in NovelSPECTAcqConfig.xml.</summary>
        public string strPatientPosition;
        /// <summary>Table start position in cm.</summary>
        public double dTableStartPosition;
    }

    public class NovelDetectorImaging
    {
        /// <summary>
        /// The two spellings name the same two detectors.
        /// </summary>
        public enum NovelDetectorIndex
        {
            NDI_First_Detector,
            NDI_Second_Detector,
            DetectorIndex_Detector1 = NDI_First_Detector,
            DetectorIndex_Detector2 = NDI_Second_Detector
        }

        public class NovelSingleDetectorInfo
        {
            public NovelDetectorIndex eDetectorIndex;
            public bool bDetectorUsed;
            public string strDetViewID;
        }

        public List<NovelSingleDetectorInfo> vecSingleDetectorInfo = new List<NovelSingleDetectorInfo>();
        public int nDetectorNumber;
        public string strEnergySession;
        public short nCollID;
        public string strCollName;
        public float dPanX;
        public float dPanY;
        public float dZoom;
        public int nMatrixX;
        public int nMatrixY;
        public int dMaskFovX;
        public int dMaskFovY;
        public bool bUseEnergyCorr;
        public bool bUseLinearCorr;
        public bool bUseFloodCorr;
    }

    public class NovelGeneralScanParam
    {
        public bool bListModeAcqSyn;
    }

    public class NovelStaticScanStopCriteria
    {
        public enum CountsReachOnDetectorType
        {
            CRODT_First_Detector,
            CRODT_Second_Detector,
            CRODT_Each_Detector,
            CRODT_Detector_Independent
        }

        public bool bStopByCounts;
        public bool bStopOnTime;
        /// <summary>Milliseconds.</summary>
        public int nTotalTime;
        public int nTotalKCounts;
        public string strReachOnEnergySet;
        public CountsReachOnDetectorType eReachOnDetector;
        /// <summary>Unit the total time is shown in: 0 seconds, 1 minutes.</summary>
        public int ndateUnit;
    }

    public class NovelTomoScanStopCriteria
    {
        public int nNumberOfFOV_WB;
        public string strScanDirection;
        public int nOverlapPixels4FOVs;

        public enum TomoScanMode
        {
            ImageBased,
            GantryRotation
        }

        /// <summary>
        /// The same values as NovelStaticScanStopCriteria.CountsReachOnDetectorType.
        /// </summary>
        public enum CountsReachOnDetectorType
        {
            CRODT_First_Detector,
            CRODT_Second_Detector,
            CRODT_Each_Detector,
            CRODT_Detector_Independent
        }

        public double dImagineArc;
        public double dStepAngle;
        public bool bContinuous;
        public int nNumberOfAngles;
        public TomoScanMode eTomoScanMode;
        public bool bStopOnTime;
        public bool bStopByCounts;
        /// <summary>Unit the time per angle is shown in: 0 seconds, 1 minutes.</summary>
        public int ndateUnit;
        /// <summary>Milliseconds.</summary>
        public int nTimePerAngle;
        public int nKCountsPerAngle;
        public CountsReachOnDetectorType eReachOnDetector;
        public string strReachOnEnergySet;
        public int nRotationSpeedUnit;
        public double dRotationSpeed;
        public int nDynamicTomoRotations;
        public bool bCTEnable;
        public string strCTProtocol;
    }

    public class NM_CollimatorParam
    {
        public short shCollID;
        public string strCollName;
    }

    /// <summary>
    /// One configured choice: its display name and its value (a boxed enum value where the choice
    /// stands for one).
    /// </summary>
    public class NovelSPECTAcqConfigItem
    {
        public string Name { get; set; }
        public object ID { get; set; }
    }

    public class EnergySet
    {
        public string strEnergySetName { get; set; }
    }

    public class EnergySession : NovelSPECTAcqConfigItem
    {
        public List<EnergySet> vecEnergySets = new List<EnergySet>();
    }

    public class NovelSPECTAcqConfig
    {
        public static NovelSPECTAcqConfig Instance { get; } = new NovelSPECTAcqConfig(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NovelSPECTAcqConfig.xml"));

        private readonly XElement root;

        private NovelSPECTAcqConfig(string file)
        {
            root = XDocument.Load(file).Root;
        }

        public NM_CollimatorParam[] GetAllCollimators()
        {
            return root.Element("Collimators").Elements("Collimator")
                .Select(c => new NM_CollimatorParam { shCollID = (short)c.Attribute("ID"), strCollName = (string)c.Attribute("Name") })
                .ToArray();
        }

        public EnergySession[] GetEnergySessions()
        {
            return root.Element("EnergySessions").Elements("EnergySession").Select(ToEnergySession).ToArray();
        }

        /// <summary>
        /// The session with that name, or null.
        /// </summary>
        public EnergySession GetEnergySession(string name)
        {
            return GetEnergySessions().FirstOrDefault(s => s.Name == name);
        }

        private static EnergySession ToEnergySession(XElement session)
        {
            EnergySession energySession = new EnergySession { Name = (string)session.Attribute("Name"), ID = (string)session.Attribute("Name") };
            energySession.vecEnergySets.AddRange(session.Elements("EnergySet").Select(s => new EnergySet { strEnergySetName = (string)s.Attribute("Name") }));
            return energySession;
        }

        /// <summary>
        /// The detector modes configured for a scan group; IDs are GantryDetectorMode values.
        /// </summary>
        private NovelSPECTAcqConfigItem[] DetectorModes(string group)
        {
            return root.Elements("DetectorModes").Single(g => (string)g.Attribute("Group") == group)
                .Elements("DetectorMode").Select(ToItem<NovelScanLocationParam.GantryDetectorMode>).ToArray();
        }

        private static NovelSPECTAcqConfigItem ToItem<T>(XElement element) where T : struct, Enum
        {
            return new NovelSPECTAcqConfigItem { Name = (string)element.Attribute("Name"), ID = Enum.Parse<T>((string)element.Attribute("ID")) };
        }

        public NovelSPECTAcqConfigItem[] GetDetectorModes() { return DetectorModes("GENERAL"); }

        public NovelSPECTAcqConfigItem[] GetGATED_DetectorModes() { return DetectorModes("GATED"); }

        public NovelSPECTAcqConfigItem[] GetWHOLEBODY_DetectorModes() { return DetectorModes("WHOLEBODY"); }

        public NovelSPECTAcqConfigItem[] GetSTATIC_DetectorModes() { return DetectorModes("STATIC"); }

        public NovelSPECTAcqConfigItem[] GetDYNAMIC_DetectorModes() { return DetectorModes("DYNAMIC"); }

        public NovelSPECTAcqConfigItem[] GetTOMO_DetectorModes() { return DetectorModes("TOMO"); }

        public NovelSPECTAcqConfigItem[] GetMPHSTATIC_DetectorModes() { return DetectorModes("MPHSTATIC"); }

        public NovelSPECTAcqConfigItem[] GetTOMOGATED_DetectorModes() { return DetectorModes("TOMOGATED"); }

        /// <summary>
        /// Scan directions; IDs are NovelScanLocationParam.ScanDirection values.
        /// </summary>
        public NovelSPECTAcqConfigItem[] GetScanDirection()
        {
            return root.Element("ScanDirections").Elements("ScanDirection").Select(ToItem<NovelScanLocationParam.ScanDirection>).ToArray();
        }

        /// <summary>
        /// The patient positions of the first group whose scan types and detector modes (each a
        /// space-separated list, absent for all) include the ones given; IDs are strings.
        /// </summary>
        public NovelSPECTAcqConfigItem[] GetPatientPositions(NovelScanType scanType, NovelScanLocationParam.GantryDetectorMode detectorMode)
        {
            return root.Elements("PatientPositions")
                .First(g => Includes(g, "ScanTypes", scanType.ToString()) && Includes(g, "DetectorModes", detectorMode.ToString()))
                .Elements("PatientPosition").Select(p => new NovelSPECTAcqConfigItem { Name = (string)p.Attribute("Name"), ID = (string)p.Attribute("ID") })
                .ToArray();
        }

        private static bool Includes(XElement group, string attribute, string name)
        {
            string names = (string)group.Attribute(attribute);
            return names == null || names.Split(' ').Contains(name);
        }
    }

    /// <summary>
    /// Stop criteria of a gated planar scan: the general criteria plus a stop by accepted beats.
    /// </summary>
    public class NovelGatedScanStopCriteria
    {
        public NovelStaticScanStopCriteria generalStopCriteria = new NovelStaticScanStopCriteria();
        public bool bStopByAcceptedBeats;
        public int nStopByAcceptedBeats;
    }

    public class NovelGatedScanParam
    {
        public NovelGatedScanStopCriteria gatedStopCriteria = new NovelGatedScanStopCriteria();
    }

    /// <summary>
    /// Stop criteria of a dynamic scan: its phases in order, times in milliseconds.
    /// </summary>
    public class NovelDynamicScanStopCriteria
    {
        public class DynamicPhase
        {
            public int nFrameTime;
            public int nNumberOfFrames;
            public int nStartDelay;
            public int nFrameDelay;
            public bool bPauseAtStart;
            public int nPhaseTime;
        }

        public List<DynamicPhase> vecPhases = new List<DynamicPhase>();
        public bool bCTEnable;
        public string strCTProtocol;
    }

    public class NovelWholeBodyScanStopCriteria
    {
        public enum WholeBodyScanMode
        {
            ContinueScanMode,
            StepScanMode
        }

        public WholeBodyScanMode eScanMode;
        /// <summary>Unit the step time is shown in: 0 seconds, 1 minutes.</summary>
        public int ndateUnit;
        /// <summary>Milliseconds.</summary>
        public int nScanTimeStepWB;
        /// <summary>Table speed times 10.</summary>
        public int nTableScanSpeedWB;
        public bool bCTEnable;
        public string strCTProtocol;
    }

    public class NovelGatedTomoScanStopCriteria : NovelTomoScanStopCriteria
    {
        public bool bStopByAcceptedBeats;
        public int nStopByAcceptedBeatsPerImage;
    }

    public static class SPECTRotation
    {
        /// <summary>
        /// The same values as NovelScanLocationParam.RotationDirectionType.
        /// </summary>
        public enum ERotAngleOrientation
        {
            kPositiveRotationAngle,
            kNegativeRotationAngle
        }
    }

    /// <summary>
    /// The CT part of a scan plan: the scout, axial and helical scan settings and the plan's
    /// protocol list. Protocols stays null until a list is written, which callers test for.
    /// </summary>
    public class NovelCTScanParam
    {
        public class CT_ScoutParam
        {
            public uint kv;
            public uint ma;
            public uint bowtieFilter;
            public uint topoStartAngle;
            public uint scanDirection;
            public float scanLength;
            public int startMode;
            public float topoTableSpeed;
            public int gate;
            public uint autovoice;
            public uint autovoiceDelay;
            public string prescanRecording;
            public string postscanRecording;
        }

        public class CT_AxialScanParam
        {
            public uint kv;
            public uint ma;
            public float collimatorOpening;
            public uint bowtieFilter;
            public uint scanDirection;
            public float scanSpeed;
            public float tablePosition;
            public float feed;
            public uint numberOfAcquisitions;
            public float tiltAngle;
            public int startMode;
            public float clusterDelay;
            public int intershotDelay;
            public int VAFCountThreshold;
            public int fullAcquisition;
            public int gate;
            public int injector;
            public int maModulation;
            public int bolusMonitorScan;
            public uint autovoice;
            public uint autovoiceDelay;
            public string prescanRecording;
            public string postscanRecording;
        }

        public class CT_HelicalScanParam
        {
            public uint kv;
            public uint ma;
            public float collimatorOpening;
            public uint bowtieFilter;
            public uint scanDirection;
            public float scanSpeed;
            public int startMode;
            public float clusterDelay;
            public float Pitch;
            public int VAFCountThreshold;
            public int gate;
            public int injector;
            public int maModulation;
            public uint autovoice;
            public uint autovoiceDelay;
            public string prescanRecording;
            public string postscanRecording;
        }

        public class CT_ReconParam
        {
            public string kernelName;
            public int fov;
            public float reconX;
            public float reconY;
            public float reconStartPosition;
            public float reconEndPosition;
            public uint startingAcquisitionNumber;
            public uint endAcquisitionNumber;
            public float imageThickness;
            public float helicalReconIncrement;
            public uint ibc;
            public uint demotion;
            public uint mar;
            public int width;
            public int level;
            public int fullRecon;
            public uint lisa;
            public uint lisaWeighting;
            public int previewRecon;
        }

        public class ScoutParam
        {
            public CT_ScoutParam ct_ScoutParam = new CT_ScoutParam();
            public CT_ReconParam ct_ReconParam = new CT_ReconParam();
        }

        public class AxialScanParam
        {
            public CT_AxialScanParam ct_AxialScanParam = new CT_AxialScanParam();
            public CT_ReconParam ct_ReconParam = new CT_ReconParam();
        }

        public class HelicalScanParam
        {
            public CT_HelicalScanParam ct_HelicalScanParam = new CT_HelicalScanParam();
            public CT_ReconParam ct_ReconParam = new CT_ReconParam();
        }

        public ScoutParam scoutParam = new ScoutParam();
        public AxialScanParam axialScanParam = new AxialScanParam();
        public HelicalScanParam helicalScanParam = new HelicalScanParam();

        public ObservableCollection<NovelCTSeriesInfo> Protocols { get; set; }
    }

    /// <summary>
    /// One protocol of a CT scan plan. The JSON names of cTD, cTD2 and startModel are those of the
    /// panel's protocol record (CDT, CDT2, StartMode), so a JSON copy between the two keeps them.
    /// </summary>
    public class NovelCTSeriesInfo
    {
        public class ClusterData
        {
            public uint autovoice;
            public uint autovoiceDelay;
            public int bolusMonitorScan;
            public uint bowtieFilter;
            public float clusterDelay;
            public string clusterID;
            public float collimatorOpening;
            public float feed;
            public int fullAcquisition;
            public int gate;
            public int injector;
            public int intershotDelay;
            public bool isEnabledCtrl;
            public bool isUnScanned;
            public uint kv;
            public uint ma;
            public int maModulation;
            public uint numberOfAcquisitions;
            public string patientID;
            public float pitch;
            public string postscanRecording;
            public string prescanRecording;
            public uint scanDirection;
            public float scanDistance;
            public float scanSpeed;
            public float scanTime;
            public string scanType;
            public string seriesID;
            [JsonProperty("StartMode")]
            public int startModel;
            public string studyID;
            public float tablePosition;
            public float tiltAngle;
            public uint topoStartAngle;
            public float topoTableSpeed;
            public int vAFCountThreshold;
        }

        public class ReconData
        {
            public string clusterID;
            public uint demotion;
            public uint endAcquisitionNumber;
            public int fov;
            public int fullRecon;
            public float helicalReconIncrement;
            public uint ibc;
            public string imageSeriesID;
            public float imageThickness;
            public bool isEnabledCtrl;
            public bool isUnScanned;
            public string kernelName;
            public uint lisa;
            public uint lisaWeighting;
            public uint mar;
            public string patientID;
            public int previewRecon;
            public double reconStartPosition;
            public double reconEndPosition;
            public float reconLength;
            public float reconX;
            public float reconY;
            public string scanType;
            public string seriesID;
            public uint startingAcquisitionNumber;
            public string studyID;
            public int winLevel;
            public int winWidth;
        }

        public string protocolTitle;
        public string protocolName;
        public string protocolType;
        [JsonProperty("CDT")]
        public float cTD;
        public float dLP;
        [JsonProperty("CDT2")]
        public float cTD2;
        public float dLP2;
        public bool isPopOpen;
        public bool isEndScan;
        public bool isScanning;
        public int cTScanScopeIndex;
        public int cTScanScopeNum;
        public ClusterData clusterData = new ClusterData();
        public ReconData reconData = new ReconData();
    }

    /// <summary>
    /// The CT configuration: the CT-mode and NM-mode protocol files and the pixel-data folder, read
    /// from NovelSPECTAcqCTConfig.xml beside the program. Paths are relative to the program folder.
    /// </summary>
    public static class NovelSPECTAcqCTConfig
    {
        private static readonly XElement root = XDocument.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NovelSPECTAcqCTConfig.xml")).Root;

        public static readonly string cTProtocol = (string)root.Element("CTProtocol");

        public static readonly string nMProtocol = (string)root.Element("NMProtocol");

        public static readonly string pixelDataPath = (string)root.Element("PixelDataPath");
    }

    /// <summary>
    /// The NM scan protocol as a whole; the CT panel only holds it for the host.
    /// </summary>
    public class NmScanEntireProtoParam
    {
    }
}
