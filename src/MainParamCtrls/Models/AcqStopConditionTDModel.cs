/*
 * One editable row of the dynamic phase table, where every setter stores its value and raises
 * PropertyChanged under the property's own name, with no range check and even when the value is
 * unchanged.
 */
namespace LanbeFen.MainParamCtrls.Models
{
    /// <summary>
    /// One phase of a dynamic scan, as a row of the phase table; times in seconds.
    /// </summary>
    public class AcqStopConditionTDModel : BaseViewModel
    {
        /// <summary>
        /// Set by SetParams as the row's place in the list plus one; GetParams does not read it.
        /// </summary>
        private int positionNum;
        private decimal lengthPerFrame;
        private int totalFrame;
        private decimal delayOfStart;
        private decimal delayOfFrame;
        private bool suspendFromStart;
        private decimal totalTimesOfPosition;

        /// <summary>
        /// Number of the phase, from 1.
        /// </summary>
        public int PositionNum
        {
            get { return this.positionNum; }

            set { this.positionNum = value; this.OnPropertyChanged("PositionNum"); }
        }

        /// <summary>
        /// Sent as nFrameTime in milliseconds. TotalFrame becomes nNumberOfFrames as is, and the
        /// two delays and TotalTimesOfPosition become nStartDelay, nFrameDelay and nPhaseTime, each
        /// times 1000.
        /// </summary>
        public decimal LengthPerFrame
        {
            get { return this.lengthPerFrame; }

            set { this.lengthPerFrame = value; this.OnPropertyChanged("LengthPerFrame"); }
        }

        public int TotalFrame
        {
            get { return this.totalFrame; }

            set { this.totalFrame = value; this.OnPropertyChanged("TotalFrame"); }
        }

        public decimal DelayOfStart
        {
            get { return this.delayOfStart; }

            set { this.delayOfStart = value; this.OnPropertyChanged("DelayOfStart"); }
        }

        public decimal DelayOfFrame
        {
            get { return this.delayOfFrame; }

            set { this.delayOfFrame = value; this.OnPropertyChanged("DelayOfFrame"); }
        }

        /// <summary>
        /// Passed to bPauseAtStart unchanged.
        /// </summary>
        public bool SuspendFromStart
        {
            get { return this.suspendFromStart; }

            set { this.suspendFromStart = value; this.OnPropertyChanged("SuspendFromStart"); }
        }

        public decimal TotalTimesOfPosition
        {
            get { return this.totalTimesOfPosition; }

            set { this.totalTimesOfPosition = value; this.OnPropertyChanged("TotalTimesOfPosition"); }
        }
    }
}
