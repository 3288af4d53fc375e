/*
 * Holds the tomographic acquisition settings that a view binds to, and copies them to and from the
 * acquisition structures. GetParams writes the properties into a location parameter and into
 * either a tomo or a gated tomo stop criteria object. SetParams reads those objects back into the
 * properties, turning millisecond times and scaled rotation speeds back into the units the user
 * chose. All four of these methods rebuild the shared energySets collection from the energy
 * session named by the detector imaging parameter, and expose it as EnergySetDataSource.
 * UpdateDetectorDataSource narrows the detector list, and Detector keeps the chosen detector as
 * the text of its numeric value.
 */
namespace LanbeFen.MainParamCtrls.Models
{
    using NovelSPECTAcqDefine;
    using LanbeFen.MainParamCtrls.Data;
    using LanbeFen.MainParamCtrls.Utils.NovelRules;
    using LanbeFen.MainParamCtrls.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;



    public class AcqStopConditionTGModel : BaseViewModel
    {
        private List<NovelValue> acqTotalAnglesSource;
        private double acqTotalAngles;
        private List<NovelValue> acqStartAngleSource;
        /// <summary>
        /// The default of 3 degrees per frame gives 120 angles over a 360 degree arc in GetParams.
        /// </summary>
        private double acqFrameAngle = 3.0d;
        private List<NovelValue> frameAngleSource;
        private double acqStartAngle;
        private string acqDateUnit;
        private string energcyPresets;
        private string rotationUnit;
        private int acqRotationOrientationType;
        private TOMOStopMode stopMode;
        private TOMOStepStopMode stepStopMode;

        private int timePerAngle;
        private int kCountsPerAngle;
        private int kBeatsPerAngle;
        private string detector;
        private string perDetectorAngle;
        private double rotationSpeed;
        /// <summary>
        /// Starts at one rotation, which GetParams passes on for a continuous scan.
        /// </summary>
        private int rotations = 1;
        private ObservableCollection<EnergySet> energySetSource;

        /// <summary>
        /// One instance is reused by every method that loads an energy session: it is cleared and
        /// refilled in place, so anything bound to EnergySetDataSource sees the new sets.
        /// </summary>
        private ObservableCollection<EnergySet> energySets = new ObservableCollection<EnergySet>();

        private ObservableCollection<NovelValue> detectorDataSource;

        /// <summary>
        /// Filled once in the constructor and then kept; UpdateDetectorDataSource builds new
        /// collections rather than changing this one.
        /// </summary>
        private ObservableCollection<NovelValue> detectorCache = new ObservableCollection<NovelValue>();

        /// <summary>
        /// Copies every entry of NovelAcqData.DetectorInfos into detectorCache, so the detector
        /// list starts with all detectors. Entries added to DetectorInfos after construction do not
        /// appear in it.
        /// </summary>
        public AcqStopConditionTGModel()
        {
            NovelAcqData.DetectorInfos.ForEach(detectorInfo => { detectorCache.Add(detectorInfo); });

            DetectorDataSource = detectorCache;
        }

        public double AcqTotalAngles
        {
            get { return this.acqTotalAngles; }

            set { this.acqTotalAngles = value; this.OnPropertyChanged("AcqTotalAngles"); }
        }

        public double AcqStartAngle
        {
            get { return this.acqStartAngle; }

            set { this.acqStartAngle = value; this.OnPropertyChanged("AcqStartAngle"); }
        }

        public double AcqFrameAngle
        {
            get { return this.acqFrameAngle; }

            set { this.acqFrameAngle = value; this.OnPropertyChanged("AcqFrameAngle"); }
        }

        /// <summary>
        /// 0: 秒， 1：分钟
        /// </summary>
        public string AcqDateUnit
        {
            get { return this.acqDateUnit; }

            set { this.acqDateUnit = value; this.OnPropertyChanged("AcqDateUnit"); }
        }

        public string EnergcyPresets
        {
            get { return this.energcyPresets; }

            set { this.energcyPresets = value; this.OnPropertyChanged("EnergcyPresets"); }
        }

