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
    /// HelicalReconProtocol.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class HelicalReconProtocol : UserControl, ITelneRenReconProtocol
    {
        #region 常量成员
        #endregion

        #region 变量成员

        #endregion

        #region 属性成员

        /// <summary>
        /// 获取或设置覆盖数据源
        /// </summary>
        public NovelCTReconDataBase ReconDataSource { get; set; }
        #endregion

        public HelicalReconProtocol()
        {
            InitializeComponent();
        }

        #region 私有Funcs
        #endregion

        #region 事件触发
        #endregion

        #region 实现接口

        /// <summary>
        /// Nothing to read: every field is bound to the data source.
        /// </summary>
        public void GetDataSource()
        {
        }

        #endregion

        #region 重载函数
        #endregion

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
        /// A recon range typed in moves the protocol's scan-range markers. The box's field is
        /// updated first, so the value typed is used whichever LostFocus handler runs first.
        /// </summary>
        private void ReconRange_Changed(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
            ((GarsaRixViewModel)DataContext).UpdateCTScopePositionCommand.Execute(null);
        }
    }
}
