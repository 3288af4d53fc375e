namespace LanbeFen.MainParamCtrls.Models
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using LanbeFen.MainParamCtrls.Data;
    using NovelSPECTAcqDefine;

    /// <summary>
    /// The static and gated planar stop condition: stop on time, on counts or on accepted beats,
    /// converted to and from the device stop criteria.
    /// </summary>
    public class AcqStopConditionGeneralModel : BaseViewModel
    {
        /// <summary>
        /// Longest stop time, in seconds.
        /// </summary>
        private const double MaxStopSeconds = 86400.0d;

        private bool isStopOnTime = true;
        private bool isStopByCounts;
        private bool isStopByBeats;
        private string stopTime;
        private string stopDateUnit = "1";
        private int totalKCounts;
        private int kBeats;
        private string detector;
        private ObservableCollection<NovelValue> detectorDataSource = new ObservableCollection<NovelValue>(NovelAcqData.DetectorInfos);
        private string energcyPresets;
        private ObservableCollection<EnergySet> energySetDataSource;

        public bool IsStopOnTime
        {
            get { return this.isStopOnTime; }

            set { this.isStopOnTime = value; this.OnPropertyChanged("IsStopOnTime"); }
        }

        public bool IsStopByCounts
        {
            get { return this.isStopByCounts; }

            set { this.isStopByCounts = value; this.OnPropertyChanged("IsStopByCounts"); }
        }

        public bool IsStopByBeats
        {
            get { return this.isStopByBeats; }

            set { this.isStopByBeats = value; this.OnPropertyChanged("IsStopByBeats"); }
        }

        /// <summary>
        /// Total time as typed, in StopDateUnit.
        /// </summary>
        public string StopTime
        {
            get { return this.stopTime; }

            set { this.stopTime = value; this.OnPropertyChanged("StopTime"); }
        }

        /// <summary>
        /// 0: 秒， 1：分钟
        /// </summary>
        public string StopDateUnit
        {
            get { return this.stopDateUnit; }

            set { this.stopDateUnit = value; this.OnPropertyChanged("StopDateUnit"); }
        }

        public int TotalKCounts
        {
            get { return this.totalKCounts; }

            set { this.totalKCounts = value; this.OnPropertyChanged("TotalKCounts"); }
        }

        public int KBeats
        {
            get { return this.kBeats; }

            set { this.kBeats = value; this.OnPropertyChanged("KBeats"); }
        }

        /// <summary>
        /// Value of the detector the counts must reach, from NovelAcqData.DetectorInfos.
        /// </summary>
        public string Detector
        {
            get { return this.detector; }

            set { this.detector = value; this.OnPropertyChanged("Detector"); }
        }

        public ObservableCollection<NovelValue> DetectorDataSource
        {
            get { return this.detectorDataSource; }

            set { this.detectorDataSource = value; this.OnPropertyChanged("DetectorDataSource"); }
        }

        /// <summary>
        /// Name of the energy set the counts must reach.
        /// </summary>
        public string EnergcyPresets
        {
            get { return this.energcyPresets; }

            set { this.energcyPresets = value; this.OnPropertyChanged("EnergcyPresets"); }
        }

        public ObservableCollection<EnergySet> EnergySetDataSource
        {
            get { return this.energySetDataSource; }

            set { this.energySetDataSource = value; this.OnPropertyChanged("EnergySetDataSource"); }
        }

        public bool GetParams(ref NovelStaticScanStopCriteria staticScanStopCriteria, ref NovelDetectorImaging detectorImageParam)
        {
            double totalTime;
            this.VerificationInput(this.StopDateUnit, this.StopTime, out totalTime);

            staticScanStopCriteria.bStopOnTime = this.IsStopOnTime;
            staticScanStopCriteria.bStopByCounts = this.IsStopByCounts;
            staticScanStopCriteria.ndateUnit = Convert.ToInt32(this.StopDateUnit);
            staticScanStopCriteria.nTotalTime = Convert.ToInt32(totalTime);
            staticScanStopCriteria.nTotalKCounts = this.TotalKCounts;
            staticScanStopCriteria.strReachOnEnergySet = this.EnergcyPresets;
            // With no detector used the choice is empty and the saved detector is kept.
            if (!string.IsNullOrEmpty(this.Detector))
            {
                staticScanStopCriteria.eReachOnDetector = (NovelStaticScanStopCriteria.CountsReachOnDetectorType)Convert.ToInt32(this.Detector);
            }
            return true;
        }

        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam, ref NovelGatedScanParam gatedScanParam)
        {
            this.GetParams(ref gatedScanParam.gatedStopCriteria.generalStopCriteria, ref detectorImageParam);
            gatedScanParam.gatedStopCriteria.bStopByAcceptedBeats = this.IsStopByBeats;
            gatedScanParam.gatedStopCriteria.nStopByAcceptedBeats = this.KBeats;
            return true;
        }

        /// <summary>
        /// Loads the criteria; the energy-set list is that of the detector's energy session.
        /// </summary>
        public bool SetParams(NovelStaticScanStopCriteria staticScanStopCriteria, NovelDetectorImaging detectorImageParam)
        {
            EnergySession session = NovelSPECTAcqConfig.Instance.GetEnergySession(detectorImageParam.strEnergySession);
            if (session != null)
            {
                this.EnergySetDataSource = new ObservableCollection<EnergySet>(session.vecEnergySets);
            }

            this.IsStopOnTime = staticScanStopCriteria.bStopOnTime;
            this.IsStopByCounts = staticScanStopCriteria.bStopByCounts;
            this.IsStopByBeats = false;
            this.StopDateUnit = staticScanStopCriteria.ndateUnit.ToString();
            this.StopTime = (staticScanStopCriteria.nTotalTime / this.UnitMilliseconds(this.StopDateUnit)).ToString();
            this.TotalKCounts = staticScanStopCriteria.nTotalKCounts;
            this.EnergcyPresets = staticScanStopCriteria.strReachOnEnergySet;
            this.Detector = Convert.ToInt32(staticScanStopCriteria.eReachOnDetector).ToString();
            return true;
        }

        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam, NovelGatedScanParam gatedScanParam)
        {
            this.SetParams(gatedScanParam.gatedStopCriteria.generalStopCriteria, detectorImageParam);
            this.IsStopByBeats = gatedScanParam.gatedStopCriteria.bStopByAcceptedBeats;
            this.KBeats = gatedScanParam.gatedStopCriteria.nStopByAcceptedBeats;
            return true;
        }

        /// <summary>
        /// Replaces the energy-set list and chooses its first set.
        /// </summary>
        public void UpDateSource(ObservableCollection<EnergySet> energySets)
        {
            this.EnergySetDataSource = energySets;
            this.EnergcyPresets = energySets[0].strEnergySetName;
        }

        /// <summary>
        /// Narrows the detector list to the detector used (0 or 1) and chooses it; with both
        /// detectors (2) the whole list is offered and "both" is chosen; with none (-1) the whole
        /// list is offered and nothing is chosen.
        /// </summary>
        public void UpdateDetectorDataSource(int detectorValue)
        {
            string value = detectorValue.ToString();
            this.DetectorDataSource = new ObservableCollection<NovelValue>(detectorValue == 0 || detectorValue == 1 ?
                NovelAcqData.DetectorInfos.Where(detectorInfo => detectorInfo.Value == value) : NovelAcqData.DetectorInfos);
            this.Detector = detectorValue >= 0 ? value : "";
        }

        /// <summary>
        /// Checks a typed stop time: a number from 0 up to 24 hours in the unit ("0" seconds,
        /// otherwise minutes). Gives the time in milliseconds. A time out of range is set to the
        /// nearest bound, and one that is not a number to 0, in StopTime too.
        /// </summary>
        public bool VerificationInput(string unit, string time, out double totalTime)
        {
            double value;
            bool valid = double.TryParse(time, out value);
            double max = MaxStopSeconds * 1000 / this.UnitMilliseconds(unit);
            double checkedValue = Math.Min(Math.Max(valid ? value : 0, 0), max);
            if (!valid || checkedValue != value)
            {
                this.StopTime = checkedValue.ToString();
            }
            totalTime = checkedValue * this.UnitMilliseconds(unit);
            return valid && checkedValue == value;
        }

        private double UnitMilliseconds(string unit)
        {
            return unit == "0" ? 1000.0d : 60000.0d;
        }
    }
}