        /// <summary>
        /// 0: CPM， 1：RPM
        /// </summary>
        public string RotationUnit
        {
            get { return this.rotationUnit; }

            set { this.rotationUnit = value; this.OnPropertyChanged("RotationUnit"); }
        }

        public int AcqRotationOrientationType
        {
            get { return this.acqRotationOrientationType; }

            set { this.acqRotationOrientationType = value; this.OnPropertyChanged("AcqRotationOrientationType"); }
        }

        [NumberRule(0.0d, 86400.0d)]
        public int TimePerAngle
        {
            get { return this.timePerAngle; }

            set { this.timePerAngle = value; this.OnPropertyChanged("TimePerAngle"); }
        }

        [NumberRule(1.0d, 100000000.0d)]
        public int KCountsPerAngle
        {
            get { return this.kCountsPerAngle; }

            set { this.kCountsPerAngle = value; this.OnPropertyChanged("KCountsPerAngle"); }
        }

        [NumberRule(1.0d, 100000000.0d)]
        public int KBeatsPerAngle
        {
            get { return this.kBeatsPerAngle; }

            set { this.kBeatsPerAngle = value; this.OnPropertyChanged("KBeatsPerAngle"); }
        }

        public string Detector
        {
            get { return this.detector; }

            set { this.detector = value; this.OnPropertyChanged("Detector"); }
        }

        public double RotationSpeed
        {
            get { return this.rotationSpeed; }

            set { this.rotationSpeed = value; this.OnPropertyChanged("RotationSpeed"); }
        }

        public int Rotations
        {
            get { return this.rotations; }

            set { this.rotations = value; this.OnPropertyChanged("Rotations"); }
        }

        public ObservableCollection<EnergySet> EnergySetDataSource
        {
            get { return this.energySetSource; }

            set { this.energySetSource = value; this.OnPropertyChanged("EnergySetDataSource"); }
        }

        public ObservableCollection<NovelValue> DetectorDataSource
        {
            get { return this.detectorDataSource; }

            set { this.detectorDataSource = value; this.OnPropertyChanged("DetectorDataSource"); }
        }

        public TOMOStopMode StopMode
        {
            get { return this.stopMode; }

            set { this.stopMode = value; this.OnPropertyChanged("StopMode"); }
        }

        public TOMOStepStopMode StepStopMode
        {
            get { return this.stepStopMode; }

            set { this.stepStopMode = value; this.OnPropertyChanged("StepStopMode"); }
        }

        public string PerDetectorAngle
        {
            get { return this.perDetectorAngle; }

            set { this.perDetectorAngle = value; this.OnPropertyChanged("PerDetectorAngle"); }
        }

        public List<NovelValue> AcqTotalAnglesSource
        {
            get { return this.acqTotalAnglesSource; }

            set
            {
                this.acqTotalAnglesSource = value;
                this.OnPropertyChanged("AcqTotalAnglesSource");
            }
        }

        public List<NovelValue> AcqStartAngleSource
        {
            get { return this.acqStartAngleSource; }

            set
            {
                this.acqStartAngleSource = value;
                this.OnPropertyChanged("AcqStartAngleSource");
            }
        }

        public List<NovelValue> FrameAngleSource
        {
            get { return this.frameAngleSource; }

            set
            {
                this.frameAngleSource = value;
                this.OnPropertyChanged("FrameAngleSource");
            }
        }

