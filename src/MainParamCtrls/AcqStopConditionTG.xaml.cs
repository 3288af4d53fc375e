/*
 * A WPF user control that plugs into the scan-parameter control interface under a fixed display
 * name and ID, ignores change notices sent by other parameter controls and reports no parameter
 * values.
 */
using System.ComponentModel;
using System.Windows.Controls;
using NovelSPECTScanGeneralControl;

namespace LanbeFen.MainParamCtrls
{
    /// <summary>
    /// AcqStopConditionTG.xaml 的交互逻辑
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class AcqStopConditionTG : UserControl, INovelSPECTScanParamControl
    {
        public AcqStopConditionTG()
        {
            InitializeComponent();
        }

        #region 接口实现

        public string ParamControlName
        {
            get { return "停止条件"; }
        }

        public string ParamControlID
        {
            // Fixed ID that sets this control apart from AcqStopConditionWhole, which shows the
            // same display name.
            get { return "AcqStopConditionTG"; }
        }

        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
            
        }

        public object GetParamValue(string paramName)
        {
            // Null comes back for every parameter name.
            return null;
        }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle
        {
            get; set;
        }
        #endregion
    }
}
