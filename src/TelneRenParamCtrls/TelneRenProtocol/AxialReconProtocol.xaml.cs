using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.TelneRenParamCtrls.Interface;
using LanbeFen.NovelCTParamCtrls.ViewModels;

namespace LanbeFen.TelneRenParamCtrls.TelneRenProtocol
{
    /// <summary>
    /// AxialReconProtocol.xaml 的交互逻辑
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class AxialReconProtocol : UserControl, ITelneRenReconProtocol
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

        public AxialReconProtocol()
        {
            InitializeComponent();
            // The number fields cannot be bound; what the user enters is written to the data source.
            winWidth.ChangeValue = value => ReconDataSource.WinWidth = (int)value;
            winLevel.ChangeValue = value => ReconDataSource.WinLevel = (int)value;
        }

        #region 私有Funcs
        #endregion

        #region 事件触发
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }


        private void AxialRecon_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged can fire while the XAML applies initial selections before Loaded,
            // and those early changes are ignored.
            if (!this.IsLoaded)
            {
                return;
            }
            
        }
        #endregion

        #region 实现接口

        /// <summary>
        /// Shows the data source's values in the number fields.
        /// </summary>
        public void GetDataSource()
        {
            winWidth.NumTextValue = ReconDataSource.WinWidth;
            winLevel.NumTextValue = ReconDataSource.WinLevel;
        }

        #endregion

        #region 重载函数
        #endregion

        /// <summary>
        /// The field is read-only. Clicking opens a modal destination picker instead of editing the
        /// text in place.
        /// </summary>
        private void txtDestination_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            TransportDestination transportDestination = new TransportDestination();
            transportDestination.ShowDialog();
        }

        /// <summary>
        /// Leaving a number field recalculates the scan position. DataContext must be a
        /// GarsaRixViewModel.
        /// </summary>
        private void NumberUPDown_LostFocus(object sender, RoutedEventArgs e)
        {
            (DataContext as GarsaRixViewModel).CalcScanPositionCommand.Execute(null);
        }

        private void NumberUPDown_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter applies the value at once, the same as losing focus, without tabbing away.
            if (e.Key == Key.Return)
            {
                (DataContext as GarsaRixViewModel).CalcScanPositionCommand.Execute(null);
            }
        }

        /// <summary>
        /// A new slice thickness moves the recon range by its half-slice margins.
        /// </summary>
        private void ImageThickness_Changed(object sender, EventArgs e)
        {
            ((GarsaRixViewModel)DataContext).UpdateReconPositionCommand.Execute(null);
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