        public bool GetParams(ref NovelScanLocationParam locationParam, ref NovelDetectorImaging detectorImageParam, ref NovelTomoScanStopCriteria tomoScanStopCriteria, NovelScanType? acqScanType = null)
        {
            // With no criteria object, nothing is written, not even locationParam, and the call
            // still reports success.
            if (null == tomoScanStopCriteria)
                return true;

            // The preset is read before the energy session reload below replaces EnergcyPresets
            // with the session's first set, so the user's choice can be put back afterwards.
            string energcyPresetsTemp = EnergcyPresets;

            tomoScanStopCriteria.dImagineArc = AcqTotalAngles;

            // 扫描方向
            locationParam.eRotationDir = (NovelScanLocationParam.RotationDirectionType)AcqRotationOrientationType;

            // 起始角

            if (acqScanType != NovelScanType.DynamicWBMScan)
            {
                // A null acqScanType, the default, is not equal to DynamicWBMScan, so the start
                // angle is written; only a dynamic whole-body scan leaves it as it was.
                locationParam.dStartingAngle = AcqStartAngle;
            }
            // Angle per frame
            tomoScanStopCriteria.dStepAngle = AcqFrameAngle;

            // StopMode
            tomoScanStopCriteria.bContinuous = StopMode == TOMOStopMode.IsContinuation;
            // Convert.ToInt32 rounds to the nearest whole number, with halves going to the even
            // number: 360 / 3 gives 120, and 180 / 7 = 25.71 gives 26. A frame angle of 0 makes
            // the quotient infinite, and Convert.ToInt32 then throws OverflowException.
            tomoScanStopCriteria.nNumberOfAngles = Convert.ToInt32(AcqTotalAngles / AcqFrameAngle);

            if (detectorImageParam != null && !string.IsNullOrEmpty(detectorImageParam.strEnergySession))
            {
                EnergySession session = NovelSPECTAcqConfig.Instance.GetEnergySession(detectorImageParam.strEnergySession);
                energySets.Clear();

                foreach(EnergySet set in session.vecEnergySets)
                {
                    energySets.Add(set);
                }

                EnergySetDataSource = energySets;
                // Throws when the session has no energy sets; otherwise the preset becomes the
                // first set's name until the check below restores the earlier choice.
                EnergcyPresets = energySets[0].strEnergySetName;
            }

            if (EnergySetDataSource != null && !string.IsNullOrEmpty(energcyPresetsTemp))
            {
                // The earlier preset is written to strReachOnEnergySet only when a set of that
                // name is in the current source. Otherwise EnergcyPresets stays at the first set's
                // name and strReachOnEnergySet keeps the value it already had.
                if (!string.IsNullOrEmpty(EnergySetDataSource.Where(e => e.strEnergySetName == energcyPresetsTemp).FirstOrDefault()?.strEnergySetName))
                {
                    tomoScanStopCriteria.strReachOnEnergySet = EnergcyPresets = energcyPresetsTemp;
                }
            }

            // Stop Condition
            if (StopMode == TOMOStopMode.IsStep)
            {
                // Set Default Stop condition type to image
                tomoScanStopCriteria.eTomoScanMode = NovelTomoScanStopCriteria.TomoScanMode.ImageBased;

                // Stop on Date or Reach on Detector
                tomoScanStopCriteria.bStopOnTime = StepStopMode == TOMOStepStopMode.IsByTime;

                tomoScanStopCriteria.bStopByCounts = StepStopMode == TOMOStepStopMode.IsByCount;

                // A null AcqDateUnit converts to 0 (seconds), while an empty string makes
                // Convert.ToInt32 throw FormatException.
                tomoScanStopCriteria.ndateUnit = Convert.ToInt32(AcqDateUnit);

                // Unit 0 is seconds and any other unit is minutes; the result is in milliseconds.
                // For example, 20 gives 20000 with unit 0 and 1200000 with unit 1.
                tomoScanStopCriteria.nTimePerAngle = tomoScanStopCriteria.ndateUnit.Equals(0) ? TimePerAngle * 1000 : TimePerAngle * 60 * 1000;

                tomoScanStopCriteria.bStopByCounts = StepStopMode == TOMOStepStopMode.IsByCount;

                tomoScanStopCriteria.bStopOnTime = StepStopMode == TOMOStepStopMode.IsByTime;

                tomoScanStopCriteria.nKCountsPerAngle = KCountsPerAngle;

                // Detector holds the numeric enum value as text; only a stop by counts reads it, so
                // a stop by time needs no detector chosen.
                if (StepStopMode == TOMOStepStopMode.IsByCount)
                {
                    // A null Detector converts to 0. The empty string that
                    // UpdateDetectorDataSource leaves for a negative value makes Convert.ToInt32
                    // throw FormatException.
                    tomoScanStopCriteria.eReachOnDetector = (NovelTomoScanStopCriteria.CountsReachOnDetectorType)Convert.ToInt32(this.Detector);
                }
            }
            else
            {
                // Stop By Count or Time
                tomoScanStopCriteria.bStopByCounts = StepStopMode == TOMOStepStopMode.IsByCount;
                tomoScanStopCriteria.bStopOnTime = StepStopMode == TOMOStepStopMode.IsByTime;

                if (!string.IsNullOrEmpty(RotationUnit))
                {
                    tomoScanStopCriteria.nRotationSpeedUnit = Convert.ToInt32(RotationUnit);
                    // Unit 0 divides by 60 before scaling by 10, and any other unit only scales by
                    // 10. For example, 30 with unit 0 stores 5, and 30 with unit 1 stores 300.
                    // SetParams reverses both cases: 5 * 60 / 10 gives 30 again.
                    tomoScanStopCriteria.dRotationSpeed = tomoScanStopCriteria.nRotationSpeedUnit.Equals(0) ? RotationSpeed / 60 * 10 : RotationSpeed * 10;
                }
                else
                {
                    // With no unit chosen, the unit is reset to 0 but dRotationSpeed keeps its
                    // previous value.
                    tomoScanStopCriteria.nRotationSpeedUnit = 0;
                }

                tomoScanStopCriteria.nDynamicTomoRotations = Rotations;

                tomoScanStopCriteria.eTomoScanMode = NovelTomoScanStopCriteria.TomoScanMode.GantryRotation;
            }
            return true;
        }

