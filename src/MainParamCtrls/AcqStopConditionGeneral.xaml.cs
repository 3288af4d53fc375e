/*
 * Implements the scan parameter control interface as a user control with a fixed display name and
 * ID. It ignores change notifications from other parameter controls and answers every parameter
 * query with null. It runs the view model's stop-time input command whenever the stop-time box
 * loses focus.
 */
using NovelSPECTScanGeneralControl;
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.MainParamCtrls
{
    /// <summary>
    /// AcqStopConditionGeneral.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class AcqStopConditionGeneral : UserControl, INovelSPECTScanParamControl
    {
        private Models.AcqStopConditionGeneralModel AcqStop { get; set; }
        /// <summary>
        /// Both the display name and the ID are constant strings, so every instance reports the
        /// same values.
        /// </summary>
        public string ParamControlName { get => "停止条件"; }
        public string ParamControlID { get => "AcqStopConditionGeneral"; }

        public AcqStopConditionGeneral()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Notifications from other parameter controls are accepted but change nothing here.
        /// </summary>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
            return;
        }
        /// <summary>
        /// Every parameter name, including a null one, yields null.
        /// </summary>
        public object GetParamValue(string paramName)
        {
            return null;
        }
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }

        /// <summary>
        /// Wired to the stop-time box: the typed time is checked when the box loses focus.
        /// </summary>
        private void StopTime_LostFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ViewModels.AcqMainCtrlViewModel).InputStopTimeCommand.Execute(null);
        }
    }
}
