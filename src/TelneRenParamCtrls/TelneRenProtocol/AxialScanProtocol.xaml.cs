/*
 * Edits one scan cluster's settings. Four number fields push user input into ClusterDataSource
 * through ChangeValue delegates, and GetDataSource copies the stored values back into them.
 * Collimator, direction and speed changes are forwarded as commands to the GarsaRixViewModel held
 * in DataContext; a collimator change also recounts acquisitions and refreshes the fields.
 * ClusterDataSource must be assigned, and DataContext must be a GarsaRixViewModel, before any
 * field or selection handler fires. The buttons and the annotation box each open a modal window.
 */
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
        public NovelCTClusterDataBase ClusterDataSource { get; set; }
        #endregion

        public AxialScanProtocol()
        {
            InitializeComponent();
            // The number fields cannot be bound; what the user enters is written to the data source.
            cbmA.ChangeValue = value => ClusterDataSource.Ma = (uint)Math.Max(0, value);
            // These delegates read ClusterDataSource only when the user changes a value, so a null
            // source fails at that moment rather than here; delay and tilt are stored as float.
            cbdelay.ChangeValue = value => ClusterDataSource.ClusterDelay = (float)value;
            cbtiltAngle.ChangeValue = value => ClusterDataSource.TiltAngle = (float)value;
            // As for mA, negative entries are clamped to 0 before the uint cast, so an entry of -3
            // is stored as 0 acquisitions.
            cbAcquisitions.ChangeValue = value => ClusterDataSource.NumberOfAcquisitions = (uint)Math.Max(0, value);
        }

        #region 私有Funcs
        #endregion

        #region 事件触发
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Shows the data source's values in the number fields.
        /// </summary>
        public void GetDataSource()
        {
            // The fields are not bound, so this copy is the only way values changed in
            // ClusterDataSource become visible; ClusterDataSource must not be null.
            cbmA.NumTextValue = ClusterDataSource.Ma;
            cbdelay.NumTextValue = ClusterDataSource.ClusterDelay;
            cbtiltAngle.NumTextValue = ClusterDataSource.TiltAngle;
            cbAcquisitions.NumTextValue = ClusterDataSource.NumberOfAcquisitions;
        }

        /// <summary>
        /// A new collimator opening gives new feed and thickness choices, a new recon range and a
        /// new number of acquisitions.
        /// </summary>
        private void Collimator_Changed(object sender, EventArgs e)
        {
            // The hard cast throws if DataContext holds another type. The acquisition count runs
            // after the opening change, and GetDataSource runs last to show any values either
            // command altered.
            GarsaRixViewModel viewModel = (GarsaRixViewModel)DataContext;
            viewModel.ChangeCollimatorOpeningCommand.Execute(null);
            viewModel.CalcNumberOfAcqCommand.Execute(null);
            GetDataSource();
        }

        /// <summary>
        /// Like the speed handler below, this only forwards the change to the view model's command.
        /// </summary>
        private void ScanDirection_Changed(object sender, EventArgs e)
        {
            ((GarsaRixViewModel)DataContext).ChangeScanOrientationCommand.Execute(null);
        }

        private void ScanSpeed_Changed(object sender, EventArgs e)
        {
            ((GarsaRixViewModel)DataContext).ChangeScanSpeedCommand.Execute(null);
        }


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
        /// Each click creates a new AEC window; ShowDialog blocks until it closes, and its result
        /// is not read.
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
        /// Each left press on the annotation box opens a new annotation window modally.
        /// </summary>
        private void txtAnnotate_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CTAnnotate cTAnnotate = new CTAnnotate();
            cTAnnotate.ShowDialog();
        }
    }
}
