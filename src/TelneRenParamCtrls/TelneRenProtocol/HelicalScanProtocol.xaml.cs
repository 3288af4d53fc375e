/*
 * Code-behind of the helical scan sub-panel. It fills the cluster-panel interface with an empty
 * GetDataSource, because its fields are bound to the data source. Collimator and scan-direction
 * changes are passed on to GarsaRixViewModel commands, taken from DataContext at the moment of
 * each event. The auto-voice button opens its own modal dialog and hands it no data.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.ViewModels;
using LanbeFen.TelneRenParamCtrls.Interface;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// HelicalScanProtocol.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class HelicalScanProtocol : UserControl, ITelneRenClusterProtocol
    {
        #region 常量成员
        #endregion

        #region 变量成员

        #endregion

        #region 属性成员

        /// <summary>
        /// 获取或设置覆盖数据源
        /// </summary>
        public NovelCTClusterDataBase ClusterDataSource { get; set; }
        #endregion

        /// <summary>
        /// DataContext is not set here. Each change handler casts the DataContext the control has,
        /// whether set or inherited, to GarsaRixViewModel, so any other type throws
        /// InvalidCastException and null throws NullReferenceException.
        /// </summary>
        public HelicalScanProtocol()
        {
            InitializeComponent();
        }

        #region 私有Funcs
        #endregion

        #region 事件触发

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

        /// <summary>
        /// Runs the scan orientation command with a null parameter, so the view model reads the new
        /// direction from its own state.
        /// </summary>
        private void ScanDirection_Changed(object sender, EventArgs e)
        {
            ((GarsaRixViewModel)DataContext).ChangeScanOrientationCommand.Execute(null);
        }
        #endregion

        #region 实现接口
        #endregion

        #region 重载函数
        #endregion

        private void btnAutoVoice_Click(object sender, RoutedEventArgs e)
        {
            // A new dialog is made on each click, so nothing from an earlier opening carries over
            // in this object.
            AutoVoice autoVoice = new AutoVoice();
            // ShowDialog blocks this handler until the dialog closes.
            autoVoice.ShowDialog();
        }
    }
}
