using System.Windows;
using LanbeFen.NovelCTParamCtrls.Models;
using LanbeFen.NovelCTParamCtrls.ViewModels;

namespace LanbeFen.NovelCTParamCtrls.Views
{
    /// <summary>
    /// The insert dialog: the kind of protocol to insert after the given one. The scan type chosen
    /// (axial, helical or scout) is the type of the inserted protocol.
    /// </summary>
    public partial class NovelCTInsertProtocol : Window
    {
        public NovelCTInsertProtocolViewModel viewModel;

        public NovelCTInsertProtocol(GarsaRixs protocol)
        {
            InitializeComponent();
            viewModel = new NovelCTInsertProtocolViewModel(protocol);
            DataContext = viewModel;
        }
    }
}
