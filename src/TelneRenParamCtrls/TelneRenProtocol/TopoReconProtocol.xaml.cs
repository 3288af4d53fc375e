using System.Windows.Controls;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.TelneRenParamCtrls.Interface;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// The scout (TOPO) recon panel; its fields are bound to the view model's TopoReconProtoData.
    /// </summary>
    public partial class TopoReconProtocol : UserControl, ITelneRenReconProtocol
    {
        public NovelCTReconDataBase ReconDataSource { get; set; }

        public TopoReconProtocol()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing to read: every field is bound to the data source.
        /// </summary>
        public void GetDataSource()
        {
        }
    }
}
