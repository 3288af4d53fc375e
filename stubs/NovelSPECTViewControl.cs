// Stand-in for the console's own NovelSPECTViewControl views: the gantry front view and the table
// side view that the position panel shows. They hold the values they are given and draw nothing.
using System.Windows;

namespace NovelSPECTViewControl
{
    /// <summary>
    /// What the side view calls back; the stand-in makes no calls.
    /// </summary>
    public interface INovelSPECTSideViewEventHandler
    {
    }

    public class NovelSPECTFrontViewControl : FrameworkElement
    {
        /// <summary>R1, X1, Y1, A1, X2, Y2, A2 as last given.</summary>
        public double[] DetectorPosition { get; private set; }

        public void SetDetectorPosition(double r1, double x1, double y1, double a1, double x2, double y2, double a2)
        {
            DetectorPosition = new[] { r1, x1, y1, a1, x2, y2, a2 };
        }
    }

    public class NovelSPECTSideViewControl : FrameworkElement
    {
        public INovelSPECTSideViewEventHandler EventHandler { get; set; }

        public double ScanPositionOverlap { get; set; }

        /// <summary>Millimetres.</summary>
        public double ScanStartPosition { get; set; }

        public int ScanPositionCount { get; set; }

        public bool ScanByTableIn { get; set; }
    }
}
