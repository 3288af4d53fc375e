/*
 * A WPF user control that fills the scan-parameter control interface under its own fixed ID and
 * the same display name as AcqStopConditionTG, so the two can be told apart only by ID.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using NovelSPECTAcqDefine;
using LanbeFen.MainParamCtrls.ViewModels;
using NovelSPECTScanGeneralControl;

namespace LanbeFen.MainParamCtrls
{
    /// <summary>
    /// AcqStopConditionWhole.xaml 的交互逻辑
    /// </summary>
    [DesignTimeVisible(false)]
    public partial class AcqStopConditionWhole : UserControl, INovelSPECTScanParamControl
    {
        Models.AcqStopConditionWholeModel conditionWholeViewModel { get; set; }

        public AcqStopConditionWhole()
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
            get { return "AcqStopConditionWhole"; }
        }

        /// <summary>
        /// Takes no action on change notices from other parameter controls, whatever the source,
        /// parameter name or data.
        /// </summary>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
            
        }

        public object GetParamValue(string paramName)
        {
            // Any parameter name, known or not, yields null.
            return null;
        }

        /// <summary>
        /// Plain auto-property that stores the handle the host assigns.
        /// </summary>
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle
        {
            get; set;
        }
        #endregion
    }
}
