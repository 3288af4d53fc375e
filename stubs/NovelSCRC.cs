// Stand-in for the CT scanner's scan and reconstruction controller client (NovelSCRC). A plain
// stand-in with no scanner behind it: it connects at once and answers as an idle scanner. A tube
// warm-up heats the tube on a timer, a few points of heat storage a second, until it is stopped or
// the tube holds the warm-up heat; each change of the figure is reported.
using System;
using System.Threading;

namespace NovelSCRC
{
    public enum NovelSCRCState
    {
        Disconnected,
        Idle,
        WarmingUp
    }

    /// <summary>
    /// A heat-storage report: the heat held in the X-ray tube, percent of its capacity, and the
    /// controller's state when it was sent.
    /// </summary>
    public class EvHeatStorage
    {
        public double heatStorage;
        public NovelSCRCState state;
    }

    public class NovelImageInfo
    {
    }

    public class ScanTaskProcessInfo
    {
    }

    public class NovelSCRCImpl
    {
        /// <summary>
        /// Heat storage, percent, that a warm-up adds each second and at which it ends.
        /// </summary>
        private const double WarmupStep = 5;
        private const double WarmupHeat = 50;

        private readonly object sync = new object();
        private Timer warmupTimer;

        private NovelSCRCState state = NovelSCRCState.Disconnected;
        private double heatStorage;

        public event Action<EvHeatStorage> EvHeatStorageChanged;

        /// <summary>
        /// Connects; 0 on success.
        /// </summary>
        public int Connect()
        {
            state = NovelSCRCState.Idle;
            return 0;
        }

        /// <summary>
        /// Starts the tube warm-up on an idle scanner; 0 on success, -1 otherwise.
        /// </summary>
        public int StartWarmup()
        {
            lock (sync)
            {
                if (state != NovelSCRCState.Idle)
                {
                    return -1;
                }
                state = NovelSCRCState.WarmingUp;
                warmupTimer = new Timer(_ => Heat(), null, 1000, 1000);
            }
            return 0;
        }

        /// <summary>
        /// Stops a running warm-up; 0 on success, -1 when none runs.
        /// </summary>
        public int StopWarmup()
        {
            lock (sync)
            {
                if (state != NovelSCRCState.WarmingUp)
                {
                    return -1;
                }
                EndWarmup();
            }
            Report();
            return 0;
        }

        private void Heat()
        {
            lock (sync)
            {
                if (state != NovelSCRCState.WarmingUp)
                {
                    return;
                }
                heatStorage = Math.Min(WarmupHeat, heatStorage + WarmupStep);
                if (heatStorage >= WarmupHeat)
                {
                    EndWarmup();
                }
            }
            Report();
        }

        private void EndWarmup()
        {
            warmupTimer.Dispose();
            state = NovelSCRCState.Idle;
        }

        private void Report()
        {
            EvHeatStorageChanged?.Invoke(new EvHeatStorage { heatStorage = this.heatStorage, state = this.state });
        }
    }
}
