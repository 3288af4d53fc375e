/*
 * A user control with no logic of its own in code; the constructor only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.TelneRenParamCtrls.Controls
{
    /// <summary>
    /// InsertCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class InsertCtrl : UserControl
    {
        public InsertCtrl()
        {
            InitializeComponent();
        }
    }
}