        public bool SetParams(NovelScanLocationParam locationParam, NovelDetectorImaging detectorImageParam, NovelTomoScanStopCriteria tomoScanStopCriteria, NovelScanType? acqScanType = null)
        {
            // Reset before the null check, so the time unit goes back to seconds even when no
            // criteria object is passed.
            AcqDateUnit = "0";

            if (null != tomoScanStopCriteria)
            {
                AcqTotalAngles = tomoScanStopCriteria.dImagineArc;

                // 扫描方向
                AcqRotationOrientationType = Convert.ToInt32(locationParam.eRotationDir);

                // 起始角
                if (acqScanType != NovelScanType.DynamicWBMScan)
                {
                    // As in GetParams, a null scan type still copies the start angle; only
                    // DynamicWBMScan keeps the current AcqStartAngle.
                    AcqStartAngle = locationParam.dStartingAngle;
                }
                // Angle per frame
                AcqFrameAngle = tomoScanStopCriteria.dStepAngle;

                if (detectorImageParam != null && !string.IsNullOrEmpty(detectorImageParam.strEnergySession))
                {
                    EnergySession session = NovelSPECTAcqConfig.Instance.GetEnergySession(detectorImageParam.strEnergySession);
                    energySets.Clear();

                    foreach (EnergySet set in session.vecEnergySets)
                    {
                        energySets.Add(set);
                    }

                    // Unlike GetParams, the preset is not picked from the session here; it comes
                    // from strReachOnEnergySet further down.
                    EnergySetDataSource = energySets;
                }
                

                // StopMode
                if (tomoScanStopCriteria.eTomoScanMode == NovelTomoScanStopCriteria.TomoScanMode.ImageBased)
                {
                    StopMode = TOMOStopMode.IsStep;
                }
                else if (tomoScanStopCriteria.eTomoScanMode == NovelTomoScanStopCriteria.TomoScanMode.GantryRotation)
                {
                    StopMode = TOMOStopMode.IsContinuation;
                }

                // Stop Condition
                if (tomoScanStopCriteria.bStopOnTime)
                {
                    // 有时间参数
                    StepStopMode = tomoScanStopCriteria.bStopOnTime ? TOMOStepStopMode.IsByTime : TOMOStepStopMode.IsByCount;

                    AcqDateUnit = tomoScanStopCriteria.ndateUnit.ToString();

                    // Integer division truncates: 20500 ms with unit "0" gives 20 seconds, and
                    // 1230000 ms with unit "1" gives 20 minutes.
                    TimePerAngle = AcqDateUnit.Equals("0") ? tomoScanStopCriteria.nTimePerAngle / 1000 : tomoScanStopCriteria.nTimePerAngle / 60 / 1000;
                }
                else
                {
                    // When both the time and the count flags are false, this falls back to
                    // IsByTime, but TimePerAngle is not restored in this branch.
                    StepStopMode = tomoScanStopCriteria.bStopByCounts ? TOMOStepStopMode.IsByCount : TOMOStepStopMode.IsByTime;

                    KCountsPerAngle = tomoScanStopCriteria.nKCountsPerAngle;

                    Detector = Convert.ToInt32(tomoScanStopCriteria.eReachOnDetector).ToString();
                }

                // Copied whatever its value, so a null set name clears the preset.
                EnergcyPresets = tomoScanStopCriteria.strReachOnEnergySet;

                // GantryRotation

                RotationUnit = tomoScanStopCriteria.nRotationSpeedUnit.ToString();

                // Rotation unit and speed are restored for image-based scans as well, reversing
                // the GetParams scaling: stored 5 with unit 0 gives 30, and stored 300 with unit 1
                // gives 30.
                RotationSpeed = tomoScanStopCriteria.nRotationSpeedUnit.Equals(0) ? tomoScanStopCriteria.dRotationSpeed * 60 / 10 : tomoScanStopCriteria.dRotationSpeed / 10;

                Rotations = tomoScanStopCriteria.nDynamicTomoRotations;
            }

            return true;
        }

