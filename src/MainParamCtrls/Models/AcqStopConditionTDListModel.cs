/*
 * Keeps the phase table of a dynamic scan as one live collection of rows and converts it both ways
 * to the device's stop criteria. SetParams clears and refills the rows from the criteria's phases,
 * numbering them from 1. GetParams rebuilds the phases from the rows in the same order, so a round
 * trip keeps order and count. Times are decimal seconds in the rows and whole milliseconds in the
 * phases; the frame count and the pause flag pass unchanged.
 */
namespace LanbeFen.MainParamCtrls.Models
{
    using System;
    using System.Collections.ObjectModel;
    using NovelSPECTAcqDefine;

    /// <summary>
    /// The phase rows of a dynamic scan, converted to and from the device's phases (seconds in
    /// the rows, milliseconds in the device criteria).
    /// </summary>
    public class AcqStopConditionTDListModel
    {
        /// <summary>
        /// Readonly and only cleared or refilled, so the reference GetData hands out stays the one
        /// the table is bound to.
        /// </summary>
        private readonly ObservableCollection<AcqStopConditionTDModel> data = new ObservableCollection<AcqStopConditionTDModel>();

        /// <summary>
        /// The live rows: the table edits them and GetParams reads them.
        /// </summary>
        public ObservableCollection<AcqStopConditionTDModel> GetData()
        {
            return this.data;
        }

        public bool GetParams(ref NovelDynamicScanStopCriteria dynamicScanStopCriteria)
        {
            // The old phases are dropped first, so the criteria end up with exactly one phase per
            // row; PositionNum is not sent.
            dynamicScanStopCriteria.vecPhases.Clear();
            foreach (AcqStopConditionTDModel row in this.data)
            {
                dynamicScanStopCriteria.vecPhases.Add(new NovelDynamicScanStopCriteria.DynamicPhase
                {
                    nFrameTime = Milliseconds(row.LengthPerFrame),
                    nNumberOfFrames = row.TotalFrame,
                    nStartDelay = Milliseconds(row.DelayOfStart),
                    nFrameDelay = Milliseconds(row.DelayOfFrame),
                    bPauseAtStart = row.SuspendFromStart,
                    nPhaseTime = Milliseconds(row.TotalTimesOfPosition)
                });
            }
            return true;
        }

        public bool SetParams(NovelDynamicScanStopCriteria dynamicScanStopCriteria)
        {
            this.data.Clear();
            foreach (NovelDynamicScanStopCriteria.DynamicPhase phase in dynamicScanStopCriteria.vecPhases)
            {
                this.data.Add(new AcqStopConditionTDModel
                {
                    PositionNum = this.data.Count + 1,
                    LengthPerFrame = phase.nFrameTime / 1000m,
                    TotalFrame = phase.nNumberOfFrames,
                    DelayOfStart = phase.nStartDelay / 1000m,
                    DelayOfFrame = phase.nFrameDelay / 1000m,
                    SuspendFromStart = phase.bPauseAtStart,
                    TotalTimesOfPosition = phase.nPhaseTime / 1000m
                });
            }
            return true;
        }

        private static int Milliseconds(decimal seconds)
        {
            // Rounds to the nearest millisecond, ties to even: 1.2345 s gives 1234.5 and then 1234
            // ms. Values beyond the int range throw.
            return Convert.ToInt32(seconds * 1000);
        }
    }
}
