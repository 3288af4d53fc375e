using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.ViewModels;
using LanbeFen.TelneRenParamCtrls.Interface;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// The helical recon panel; its fields are bound to the view model's HelicalReconProtoData.
    /// </summary>
    public partial class HelicalReconProtocol : UserControl, ITelneRenReconProtocol
    {
        public NovelCTReconDataBase ReconDataSource { get; set; }

        public HelicalReconProtocol()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing to read: every field is bound to the data source.
        /// </summary>
        public void GetDataSource()
        {
        }

        private void txtDestination_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TransportDestination transportDestination = new TransportDestination();
            transportDestination.ShowDialog();
        }

        /// <summary>
        /// A new slice thickness gives new spacing choices and moves the recon range by its
        /// half-slice margins.
        /// </summary>
        private void ImageThickness_Changed(object sender, EventArgs e)
        {
            GarsaRixViewModel viewModel = (GarsaRixViewModel)DataContext;
            viewModel.ChangeHelicalImageThicknessCommand.Execute(null);
            viewModel.UpdateReconPositionCommand.Execute(null);
        }

        /// <summary>
        /// A recon range typed in moves the protocol's scan-range markers.
        /// </summary>
        private void ReconRange_Changed(object sender, RoutedEventArgs e)
        {
            ((GarsaRixViewModel)DataContext).UpdateCTScopePositionCommand.Execute(null);
        }
    }
}