        public bool GetParams(ref NovelScanLocationParam locationParam, ref NovelDetectorImaging detectorImageParam, ref NovelGatedTomoScanStopCriteria gatedTomoScanStopCriteria, NovelScanType? acqScanType = null)
        {
            // A null criteria object skips all writes and still returns true.
            if (gatedTomoScanStopCriteria != null)
            {
                // Total Angles
                gatedTomoScanStopCriteria.dImagineArc = AcqTotalAngles;

                // 扫描方向
                locationParam.eRotationDir = (NovelScanLocationParam.RotationDirectionType)AcqRotationOrientationType;

                // 起始角
                if (acqScanType != NovelScanType.GatedWBMScan)
                {
                    locationParam.dStartingAngle = AcqStartAngle;
                }
                // Same rounding as the tomo overload: 360 / 3 gives 120, and a zero frame angle
                // throws OverflowException.
                gatedTomoScanStopCriteria.nNumberOfAngles = Convert.ToInt32(AcqTotalAngles / AcqFrameAngle);

                // Angle per frame
                gatedTomoScanStopCriteria.dStepAngle = AcqFrameAngle;

                // StopMode
                gatedTomoScanStopCriteria.bContinuous = StopMode == TOMOStopMode.IsContinuation;

                if (detectorImageParam != null && !string.IsNullOrEmpty(detectorImageParam.strEnergySession))
                {
                    EnergySession session = NovelSPECTAcqConfig.Instance.GetEnergySession(detectorImageParam.strEnergySession);
                    // The choice is taken before the list is rebuilt, as clearing the list the combo
                    // box shows writes null into EnergcyPresets.
                    string energcyPresetsTemp = EnergcyPresets;
                    energySets.Clear();

                    foreach (EnergySet set in session.vecEnergySets)
                    {
                        energySets.Add(set);
                    }

                    EnergySetDataSource = energySets;

                    // The chosen preset is kept when the session holds it; otherwise the first set
                    // of the session is taken.
                    EnergcyPresets = energySets.Any(set => set.strEnergySetName == energcyPresetsTemp) ? energcyPresetsTemp : energySets[0].strEnergySetName;
                }

                // For a continuous StopMode, only bContinuous marks the mode; eTomoScanMode and
                // the stop flags keep the values they already had.
                if (StopMode == TOMOStopMode.IsStep)
                {
                    // Set Default Stop condition type to image
                    gatedTomoScanStopCriteria.eTomoScanMode = NovelTomoScanStopCriteria.TomoScanMode.ImageBased;

                    // Stop on Date or Reach on Detector
                    gatedTomoScanStopCriteria.bStopOnTime = StepStopMode == TOMOStepStopMode.IsByTime;

                    gatedTomoScanStopCriteria.bStopByCounts = StepStopMode == TOMOStepStopMode.IsByCount;

                    // Exactly one of the three flags is true for any defined StepStopMode value.
                    gatedTomoScanStopCriteria.bStopByAcceptedBeats = StepStopMode == TOMOStepStopMode.IsByBeats;

                    // Only the fields of the chosen stop are written; the fields of the other two
                    // stops keep their previous values.
                    if (StepStopMode == TOMOStepStopMode.IsByTime)
                    {
                        // Stop By Time
                        gatedTomoScanStopCriteria.ndateUnit = Convert.ToInt32(AcqDateUnit);

                        // Seconds or minutes to milliseconds, as in the tomo overload: 20 gives
                        // 20000 with unit 0 and 1200000 otherwise.
                        gatedTomoScanStopCriteria.nTimePerAngle = gatedTomoScanStopCriteria.ndateUnit.Equals(0) ? TimePerAngle * 1000 : TimePerAngle * 60 * 1000;
                    }
                    else if (StepStopMode == TOMOStepStopMode.IsByCount)
                    {
                        // Stop By Count
                        gatedTomoScanStopCriteria.nKCountsPerAngle = KCountsPerAngle;
                        gatedTomoScanStopCriteria.eReachOnDetector = (NovelTomoScanStopCriteria.CountsReachOnDetectorType)Convert.ToInt32(Detector);
                        // In the gated criteria, the energy set is sent only for a count stop.
                        gatedTomoScanStopCriteria.strReachOnEnergySet = EnergcyPresets;
                    }
                    else if (StepStopMode == TOMOStepStopMode.IsByBeats)
                    {
                        // Stop By Beats
                        gatedTomoScanStopCriteria.nStopByAcceptedBeatsPerImage = KBeatsPerAngle;
                    }
                }
            }
            return true;
        }


