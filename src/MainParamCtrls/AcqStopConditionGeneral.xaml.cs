using TelnoVikScanGeneralControl;
using System.Windows.Controls;

namespace LanbeFen.MainParamCtrls
{
    /// <summary>
    /// AcqStopConditionGeneral.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class AcqStopConditionGeneral : UserControl, ITelnoVikScanParamControl
    {
        private ViewModels.AcqStopConditionGeneralViewModel AcqStop { get; set; }
        public string ParamControlName { get => "停止条件"; }
        /// <summary>
        /// Fixed identifier for this panel, kept separate from the display name.
        /// </summary>
        public string ParamControlID { get => "AcqStopConditionGeneral"; }

        public AcqStopConditionGeneral()
        {
            InitializeComponent();
        }

        public void RespondParamChanged(ITelnoVikScanParamControl sourceParamControl, string paramName, object paramData)
        {
            // Changes raised by other panels are ignored.
            return;
        }
        public object GetParamValue(string paramName)
        {
            // Every parameter name yields null, so this panel reports no values to the scan setup.
            return null;
        }
        public ITelnoVikScanParamControlEventHandle ParamControlEventHandle { get; set; }
    }
}
