using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.TelneRenParamCtrls.Interface;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// The scout (TOPO) scan panel; its fields are bound to the view model's TopoProtocolData.
    /// </summary>
    public partial class TopoScanProtocol : UserControl, ITelneRenClusterProtocol
    {
        public NovelCTClusterDataBase ClusterDataSource { get; set; }

        public TopoScanProtocol()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing to read: every field is bound to the data source.
        /// </summary>
        public void GetDataSource()
        {
        }

        private void txtAnnotate_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CTAnnotate cTAnnotate = new CTAnnotate();
            cTAnnotate.ShowDialog();
        }

        private void btnAutoVoice_Click(object sender, RoutedEventArgs e)
        {
            AutoVoice autoVoice = new AutoVoice();
            autoVoice.ShowDialog();
        }
    }
}
