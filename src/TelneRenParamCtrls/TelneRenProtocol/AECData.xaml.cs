/*
 * A dialog window that the scan protocol's AEC button opens modally; its only code behaviour is
 * closing itself when Cancel is clicked.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// AECData.xaml 的交互逻辑
    /// </summary>
    public partial class AECData : Window
    {
        public AECData()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
