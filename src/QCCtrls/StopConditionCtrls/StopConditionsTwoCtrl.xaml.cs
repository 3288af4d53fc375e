/*
 * WPF user control whose code-behind only builds its XAML-defined content when constructed.
 */
using System.Windows.Controls;

namespace LanbeFen.QCCtrls.StopConditionCtrls
{
    /// <summary>
    /// 扫描终止条件
    /// </summary>
    public partial class StopConditionsTwoCtrl : UserControl
    {
        public StopConditionsTwoCtrl()
        {
            // Without this call, the elements declared in the markup are never created.
            InitializeComponent();
        }
    }
}
