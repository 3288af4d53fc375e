using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanbeFen.TelneRenParamCtrls.DataBase;
using LanbeFen.TelneRenParamCtrls.Interface;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// AxialScanProtocol.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class AxialScanProtocol : UserControl , ITelneRenClusterProtocol
    {
        #region 常量成员
        #endregion

        #region 变量成员

        #endregion

        #region 属性成员

        /// <summary>
        /// 获取或设置覆盖数据源
        /// </summary>
        public TelneRenClusterDataBase ClusterDataSource { get; set; }
        #endregion

        public AxialScanProtocol()
        {
            InitializeComponent();
            
        }

        #region 私有Funcs
        #endregion

        #region 事件触发
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        public void GetDataSource()
        {
            
        }


        /// <summary>
        /// The kV, collimator and full-acquisition combos share this handler. Changes raised before
        /// the control is loaded are dropped.
        /// </summary>
        private void Cluster_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsLoaded)
            {
                return;
            }
            
        }
        #endregion

        #region 实现接口
        #endregion

        #region 重载函数
        #endregion

        /// <summary>
        /// Each click builds a new dialog whose fields start from their XAML defaults. This panel
        /// is blocked until the dialog closes.
        /// </summary>
        private void btnAEC_Click(object sender, RoutedEventArgs e)
        {
            AECData aECData = new AECData();
            aECData.ShowDialog();
        }

        private void btnAutoVoice_Click(object sender, RoutedEventArgs e)
        {
            AutoVoice autoVoice = new AutoVoice();
            autoVoice.ShowDialog();
        }

        /// <summary>
        /// The annotation box is read-only, so notes are entered only through this modal dialog.
        /// </summary>
        private void txtAnnotate_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CTAnnotate cTAnnotate = new CTAnnotate();
            cTAnnotate.ShowDialog();
        }
    }
}
