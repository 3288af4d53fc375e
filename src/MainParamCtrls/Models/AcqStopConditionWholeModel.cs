/*
 * Holds the whole-body scan stop settings that a view binds to, and copies them into and out of a
 * NovelWholeBodyScanStopCriteria. GetParams chooses the scan mode from IsContinuation, turns the
 * step time into milliseconds and scales the speed by ten. SetParams reverses this and also sets
 * ScanModelUnit, which GetParams needs to be non-null.
 */
namespace LanbeFen.MainParamCtrls.Models
{
    using NovelSPECTAcqDefine;
    using LanbeFen.MainParamCtrls.Utils.NovelRules;
    using LanbeFen.MainParamCtrls.ViewModels;
    using System;
    using System.Windows;

    public class AcqStopConditionWholeModel : BaseViewModel
    {
        private Visibility wholeAcqVisibiity;

        private string scanModelUnit;

        private string acqStartPosition = "0";

        private string acqEndPosition = "0";

        private int scanSpeed = 0;

        private int perStepTime = 0;

        /// <summary>
        /// The defaults select continuous mode until SetParams reads a step mode.
        /// </summary>
        private bool isContinuation = true;

        private bool isStep = false;

        public Visibility WholeAcqVisibiity
        {
            get
            {
                return this.wholeAcqVisibiity;
            }
            set
            {
                this.wholeAcqVisibiity = value;
                this.OnPropertyChanged("WholeAcqVisibiity");
            }
        }

        /// <summary>
        /// 0: 秒， 1：分钟
        /// </summary>
        public string ScanModelUnit
        {
            get { return this.scanModelUnit; }

            set { this.scanModelUnit = value; this.OnPropertyChanged("ScanModelUnit"); }
        }

        [NumberRule(-25.0d, 200.0d)]
        public string AcqStartPosition
        {
            get { return this.acqStartPosition; }

            set { this.acqStartPosition = value; this.OnPropertyChanged("AcqStartPosition"); }
        }

        [NumberRule(-25.0d, 400.0d)]
        public string AcqEndPosition
        {
            get { return this.acqEndPosition; }

            set { this.acqEndPosition = value; this.OnPropertyChanged("AcqEndPosition"); }
        }

        [NumberRule(0.0d, 100.0d)]
        public int ScanSpeed
        {
            get { return this.scanSpeed; }

            set { this.scanSpeed = value; this.OnPropertyChanged("ScanSpeed"); }
        }

        public int PerStepTime
        {
            get { return this.perStepTime; }

            set { this.perStepTime = value; this.OnPropertyChanged("PerStepTime"); }
        }

        public bool IsContinuation
        {
            get { return this.isContinuation; }

            set { this.isContinuation = value; this.OnPropertyChanged("IsContinuation"); }
        }

        public bool IsStep
        {
            get { return this.isStep; }

            set { this.isStep = value; this.OnPropertyChanged("IsStep"); }
        }

        public bool GetParams(ref NovelWholeBodyScanStopCriteria stopCriteria)
        {
            // Only IsContinuation decides the mode; IsStep is not read here.
            if (IsContinuation)
            {
                stopCriteria.eScanMode = NovelWholeBodyScanStopCriteria.WholeBodyScanMode.ContinueScanMode;
            }
            else
            {
                stopCriteria.eScanMode = NovelWholeBodyScanStopCriteria.WholeBodyScanMode.StepScanMode;
            }

            // ScanModelUnit must be set before this call, as SetParams does, because Equals is
            // called on it below and a null value throws.
            stopCriteria.ndateUnit = Convert.ToInt32(ScanModelUnit);

            // Unit "0" is seconds and any other unit is minutes. For example, 15 gives 15000 ms
            // with "0" and 900000 ms with "1".
            stopCriteria.nScanTimeStepWB = ScanModelUnit.Equals("0") ? PerStepTime * 1000 : PerStepTime * 60 * 1000;
            // The speed is stored multiplied by 10, so 12 becomes 120.
            stopCriteria.nTableScanSpeedWB = ScanSpeed * 10;
            return true;
        }

        public bool SetParams(NovelWholeBodyScanStopCriteria stopCriteria)
        {
            // Reset before the null check, so a null criteria object still leaves the unit at
            // seconds.
            ScanModelUnit = "0";
            if (null != stopCriteria)
            {
                switch (stopCriteria.eScanMode)
                {
                    case NovelWholeBodyScanStopCriteria.WholeBodyScanMode.ContinueScanMode:
                        // Both flags are set, so exactly one of them is true.
                        this.IsContinuation = true;
                        this.IsStep = false;
                        break;
                    case NovelWholeBodyScanStopCriteria.WholeBodyScanMode.StepScanMode:
                        this.IsContinuation = false;
                        this.IsStep = true;
                        break;
                    // An unknown scan mode leaves both flags as they were.
                    default:
                        break;
                }

                ScanModelUnit = stopCriteria.ndateUnit.ToString();

                // Integer division truncates: 90500 ms with unit "0" gives 90.
                PerStepTime = ScanModelUnit.Equals("0") ? stopCriteria.nScanTimeStepWB / 1000 : stopCriteria.nScanTimeStepWB / 60 / 1000;

                // Integer division drops the remainder, so a stored speed of 125 gives 12.
                ScanSpeed = stopCriteria.nTableScanSpeedWB / 10;
            }
            return true;
        }

    }
}
