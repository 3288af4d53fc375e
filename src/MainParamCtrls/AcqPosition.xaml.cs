/*
 * Hosts two drawing controls for a scan: a front view of the detectors and a side view of the
 * table. The constructor builds both and places them in the DetImageSet and TableImageSet panels.
 * After that, callers push an AcqPositionModel through PushDetImageValue or PushTableImageValue to
 * redraw them. Leaving the start-position box, or pressing Enter in it, runs the view model's
 * CalcTablePositionCommand.
 */
using LanbeFen.MainParamCtrls.Models;
using LanbeFen.MainParamCtrls.ViewModels;
using NovelSPECTScanGeneralControl;
using NovelSPECTViewControl;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanbeFen.MainParamCtrls
{
    [DesignTimeVisible(false)]
    public partial class AcqPosition : UserControl, INovelSPECTScanParamControl
    {
        // 探头
        public NovelSPECTFrontViewControl novelSPECTFrontView = new NovelSPECTFrontViewControl();
        /// <summary>
        /// Both view fields are created with the instance, so the Init and Push methods always work
        /// on the same two objects that end up in the panels.
        /// </summary>
        public NovelSPECTSideViewControl SideViewControl = new NovelSPECTSideViewControl();

        public AcqPosition()
        {
            InitializeComponent();
            InitGantryImage();
            InitTableImage();

            // A null model makes PushTableImageValue skip every assignment, so this call leaves
            // the side view at its defaults.
            PushTableImageValue(null);
        }

        /// <summary>
        /// 初始化机架图
        /// </summary>
        private void InitGantryImage()
        {
            // The front view is sized to a fixed 170 by 170 with no margin before it is added as a
            // child of DetImageSet.
            novelSPECTFrontView.Width = 170.0;
            novelSPECTFrontView.Height = 170.0;
            novelSPECTFrontView.Margin = new Thickness(0, 0, 0, 0);

            DetImageSet.Children.Add(novelSPECTFrontView);
        }

        /// <summary>
        /// 初始化检查床图
        /// </summary>
        private void InitTableImage()
        {

            // The side view gets a fixed 300 by 150 and is added to TableImageSet as is.
            SideViewControl.Width = 300;
            SideViewControl.Height = 150;

            TableImageSet.Children.Add(SideViewControl);
        }

        /// <summary>
        /// DetectorPosition变化时调整探头图显示
        /// </summary>
        /// <param name="acqPosition"></param>
        public void PushDetImageValue(AcqPositionModel acqPosition)
        {
            // The seven values are passed in this exact order.
            novelSPECTFrontView.SetDetectorPosition(
                    acqPosition.R1,
                    acqPosition.X1,
                    acqPosition.Y1,
                    acqPosition.A1,
                    acqPosition.X2,
                    acqPosition.Y2,
                    acqPosition.A2);
        }

        /// <summary>
        /// TablePosition变化时调整检查床图显示
        /// </summary>
        /// <param name="acqPosition"></param>
        public void PushTableImageValue(AcqPositionModel acqPosition)
        {
            if (acqPosition != null)
            {
                // The model itself becomes the side view's event handler, so the view holds a
                // reference to whichever model was pushed last.
                SideViewControl.EventHandler = acqPosition;
                SideViewControl.ScanPositionOverlap = acqPosition.OverlappingRange;
                // The start position is multiplied by ten; for example, 12.5 becomes 125.
                SideViewControl.ScanStartPosition = Convert.ToDouble(acqPosition.StartTablePosition) * 10;
                SideViewControl.ScanPositionCount = acqPosition.BedNumber;
                // ScanByTableIn is true only when ScanDirection equals 0.
                SideViewControl.ScanByTableIn = acqPosition.ScanDirection.Equals(0);
            }
        }

        public string ParamControlName
        {
            get { return "位置信息"; }
        }

        // 控件内部ID: AcqPosition
        public string ParamControlID
        {
            get { return "AcqPosition"; }
        }

        #region INovelSPECTScanParamControl 接口

        /// <summary>
        /// 从 ACQ 主控制器传递过来的参数
        /// </summary>
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle
        {
            get;
            set;
        }

        /// <summary>
        /// 响应参数修改事件
        /// </summary>
        /// <param name="sourceParamControl"></param>
        /// <param name="paramName"></param>
        /// <param name="paramData"></param>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        public object GetParamValue(string paramName)
        {
            return null;
        }
        #endregion

        #region 窗体事件
        /// <summary>
        /// 失去焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TablePositionStart_LostFocus(object sender, RoutedEventArgs e)
        {
            (this.DataContext as AcqMainCtrlViewModel).CalcTablePositionCommand.Execute(null);
        }

        /// <summary>
        /// 回车失去焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TablePositionStart_KeyDown(object sender, KeyEventArgs e)
        {
            // Pressing Enter runs the same command as losing focus, so the table position is
            // recalculated either way.
            if (e.Key == Key.Return)
            {
                (this.DataContext as AcqMainCtrlViewModel).CalcTablePositionCommand.Execute(null);
            }
        }


        #endregion
    }
}
