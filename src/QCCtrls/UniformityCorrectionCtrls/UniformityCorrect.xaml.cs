/*
 * Fills its collimator combo box from the acquisition configuration when constructed, and
 * identifies itself to the scan-parameter framework as "Detector2", returning null for every
 * parameter and ignoring change notifications.
 */
using System.Windows;
using System.Windows.Controls;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;

namespace LanbeFen.QCCtrls.UniformityCorrectionCtrls
{
	/// <summary>
	/// UniformityCorrect.xaml 的交互逻辑
	/// </summary>
	public partial class UniformityCorrect : UserControl, INovelSPECTScanParamControl
	{
		public string ParamControlName
		{
			get
			{
				return "Detector2";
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
		
		public UniformityCorrect()
		{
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
				// Keeping the whole NM_CollimatorParam in Tag lets code read the collimator's
				// settings back from the selected item.
				cbxItem.Tag = aryColls[i];
				cbx_Collimator.Items.Add(cbxItem);
				// With no collimators nothing is selected; otherwise item 0 is selected.
				cbx_Collimator.SelectedIndex = 0;
			}
		}
	}
}
