/*
 * Lists every configured collimator in a combo box at construction and registers with the
 * scan-parameter framework under the name "Detector1"; its ParamControlID is empty, GetParamValue
 * answers null, and RespondParamChanged does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;

namespace LanbeFen.QCCtrls.UniformityCorrectionCtrls
{
	/// <summary>
	/// UniformityCtrl.xaml 的交互逻辑
	/// </summary>
	public partial class UniformityCtrl : UserControl, INovelSPECTScanParamControl
	{
		public string ParamControlName
		{
			get
			{
				return "Detector1";
			}
		}

		public string ParamControlID
		{
			get
			{
				return "";
			}
		}

		public INovelSPECTScanParamControlEventHandle ParamControlEventHandle
		{
			get;
			set;
		}

		public object GetParamValue(string paramName)
		{
			return null;
		}

		public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
		{
		}
		
		public UniformityCtrl()
		{
			// InitializeComponent creates cbx_Collimator, so it has to come before BandingInit.
			InitializeComponent();
			
			BandingInit();
		}

		private void BandingInit()
		{
			NM_CollimatorParam[] aryColls = NovelSPECTAcqConfig.Instance.GetAllCollimators();
			for (int i = 0; i < aryColls.Length; i++)
			{
				ComboBoxItem cbxItem = new ComboBoxItem();
				cbxItem.Content = aryColls[i].strCollName;
				cbxItem.Tag = aryColls[i];
				cbx_Collimator.Items.Add(cbxItem);
				// Set on each pass, so the first collimator stays selected; an empty list leaves
				// nothing selected.
				cbx_Collimator.SelectedIndex = 0;
			}
		}
	}
}
