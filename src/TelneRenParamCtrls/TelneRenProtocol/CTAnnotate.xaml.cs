/*
 * A window that the scan protocol's annotation box shows modally; Cancel closes it, and no other
 * logic lives in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// CTAnnotate.xaml 的交互逻辑
    /// </summary>
    public partial class CTAnnotate : Window
    {
        public CTAnnotate()
        {
            InitializeComponent();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