        /// <summary>
        /// Takes no scan type, so the start angle is copied in every case.
        /// </summary>
        public bool SetParams(NovelScanLocationParam locationParam, NovelDetectorImaging detectorImageParam, NovelGatedTomoScanStopCriteria gatedTomoScanStopCriteria)
        {
            if (gatedTomoScanStopCriteria != null)
            {
                AcqTotalAngles = gatedTomoScanStopCriteria.dImagineArc;

                // 转向
                AcqRotationOrientationType = Convert.ToInt32(locationParam.eRotationDir);

                // 起始角
                AcqStartAngle = locationParam.dStartingAngle;

                // Angle per frame
                AcqFrameAngle = gatedTomoScanStopCriteria.dStepAngle;

                // Reset before the stop fields are read, so a criteria object without a time stop
                // leaves the unit at seconds.
                AcqDateUnit = "0";

                if (detectorImageParam != null && !string.IsNullOrEmpty(detectorImageParam.strEnergySession))
                {
                    EnergySession session = NovelSPECTAcqConfig.Instance.GetEnergySession(detectorImageParam.strEnergySession);
                    energySets.Clear();
                    foreach (EnergySet set in session.vecEnergySets)
                    {
                        energySets.Add(set);
                    }

                    EnergySetDataSource = energySets;
                }


                // StopMode
                if (gatedTomoScanStopCriteria.eTomoScanMode == NovelTomoScanStopCriteria.TomoScanMode.ImageBased)
                {
                    StopMode = gatedTomoScanStopCriteria.bContinuous ? TOMOStopMode.IsContinuation : TOMOStopMode.IsStep;

                    if (gatedTomoScanStopCriteria.bStopOnTime)
                    {
                        // Stop By Time
                        AcqDateUnit = gatedTomoScanStopCriteria.ndateUnit.ToString();

                        StepStopMode = gatedTomoScanStopCriteria.bStopOnTime ? TOMOStepStopMode.IsByTime : TOMOStepStopMode.IsByCount;

                        // Integer division truncates, as in the tomo overload: 20500 ms with unit
                        // "0" gives 20.
                        TimePerAngle = AcqDateUnit.Equals("0") ? gatedTomoScanStopCriteria.nTimePerAngle / 1000 : gatedTomoScanStopCriteria.nTimePerAngle / 60 / 1000;
                    }
                    else
                    {
                        // Stop By Count or Beats
                        StepStopMode = gatedTomoScanStopCriteria.bStopByCounts ? TOMOStepStopMode.IsByCount : gatedTomoScanStopCriteria.bStopByAcceptedBeats ? TOMOStepStopMode.IsByBeats : TOMOStepStopMode.IsByTime;

                        KCountsPerAngle = gatedTomoScanStopCriteria.nKCountsPerAngle;

                        KBeatsPerAngle = gatedTomoScanStopCriteria.nStopByAcceptedBeatsPerImage;

                        Detector = Convert.ToInt32(gatedTomoScanStopCriteria.eReachOnDetector).ToString();
                    }

                    // Restored only for image-based criteria; a null name clears the preset.
                    EnergcyPresets = gatedTomoScanStopCriteria.strReachOnEnergySet;
                }
            }
            return true;
        }

