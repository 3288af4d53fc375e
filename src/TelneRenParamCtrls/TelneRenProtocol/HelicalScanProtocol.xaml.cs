using System;
using System.Windows;
using System.Windows.Controls;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.ViewModels;
using LanbeFen.TelneRenParamCtrls.Interface;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// The helical scan panel; its fields are bound to the view model's HelicalProtocolData.
    /// </summary>
    public partial class HelicalScanProtocol : UserControl, ITelneRenClusterProtocol
    {
        public NovelCTClusterDataBase ClusterDataSource { get; set; }

        public HelicalScanProtocol()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing to read: every field is bound to the data source.
        /// </summary>
        public void GetDataSource()
        {
        }

        /// <summary>
        /// A new collimator opening gives new slice thickness choices.
        /// </summary>
        private void Collimator_Changed(object sender, EventArgs e)
        {
            ((GarsaRixViewModel)DataContext).ChangeHelicalCollimatorOpeningCommand.Execute(null);
        }

        private void ScanDirection_Changed(object sender, EventArgs e)
        {
            ((GarsaRixViewModel)DataContext).ChangeScanOrientationCommand.Execute(null);
        }

        private void btnAutoVoice_Click(object sender, RoutedEventArgs e)
        {
            AutoVoice autoVoice = new AutoVoice();
            autoVoice.ShowDialog();
        }
    }
}
