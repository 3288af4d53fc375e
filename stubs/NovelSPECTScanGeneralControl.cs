// Stand-in for the scanner maker's NovelSPECTScanGeneralControl library: the contract between the
// scan console (the host) and its scan-parameter panels. Only the members the panels use. Also a
// plain stand-in for the console's scan view (NovelSPECTScanWidget), whose scout images keep the
// scan-range markers they are given.
using System.Collections.Generic;
using System.Linq;

namespace NovelSPECTScanGeneralControl
{
    /// <summary>
    /// A scan-parameter panel as the host sees it.
    /// </summary>
    public interface INovelSPECTScanParamControl
    {
        string ParamControlName { get; }

        string ParamControlID { get; }

        INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }

        object GetParamValue(string paramName);

        void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData);
    }

    /// <summary>
    /// Given to each panel by the host; a panel calls it when one of its values changes, and the
    /// host passes the change on to the other panels' RespondParamChanged.
    /// </summary>
    public interface INovelSPECTScanParamControlEventHandle
    {
        void OnParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData);
    }

    /// <summary>
    /// The controller of one scout image; it keeps the CT scan-range markers drawn on the image.
    /// </summary>
    public class NovelScoutImageController
    {
        /// <summary>
        /// A marker: the protocol it stands for and its table range.
        /// </summary>
        private class CTScanScope
        {
            public object Tag;
            public double StartPosition;
            public double EndPosition;
        }

        private readonly List<CTScanScope> scopes = new List<CTScanScope>();

        /// <summary>
        /// Draws a marker for the tag and returns its number.
        /// </summary>
        public int CreateCTScanScope(object tag, double startPosition, double endPosition)
        {
            scopes.Add(new CTScanScope { Tag = tag, StartPosition = startPosition, EndPosition = endPosition });
            return scopes.Count - 1;
        }

        public void RemoveAllCTScanScope()
        {
            scopes.Clear();
        }

        public void RemoveCTScanScopeByTag(object tag)
        {
            scopes.RemoveAll(scope => scope.Tag == tag);
        }

        /// <summary>
        /// Moves the tag's marker to a table range.
        /// </summary>
        public void SetCTScanScopeInBedScaleByTag(object tag, double startPosition, double endPosition)
        {
            foreach (CTScanScope scope in scopes.Where(scope => scope.Tag == tag))
            {
                scope.StartPosition = startPosition;
                scope.EndPosition = endPosition;
            }
        }

        /// <summary>
        /// Moves every marker to a table range (the multi-pinhole scout has one range).
        /// </summary>
        public void MPHSetCTScanScopeInBedScaleByTag(double startPosition, double endPosition)
        {
            foreach (CTScanScope scope in scopes)
            {
                scope.StartPosition = startPosition;
                scope.EndPosition = endPosition;
            }
        }
    }

    /// <summary>
    /// The CT image panel of the scan widget, with its scout image.
    /// </summary>
    public class NovelCTImagePanel
    {
        private readonly NovelScoutImageController scoutImageController = new NovelScoutImageController();

        public NovelScoutImageController GetScoutImageController()
        {
            return scoutImageController;
        }
    }

    /// <summary>
    /// A SPECT image panel of the scan widget, with the scout images of its two detector groups.
    /// </summary>
    public class NovelSPECTScanImagePanel
    {
        private readonly NovelScoutImageController[] scoutImageControllers = { new NovelScoutImageController(), new NovelScoutImageController() };

        /// <summary>
        /// The scout image of group 0 or 1, else null.
        /// </summary>
        public NovelScoutImageController GetScoutImageController(int index)
        {
            return index >= 0 && index < scoutImageControllers.Length ? scoutImageControllers[index] : null;
        }
    }

    /// <summary>
    /// The console's scan view: a CT image panel and one SPECT image panel per energy set. CTMode
    /// tells whether the scan is a CT-only one.
    /// </summary>
    public class NovelSPECTScanWidget
    {
        private readonly NovelCTImagePanel ctImagePanel = new NovelCTImagePanel();
        private readonly List<NovelSPECTScanImagePanel> spectScanImagePanels = new List<NovelSPECTScanImagePanel>();

        public NovelSPECTScanWidget(bool ctMode, int spectScanImagePanelCount)
        {
            CTMode = ctMode;
            for (int i = 0; i < spectScanImagePanelCount; i++)
            {
                spectScanImagePanels.Add(new NovelSPECTScanImagePanel());
            }
        }

        public bool CTMode { get; }

        public NovelCTImagePanel GetCTImagePanel()
        {
            return ctImagePanel;
        }

        /// <summary>
        /// The SPECT image panel at an index, else null.
        /// </summary>
        public NovelSPECTScanImagePanel GetSPECTScanImagePanelAt(int index)
        {
            return index >= 0 && index < spectScanImagePanels.Count ? spectScanImagePanels[index] : null;
        }
    }
}
