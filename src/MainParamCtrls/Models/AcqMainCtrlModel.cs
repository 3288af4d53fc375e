namespace LanbeFen.MainParamCtrls.Models
{
    using System.Windows;

    /// <summary>
    /// Which sections and parts of the main acquisition panel are shown for the scan type.
    /// </summary>
    public class AcqMainCtrlModel : BaseViewModel
    {
        private Visibility stopConditionGeneralVisibility;
        private Visibility stopConditionTDVisibility;
        private Visibility stopConditionTGVisibility;
        private Visibility stopConditionWholeVisibility;
        private Visibility cTSetVisibility;
        private Visibility heartVisibility;
        private Visibility isStartingAngle;
        private Visibility isAcqContinousOrDynamicVisibility;
        private Visibility stopConditionBeatsVisibility;

        public Visibility StopConditionGeneralVisibility
        {
            get { return this.stopConditionGeneralVisibility; }

            set { this.stopConditionGeneralVisibility = value; this.OnPropertyChanged("StopConditionGeneralVisibility"); }
        }

        public Visibility StopConditionTDVisibility
        {
            get { return this.stopConditionTDVisibility; }

            set { this.stopConditionTDVisibility = value; this.OnPropertyChanged("StopConditionTDVisibility"); }
        }

        public Visibility StopConditionTGVisibility
        {
            get { return this.stopConditionTGVisibility; }

            set { this.stopConditionTGVisibility = value; this.OnPropertyChanged("StopConditionTGVisibility"); }
        }

        public Visibility StopConditionWholeVisibility
        {
            get { return this.stopConditionWholeVisibility; }

            set { this.stopConditionWholeVisibility = value; this.OnPropertyChanged("StopConditionWholeVisibility"); }
        }

        public Visibility CTSetVisibility
        {
            get { return this.cTSetVisibility; }

            set { this.cTSetVisibility = value; this.OnPropertyChanged("CTSetVisibility"); }
        }

        /// <summary>
        /// The heart (accepted beats) entries of the general stop condition.
        /// </summary>
        public Visibility HeartVisibility
        {
            get { return this.heartVisibility; }

            set { this.heartVisibility = value; this.OnPropertyChanged("HeartVisibility"); }
        }

        /// <summary>
        /// The start-angle choice shown with the general stop condition.
        /// </summary>
        public Visibility IsStartingAngle
        {
            get { return this.isStartingAngle; }

            set { this.isStartingAngle = value; this.OnPropertyChanged("IsStartingAngle"); }
        }

        /// <summary>
        /// The stop-mode choice and continuous-rotation entries of the tomo stop condition.
        /// </summary>
        public Visibility IsAcqContinousOrDynamicVisibility
        {
            get { return this.isAcqContinousOrDynamicVisibility; }

            set { this.isAcqContinousOrDynamicVisibility = value; this.OnPropertyChanged("IsAcqContinousOrDynamicVisibility"); }
        }

        /// <summary>
        /// The stop-by-beats entries of the tomo stop condition.
        /// </summary>
        public Visibility StopConditionBeatsVisibility
        {
            get { return this.stopConditionBeatsVisibility; }

            set { this.stopConditionBeatsVisibility = value; this.OnPropertyChanged("StopConditionBeatsVisibility"); }
        }
    }
}
