/*
 * A reformat panel whose only code is opening the transport destination window when its
 * destination box is pressed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// ReconReformat.xaml 的交互逻辑
    /// </summary>
    public partial class ReconReformat : UserControl
    {
        public ReconReformat()
        {
            InitializeComponent();
        }

        private void txtReconDestination_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A new window on every press; ShowDialog blocks until it closes.
            TransportDestination transportDestination = new TransportDestination();
            transportDestination.ShowDialog();
        }
        
    }
}
