/*
 * Hosts the CT scan parameter panel as a SPECT scan parameter control, binding its XAML to a
 * GarsaRixViewModel created in the constructor. Incoming parameter changes are ignored and every
 * parameter query returns null.
 */
using System.Windows;
using System.Windows.Controls;

using NovelSPECTScanGeneralControl;
using NovelSPECTAcqDefine;
using LanbeFen.NovelCTParamCtrls.Utils;
using LanbeFen.NovelCTParamCtrls.Models;
using LanbeFen.NovelCTParamCtrls.ViewModels;

namespace LanbeFen.NovelCTParamCtrls.Controls
{
    /// <summary>
    /// GarsaRixCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class GarsaRixCtrl : UserControl, INovelSPECTScanParamControl
    {
        public GarsaRixViewModel NovelCTProtocol { get; set; }

        public GarsaRixCtrl()
        {
            InitializeComponent();
            NovelCTProtocol = new GarsaRixViewModel();
            // This is set once, after InitializeComponent; assigning NovelCTProtocol later does
            // not update DataContext, so the bindings keep the first view model.
            this.DataContext = NovelCTProtocol;
        }

        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        public object GetParamValue(string paramName)
        {
            return null;
        }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }

        /// <summary>
        /// This value is only stored here; nothing in this class connects it to NovelCTProtocol.
        /// </summary>
        public GarsaRixs ScanProtocols
        {
            get;
            set;
        }

        public string ParamControlName
        {
            get { return "CT扫描参数"; }
        }

        public string ParamControlID
        {
            get { return "CTScanParam"; }
        }
    }
}
