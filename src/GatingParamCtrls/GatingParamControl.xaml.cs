/*
 * Presents the gated-acquisition settings as a WPF user control and copies them to and from a
 * NovelGatedParam. The constructor builds the markup first, then Init wraps the four setting
 * sections in titled NovelSetScanPanel containers, and the two Banding methods fill the
 * frame-count and time-frame combo boxes. SetParams pushes a parameter object onto the controls,
 * and GetParams writes the controls back into a caller's object passed by reference. GetParams
 * overwrites only what the controls yield, and it skips text it cannot parse, so the object passed
 * to it should already hold the values that are to be kept.
 */
using NovelSPECTAcqDefine;
using LanbeFen.GatingParamCtrls.ViewModel;
using NovelSPECTScanGeneralControl;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LanbeFen.GatingParamCtrls
{
    /// <summary>
    /// GatingParamControl.xaml 的交互逻辑
    /// </summary>
    public partial class GatingParamControl : UserControl, INovelSPECTScanParamControl
    {
        /// <summary>
        /// Backing list for the frame-count combo box, filled once in BandingScan with the 8, 16,
        /// 24 and 32 entries.
        /// </summary>
        private List<ScanNumber> _scanNumbers;
        private ScanNumber _scanNumber;
        /// <summary>
        /// Backing list for the time-frame combo box; its order is what SetParams and GetParams
        /// treat as the enum's index.
        /// </summary>
        private List<ScanNumber> _scanTypeNumbers;
        private ScanNumber _scanTypeNumber;
        /// <summary>
        /// InitializeComponent has to run first because Init and both Banding methods reach the
        /// named controls it creates.
        /// </summary>
        public GatingParamControl(NovelScanType scanType)
        {
            this.InitializeComponent();
            Init();
            BandingScan();
            BandingScanType();
        }
        public List<ScanNumber> ScanNumbers
        {
            get { return _scanNumbers; }
            set
            {
                // The list is replaced only when a different instance is passed, since List<T>
                // compares by reference; ScanCombobox keeps the ItemsSource set in BandingScan
                // either way.
                if (!_scanNumbers.Equals(value))
                {
                    _scanNumbers = value;
                }
            }
        }

        public ScanNumber GetScanNumber
        {
            get { return _scanNumber; }
            set { _scanNumber = value; }
        }

        public List<ScanNumber> ScanTypeNumbers
        {
            get { return _scanTypeNumbers; }
            set
            {
                if (!_scanTypeNumbers.Equals(value))
                {
                    _scanTypeNumbers = value;
                }
            }
        }

        public ScanNumber ScanTypeNumber
        {
            get { return _scanTypeNumber; }
            set { _scanTypeNumber = value; }
        }
        private void BandingScan()
        {
            // Code holds the frame count as text, the form in which SetParams selects an item,
            // e.g. nImagesPerCycle 24 becomes "24"; GetParams converts the selected value back
            // into an int.
            _scanNumbers = new List<ScanNumber>()
            {
                new ScanNumber{Id=8,Code="8",Desc="8帧"},
                new ScanNumber{Id=16,Code="16",Desc="16帧"},
                new ScanNumber{Id=24,Code="24",Desc="24帧"},
                new ScanNumber{Id=32,Code="32",Desc="32帧"}
            };
            _scanNumber = new ScanNumber();

            ScanCombobox.ItemsSource = ScanNumbers;
        }
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        public object GetParamValue(string paramName)
        {
            return null;
        }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle
        {
            get; set;
        }

        private void BandingScanType()
        {
            // Each entry's position must equal the integer value of its GatedTimeFrameType member,
            // because SetParams uses the enum value as SelectedIndex and GetParams maps indices 0
            // to 4 back through a switch; reordering the entries breaks both directions.
            _scanTypeNumbers = new List<ScanNumber>()
            {
                new ScanNumber{Id=0,Code="GTFT_1_3_2_3",Desc="前1/3后2/3"},
                new ScanNumber{Id=1,Code="GTFT_1_0",Desc="前1后0"},
                new ScanNumber{Id=2,Code="GTFT_0_1",Desc="前0后1"},
                new ScanNumber{Id=3,Code="GTFT_1_2_1_2",Desc="前1/2后1/2"},
                new ScanNumber{Id=4,Code="GTFT_2_3_1_3",Desc="前2/3后1/3"}
               
            };
            _scanTypeNumber = new ScanNumber();

            ScanTypeCombobox.ItemsSource = ScanTypeNumbers;
        }

        public void Init()
        {

           #region 扫描信息
            // All four sections are detached first, so the wrappers below are appended in this
            // order: gating, heartbeat settings, PVC, heartbeat info.
            this.ScanSetting.Children.Remove(GatingSet);
            this.ScanSetting.Children.Remove(HeartSet);
            this.ScanSetting.Children.Remove(PvcSetting);
            this.ScanSetting.Children.Remove(HeartInfo);
            #endregion

            #region 门控信息
            // This removes the markup name from the name scope, but the generated GatingSet field
            // still points at the same element, so later code that uses the field is unaffected;
            // the three sections below follow the same pattern.
            this.ScanSetting.UnregisterName("GatingSet");
            NovelUILib.NovelSetScanPanel t1 = new NovelUILib.NovelSetScanPanel("门控信息", GatingSet);
            this.ScanSetting.Children.Add(t1);
            #endregion


            #region 心跳设置
            this.ScanSetting.UnregisterName("HeartSet");
            NovelUILib.NovelSetScanPanel t2 = new NovelUILib.NovelSetScanPanel("心跳设置", HeartSet);
            this.ScanSetting.Children.Add(t2);
            #endregion

            #region PVC设置
            this.ScanSetting.UnregisterName("PvcSetting");
            NovelUILib.NovelSetScanPanel t3 = new NovelUILib.NovelSetScanPanel("PVC设置", PvcSetting);
            this.ScanSetting.Children.Add(t3);
            #endregion

            #region 心跳信息
            this.ScanSetting.UnregisterName("HeartInfo");
            NovelUILib.NovelSetScanPanel t4 = new NovelUILib.NovelSetScanPanel("心跳信息", HeartInfo);
            this.ScanSetting.Children.Add(t4);
            #endregion



        }

        #region 接口的实现

        /// <summary>
        /// 参数界面的名称
        /// </summary>
        public string ParamControlName
        {
            get { return "门控参数"; }
        }

        /// <summary>
        /// 参数界面的ID
        /// </summary>
        public string ParamControlID
        { 
            get { return "AcquireGatingParam"; }
        }
        #endregion
        
        private void AutoTrack_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void PeakTrack_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void HeartRate_Checked(object sender, RoutedEventArgs e)
        {
        }

        #region PVC的选中事件
        private void PVCDelete_Checked(object sender, RoutedEventArgs e)
        {
            // The handler reads IsChecked instead of assuming the new state, so one handler covers
            // both checking and unchecking, and the two threshold boxes stay editable only while
            // PVC rejection is on.
            if (this.PVCDelete.IsChecked == true)
            {
                txtPvcDelete.IsEnabled = true;
                txtPvcValue.IsEnabled = true;
            }
            else
            {
                txtPvcDelete.IsEnabled = false;
                txtPvcValue.IsEnabled = false;
            }
        }
        #endregion

        /// <summary>
        /// 设置控件值
        /// </summary>
        /// <param name="novelGatedParam"></param>
        /// <returns></returns>
        public bool SetParams(NovelGatedParam novelGatedParam)
        {
            ScanCombobox.SelectedValue = novelGatedParam.nImagesPerCycle.ToString();
            // The enum's integer value becomes the list index, e.g. a member with value 1 selects
            // the second entry, "GTFT_1_0"; this relies on the order kept in BandingScanType.
            ScanTypeCombobox.SelectedIndex = (int)novelGatedParam.eTimeFramtType;
            this.txtScanTime.Text = novelGatedParam.nMsPerImage.ToString();
            // Backward checks ScanTime, Forward checks ScanNum.
            if (novelGatedParam.eGatedFrameType == NovelGatedParam.GatedFrameType.GatedFrm_Backward)
            {
                ScanTime.IsChecked = true;
            }
            else
            {
                ScanNum.IsChecked = true;
            }
            // When vecBpmWin holds several windows, each one overwrites the previous one, so the
            // last window is shown; an empty list leaves both fields unchanged.
            foreach (NovelGatedParam.AvgBeatWindow novelavgBeatWindow in novelGatedParam.vecBpmWin)
            {
                AvgHR.NumTextValue = novelavgBeatWindow.nAvgBpm;
                nAccepted.NumTextValue = novelavgBeatWindow.nAcceptedWindow;
            }

            // GetParams writes the track options only while AutoTrack is checked.
            this.AutoTrack.IsChecked = novelGatedParam.bBmpAutoUpdateByPeak || novelGatedParam.bBpmAutoUpdate;
            this.PeakTrack.IsChecked = novelGatedParam.bBmpAutoUpdateByPeak;

            this.HeartRate.IsChecked = novelGatedParam.bBpmAutoUpdate;

            // The interval boxes are filled whatever the flags are, so they show the stored values
            // even while tracking is off.
            this.txtHeartRate.Text = novelGatedParam.nBpmUpdateInterval.ToString();
            this.txtPeakTrack.Text = novelGatedParam.nBpmUpdateIntervalByPeak.ToString();
            this.PVCDelete.IsChecked = novelGatedParam.bPVC_Rejection;
            // With rejection off, the threshold boxes keep whatever text they had, and GetParams
            // ignores them in that state.
            if (novelGatedParam.bPVC_Rejection == true)
            {
                txtPvcDelete.Text = novelGatedParam.nPVC_ThresholdWithBeatPerMs.ToString();
                txtPvcValue.Text = novelGatedParam.nPVC_ThresholdWithMsPerBeat.ToString();
            }
            return true;
        }

        /// <summary>
        /// Writes the screen back into the passed object. With neither frame radio checked the
        /// frame type is kept as it was.
        /// </summary>
        public bool GetParams(ref NovelGatedParam novelGatedParam)
        {
            if (ScanNum.IsChecked == true)
            {
                novelGatedParam.eGatedFrameType = NovelGatedParam.GatedFrameType.GatedFrm_Forward;
            }

            if (ScanTime.IsChecked == true)
            {
                novelGatedParam.eGatedFrameType = NovelGatedParam.GatedFrameType.GatedFrm_Backward;
            }

            // The window is built fresh rather than edited, so any fields of the incoming windows
            // other than the two read here are not carried over.
            NovelGatedParam.AvgBeatWindow avgBeatWindow = new NovelGatedParam.AvgBeatWindow();
            avgBeatWindow.bUsed = true;
            avgBeatWindow.nIndex = 1;
            // These two are numbers already. Text fields below are skipped when they hold no whole
            // number, so the incoming value is kept.
            avgBeatWindow.nAvgBpm = Convert.ToInt32(AvgHR.NumTextValue);
            avgBeatWindow.nAcceptedWindow = Convert.ToInt32(nAccepted.NumTextValue);
            // Clearing first means the object leaves with exactly one window, the one built above.
            novelGatedParam.vecBpmWin.Clear();
            novelGatedParam.vecBpmWin.Add(avgBeatWindow);
            // Convert.ToInt32 of a null selection gives 0, so with no frame count selected 0
            // images per cycle are written; otherwise a selected value such as "32" becomes 32.
            novelGatedParam.nImagesPerCycle = Convert.ToInt32(ScanCombobox.SelectedValue);
            // Index -1 (nothing selected), or any index above 4, matches no case, so
            // eTimeFramtType keeps its incoming value.
            switch (ScanTypeCombobox.SelectedIndex)
            {
                case 0:
                    {
                        novelGatedParam.eTimeFramtType = NovelGatedParam.GatedTimeFrameType.GTFT_1_3_2_3; break;
                    }

                case 1:
                    {
                        novelGatedParam.eTimeFramtType = NovelGatedParam.GatedTimeFrameType.GTFT_1_0; break;
                    }
                case 2:
                    {
                        novelGatedParam.eTimeFramtType = NovelGatedParam.GatedTimeFrameType.GTFT_0_1; break;
                    }
                case 3:
                    {
                        novelGatedParam.eTimeFramtType = NovelGatedParam.GatedTimeFrameType.GTFT_1_2_1_2; break;
                    }
                case 4:
                    {
                        novelGatedParam.eTimeFramtType = NovelGatedParam.GatedTimeFrameType.GTFT_2_3_1_3; break;
                    }

            }
            int value;
            // Empty or non-numeric text fails TryParse and leaves nMsPerImage as it was passed in;
            // value is reused as the parse target for every TryParse below.
            if (int.TryParse(txtScanTime.Text, out value))
            {
                novelGatedParam.nMsPerImage = value;
            }
            
            // When auto tracking is off, both flags are cleared; the intervals keep their incoming
            // values.
            novelGatedParam.bBmpAutoUpdateByPeak = false;
            novelGatedParam.bBpmAutoUpdate = false;
            if (this.AutoTrack.IsChecked == true)
            {
                // PeakTrack and HeartRate are copied independently, so both, either or neither may
                // be set while AutoTrack is checked.
                novelGatedParam.bBmpAutoUpdateByPeak = this.PeakTrack.IsChecked.Value;
                novelGatedParam.bBpmAutoUpdate = this.HeartRate.IsChecked.Value;
                if (int.TryParse(txtHeartRate.Text, out value))
                {
                    novelGatedParam.nBpmUpdateInterval = value;
                }
                if (int.TryParse(txtPeakTrack.Text, out value))
                {
                    novelGatedParam.nBpmUpdateIntervalByPeak = value;
                }
            }

            // The thresholds are parsed only while rejection is on; when it is off only the flag
            // is cleared, and both thresholds keep their incoming values.
            if (this.PVCDelete.IsChecked == true)
            {
                novelGatedParam.bPVC_Rejection = true;
                if (int.TryParse(txtPvcDelete.Text, out value))
                {
                    novelGatedParam.nPVC_ThresholdWithBeatPerMs = value;
                }
                if (int.TryParse(txtPvcValue.Text, out value))
                {
                    novelGatedParam.nPVC_ThresholdWithMsPerBeat = value;
                }
            }
            else
            {
                novelGatedParam.bPVC_Rejection = false;
            }
            return true;
        }
    }
}
