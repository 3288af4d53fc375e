/*
 * A window that the recon panels show modally when a destination box is pressed; Cancel closes it
 * with no other action in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// TransportDestination.xaml 的交互逻辑
    /// </summary>
    public partial class TransportDestination : Window
    {
        public TransportDestination()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
