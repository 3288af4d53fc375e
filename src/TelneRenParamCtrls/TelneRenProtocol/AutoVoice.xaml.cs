/*
 * A window that the scan protocol's AutoVoice button shows modally; the code-behind only builds
 * the layout and closes the window on Cancel.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// AutoVoice.xaml 的交互逻辑
    /// </summary>
    public partial class AutoVoice : Window
    {
        public AutoVoice()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
