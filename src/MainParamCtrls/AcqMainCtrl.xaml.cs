/*
 * Builds the main acquisition-parameter panel for one scan type: the constructor regroups the XAML
 * sections into titled NovelSetScanPanel wrappers, adding the CT section only for some types, then
 * configures AcqMainCtrlViewModel and makes it the DataContext. Values changed in other panels
 * arrive through RespondParamChanged, which writes them into the view model's position model and,
 * for table-layout values, asks it to recalculate. The scan type stored at construction is used
 * again to look up patient positions when the detector mode changes. Combo-box selections reach
 * view-model commands through Command_SelectionChanged.
 */
using NovelLogManagement;
using NovelSPECTAcqDefine;
using LanbeFen.MainParamCtrls.ViewModels;
using NovelSPECTScanGeneralControl;
using NovelUILib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanbeFen.MainParamCtrls
{
    /// <summary>
    /// 采集参数控制交互逻辑 包含imager和spect 圆轨道类型参数
    /// </summary>
    public partial class AcqMainCtrl : UserControl, INovelSPECTScanParamControl
    {
        public AcqMainCtrlViewModel AcqMain { get; set; }
        /// <summary>
        /// Stays None until the constructor stores the chosen type; RespondParamChanged reads it to
        /// fetch the patient positions for that type.
        /// </summary>
        private NovelScanType _ScanType = NovelScanType.None;
        /// <summary>
        /// 根据扫描类型构建参数面板
        /// </summary>
        /// <param name="scanType"></param>
        public AcqMainCtrl(NovelScanType scanType)
        {
            InitializeComponent();
    
            // Each section is detached from ScanSetting before it is wrapped, since a WPF element
            // can have only one logical parent; the wrappers are then appended in the order
            // position, detector, stop, with CT last.
            ScanSetting.Children.Remove(PostionInfo);
            ScanSetting.Children.Remove(AcqDetector);
            ScanSetting.Children.Remove(StopInfo);
            ScanSetting.Children.Remove(CTSet);

            ScanSetting.UnregisterName("PostionInfo");
            NovelSetScanPanel novelPostionInfo = new NovelSetScanPanel(@"位置信息", PostionInfo);
            ScanSetting.Children.Add(novelPostionInfo);

            ScanSetting.UnregisterName("AcqDetector");
            NovelSetScanPanel novelAcqDetector = new NovelSetScanPanel(@"探头设置", AcqDetector);
            ScanSetting.Children.Add(novelAcqDetector);

            ScanSetting.UnregisterName("StopInfo");
            NovelSetScanPanel novelStopInfo = new NovelSetScanPanel(@"停止条件", StopInfo);
            ScanSetting.Children.Add(novelStopInfo);

            // The listed scan types get the CT section here; of the other types, only those with
            // CT settings get it, below, and the rest leave CTSet detached and unshown.
            switch (scanType)
            {
                case NovelScanType.SPECT_AC:
                    ScanSetting.UnregisterName("CTSet");
                    NovelSetScanPanel novelCTSetSPECT_AC = new NovelSetScanPanel(@"CT设置", CTSet);
                    ScanSetting.Children.Add(novelCTSetSPECT_AC);
                    break;
                case NovelScanType.SPECT_TR:
                    ScanSetting.UnregisterName("CTSet");
                    NovelSetScanPanel novelCTSetSPECT_TR = new NovelSetScanPanel(@"CT设置", CTSet);
                    ScanSetting.Children.Add(novelCTSetSPECT_TR);
                    break;
                case NovelScanType.SPECT_CD:
                    ScanSetting.UnregisterName("CTSet");
                    NovelSetScanPanel novelCTSetSPECT_CD = new NovelSetScanPanel(@"CT设置", CTSet);
                    ScanSetting.Children.Add(novelCTSetSPECT_CD);
                    break;
                case NovelScanType.SPECT_CS:
                    ScanSetting.UnregisterName("CTSet");
                    NovelSetScanPanel novelCTSetSPECT_CS = new NovelSetScanPanel(@"CT设置", CTSet);
                    ScanSetting.Children.Add(novelCTSetSPECT_CS);
                    break;
                case NovelScanType.SPECT_Cone:
                    ScanSetting.UnregisterName("CTSet");
                    NovelSetScanPanel novelCTSetSPECT_Cone = new NovelSetScanPanel(@"CT设置", CTSet);
                    ScanSetting.Children.Add(novelCTSetSPECT_Cone);
                    break;
                case NovelScanType.Imager:
                    ScanSetting.UnregisterName("CTSet");
                    NovelSetScanPanel novelCTSetImager = new NovelSetScanPanel(@"CT设置", CTSet);
                    ScanSetting.Children.Add(novelCTSetImager);
                    break;
                case NovelScanType.SPECT_BrainAC:
                    ScanSetting.UnregisterName("CTSet");
                    NovelSetScanPanel novelCTSetSPECT_AC_Brian = new NovelSetScanPanel(@"CT设置", CTSet);
                    ScanSetting.Children.Add(novelCTSetSPECT_AC_Brian);
                    break;
                default: break;
            }
            // Stored after the panels are built, and passed unchanged to SetScanType below.
            _ScanType = scanType;

            if (AcqMain == null)
            {
                AcqMain = new AcqMainCtrlViewModel();
            }
            // The view model applies the scan type together with its current detector mode before
            // CTSetVisibility is read below.
            AcqMain.SetScanType(scanType, AcqMain.CurrentDetectorMode);
            // The types for which SetVisibility shows CT settings get the CT section as well.
            if (AcqMain.MainCtrlModel.CTSetVisibility == Visibility.Visible && CTSet.Parent == null)
            {
                // The Parent check skips this block when CTSet has already been placed, such as by
                // the switch above, so the section is never wrapped twice.
                ScanSetting.UnregisterName("CTSet");
                ScanSetting.Children.Add(new NovelSetScanPanel(@"CT设置", CTSet));
            }
            // Registers OnPostionAction as the view model's callback; DataContext is set last,
            // once the view model is configured.
            AcqMain.OnPositionAction(OnPostionAction);
            this.DataContext = AcqMain;
        }
        /// <summary>
        /// Called back by the view model once registered at the end of the constructor; it hands
        /// the current position model to PositionControl.
        /// </summary>
        void OnPostionAction()
        {
            this.PositionControl.PushTableImageValue(AcqMain.AcqPositionModel);
        }

        /// <summary>
        /// Wired to the SelectionChanged of every combo box in this panel and its stop-condition
        /// panels: when the user changes a combo box whose Tag is bound to a view-model command,
        /// the command runs. Changes made by loading values run nothing.
        /// </summary>
        private void Command_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBox comboBox = e.OriginalSource as ComboBox;
            // Casting OriginalSource means a change raised by any non-ComboBox control is ignored;
            // Execute gets null, so the commands receive no parameter.
            if (comboBox != null && comboBox.Tag is ICommand && (comboBox.IsDropDownOpen || comboBox.IsKeyboardFocusWithin))
            {
                ((ICommand)comboBox.Tag).Execute(null);
            }
        }
        //=======================NovelSPECT Control 
        public string ParamControlName
        {
            // Fixed name and ID this panel reports through INovelSPECTScanParamControl.
            get { return "主要参数"; }
        }

        public string ParamControlID
        {
            get { return "AcquireMainParam"; }
        }

        /// <summary>
        /// Dispatches on paramName, and unknown names do nothing. Any exception, including the one
        /// ToString throws on a null paramData or a failed conversion, is caught and logged, so
        /// values not yet written stay as they were.
        /// </summary>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, Object paramData)
        {
            try
            {
                switch (paramName)
                {
                    case "TableHeight":
                        if (!string.IsNullOrEmpty(paramData.ToString()))
                        {
                            AcqMain.AcqPositionModel.TableHeight = Convert.ToDouble(paramData);
                        }
                        break;
                    case "DetectorMode": // 探头模式
                        // The cast succeeds only when paramData holds a boxed GantryDetectorMode;
                        // any other type throws and is logged.
                        NovelScanLocationParam.GantryDetectorMode detectorType = (NovelScanLocationParam.GantryDetectorMode)paramData;

                        // The looked-up array, chosen by the construction-time scan type and the
                        // new mode, is copied into a fresh collection for the combo box source.
                        ObservableCollection<NovelSPECTAcqConfigItem> novelSPECTAcqConfigItems = new ObservableCollection<NovelSPECTAcqConfigItem>();
                        // 探头模式变化后 病人配置项需要动态变化
                        NovelSPECTAcqConfigItem[] novelSPECTAcqConfigItem = NovelSPECTAcqConfig.Instance.GetPatientPositions(_ScanType, detectorType);
                        foreach (var item in novelSPECTAcqConfigItem)
                        {
                            novelSPECTAcqConfigItems.Add(item);
                        }
                        // The new list clears the combo box's choice, which writes null into
                        // PatientPosition; the chosen position is written back after it.
                        string patientPosition = AcqMain.AcqPositionModel.PatientPosition;
                        AcqMain.AcqPositionModel.PatientPositionsDataSource = novelSPECTAcqConfigItems;
                        AcqMain.AcqPositionModel.PatientPosition = patientPosition;

                        if (paramData!=null)
                        {
                            // The view model applies the new mode itself only after the patient
                            // positions have been swapped.
                            AcqMain.DetectorModeChanged(paramData);
                        }
                        break;
                    case "ScanDirection": //机架进出方向
                        if (!String.IsNullOrEmpty(paramData.ToString()))
                        {
                            // Each table-layout value is written before OnCalcTablePositionCommand
                            // runs, so the recalculation sees it; Convert.ToInt32 turns "3" into
                            // 3, and a boxed double 2.5 rounds to even, giving 2.
                            AcqMain.AcqPositionModel.ScanDirection = Convert.ToInt32(paramData);
                            AcqMain.OnCalcTablePositionCommand();
                        }
                        break;
                    case "BedNumber": //床位数
                        if (!String.IsNullOrEmpty(paramData.ToString()))
                        {
                            AcqMain.AcqPositionModel.BedNumber = Convert.ToInt32(paramData);
                            AcqMain.OnCalcTablePositionCommand();
                        }
                        break;
                    case "OverlappingRange": //重叠范围
                        if (!String.IsNullOrEmpty(paramData.ToString()))
                        {
                            AcqMain.AcqPositionModel.OverlappingRange = Convert.ToInt32(paramData);
                            AcqMain.OnCalcTablePositionCommand();
                        }
                        break;
                    case "bScanOnExtender": // 是否在延长辅床扫描
                        if (!String.IsNullOrEmpty(paramData.ToString()))
                        {
                            // Convert.ToBoolean accepts "True" or "false" in any letter case, but
                            // a string such as "1" throws FormatException and is logged.
                            AcqMain.AcqPositionModel.IsScanOnExtenderEnable = Convert.ToBoolean(paramData);
                            AcqMain.OnCalcTablePositionCommand();
                        }
                        break;
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the exception is not rethrown, so the caller never
                // sees the failure.
                NovelLog.WriteLog(Log4NetLevel.Error, "LansaDexStation", "RespondParamChanged", "RespondParamChanged catch ex, error: {0}", ex.Message);
            }
        }

        /// <summary>
        /// The switch has only a default branch, so every paramName returns null.
        /// </summary>
        public object GetParamValue(string paramName)
        {
            switch (paramName)
            { 
                default:
                    break;
            }

            return null;
        }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }
    }
}
