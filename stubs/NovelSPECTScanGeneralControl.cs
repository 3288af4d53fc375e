// Stand-in for the scanner maker's NovelSPECTScanGeneralControl library: the contract between the
// scan console (the host) and its scan-parameter panels. Only the members the panels use.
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
}