        /// <summary>
        /// Binds the caller's collection rather than the shared energySets field, and picks its
        /// first set. An empty collection throws. A later GetParams or SetParams that loads an
        /// energy session rebinds the view to energySets.
        /// </summary>
        public void UpDateSource(ObservableCollection<EnergySet> energySets)
        {
            this.EnergySetDataSource = energySets;
            EnergcyPresets = energySets[0].strEnergySetName;
        }

        public enum TOMOStopMode : int
        {
            IsStep = 0,
            IsContinuation = 1
        }

        /// <summary>
        /// IsByBeats is handled only by the gated overloads. In the tomo GetParams it leaves both
        /// bStopOnTime and bStopByCounts false.
        /// </summary>
        public enum TOMOStepStopMode : int
        {
            IsByTime = 0,
            IsByCount = 1,
            IsByBeats = 2,
        }

        /// <summary>
        /// A value of 0 or 1 narrows the list to the detector whose Value equals that number; any
        /// other value lists every detector. Detector becomes the entry with that Value; a negative
        /// value clears it, and the null assignment above is immediately replaced.
        /// </summary>
        public void UpdateDetectorDataSource(int detectorValue)
        {
            ObservableCollection<NovelValue> detectorInfos = new ObservableCollection<NovelValue>();

            detectorInfos.Clear();

            if (detectorValue < 0)
            {
                DetectorDataSource = null;
            }

            // Values are compared as text. For example, 1 keeps the entries whose Value is "1",
            // while 2 or more lists every detector.
            var collection = (detectorValue >= 0 && detectorValue < 2) ?
                NovelAcqData.DetectorInfos.Where(dataSource => dataSource.Value == detectorValue.ToString()) : NovelAcqData.DetectorInfos.Select(dataSource => dataSource);

            foreach (var param in collection)
            {
                detectorInfos.Add(param);
            }
            DetectorDataSource = detectorInfos;
            if (detectorValue >= 0)
            {
                // With 5 every detector is listed and Detector becomes "5". With 0 and no matching
                // entry the list is empty and Detector becomes "0".
                if (detectorInfos.Count == 1)
                {
                    this.Detector = detectorInfos[0].Value;
                }
                else
                    this.Detector = detectorValue.ToString();
            }
            else
            {
                this.Detector = "";
            }
        }
    }

}
