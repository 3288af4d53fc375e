/*
 * Edits a list of stop-condition rows in the StopCondition list, one row per position. Each row
 * holds frame length, frame count, start delay, frame delay, total time and a suspend flag. Text
 * boxes feed the rows: every change to them runs ChangeUnint, which recomputes the total time box.
 * The frame-length handler also keeps LengthPerFrame in seconds, whichever unit the combo box
 * shows. The add, insert, delete, update and move buttons change the collection behind the list,
 * and afterwards PositionNum runs 1 to n in list order. Selecting a row copies its values back
 * into the boxes, showing the frame length in the current unit.
 */
using LanbeFen.MainParamCtrls.Models;
using NovelSPECTScanGeneralControl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LanbeFen.MainParamCtrls
{
    /// <summary>
    /// TD采集参数停止条件控件
    /// </summary>
    /// 

    [DesignTimeVisible(false)]
    public partial class AcqStopConditionTD : UserControl, INovelSPECTScanParamControl
    {
        /// <summary>
        /// LoadStatus starts false on each new instance, so the constructor's check passes and
        /// InitializeComponent and Init run once per control.
        /// </summary>
        private bool LoadStatus = false;
        AcqStopConditionTDModel conditionTDInfoModel = new AcqStopConditionTDModel();
        private List<ScanNumber> _scanNumbers;
        private ScanNumber _scanNumber;
        /// <summary>
        /// Holds the frame length typed into txtLengthPerFrame, always in seconds. Add, Insert and
        /// Update store this value in the row instead of parsing the box again.
        /// </summary>
        private decimal LengthPerFrame = 0;
        public AcqStopConditionTD()
        {
            if (!LoadStatus)
            {
                InitializeComponent();
                LoadStatus = true;
                Init();
            }
        }
        public string ParamControlName
        {
            get { return "停止条件"; }
        }

        // 控件内部ID: AcqStopConditionTD
        public string ParamControlID
        {
            get { return "AcqStopConditionTD"; }
        }
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        public object GetParamValue(string paramName)
        {
            return null;
        }

        //TD时相停止条件事件
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle
        {
            get;
            set;
        }
        #region 下拉框绑定使用

        /// <summary>
        /// Backing list for the unit combo box. Init fills _scanNumbers directly, so this setter is
        /// not used during start-up.
        /// </summary>
        public List<ScanNumber> ScanNumbers
        {
            get { return _scanNumbers; }
            set
            {
                if (!_scanNumbers.Equals(value))
                {
                    _scanNumbers = value;
                }
            }
        }
        public ScanNumber GetScanNumber
        {
            get { return _scanNumber; }
            set
            {
                _scanNumber = value;
            }
        }

        #endregion

        public void Init()
        {
            // The order of the units matters: index 0 is seconds and index 1 is milliseconds.
            // Every unit test in this class checks only SelectedIndex == 0 for seconds.
            _scanNumbers = new List<ScanNumber>();
            _scanNumbers.Add(new ScanNumber { Id = 0, Code = "s", Desc = "秒" });
            _scanNumbers.Add(new ScanNumber { Id = 1, Code = "ms", Desc = "毫秒" });
            _scanNumber = new ScanNumber();
            this.cbxDateUnit.ItemsSource = ScanNumbers;
            this.cbxDateUnit.SelectedIndex = 0;
            if (0 < this.StopCondition.Items.Count)
            {
                // Choosing the first row fires StopCondition_SelectionChanged, which fills the
                // boxes with that row's values.
                this.StopCondition.SelectedIndex = 0;
            }
        }
        private void StopCondition_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            AcqStopConditionTDModel data = (AcqStopConditionTDModel)StopCondition.SelectedItem;

            if (data != null)
            {
                if (data.LengthPerFrame.ToString() != null)
                {
                    // Rows keep the frame length in seconds, so it is multiplied by 1000 when
                    // milliseconds are selected; for example, 0.5 s shows as 500.
                    txtLengthPerFrame.Text = (cbxDateUnit.SelectedIndex == 0 ? data.LengthPerFrame : data.LengthPerFrame * 1000).ToString();
                }

                if (data.TotalFrame.ToString() != null)
                {
                    // Each assignment fires that box's TextChanged handler, which runs ChangeUnint
                    // and may overwrite the total box with a recomputed value.
                    txtTotalFrame.Text = data.TotalFrame.ToString();
                }

                if (data.DelayOfStart.ToString() != null)
                {
                    txtDelayOfStart.Text = data.DelayOfStart.ToString();
                }
                if (data.DelayOfFrame.ToString() != null)
                {
                    txtDelayOfFrame.Text = data.DelayOfFrame.ToString();
                }

                if (data.TotalTimesOfPosition.ToString() != null)
                {
                    // The total box is written after the other boxes, so the row's stored total is
                    // what stays on screen.
                    txtTotalTimesOfPosition.Text = data.TotalTimesOfPosition.ToString();
                }

                cbxSuspendFromStart.IsChecked = data.SuspendFromStart;
            }
        }
        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_add_Click(object sender, RoutedEventArgs e)
        {
            AcqStopConditionTDModel dataModel = new AcqStopConditionTDModel();
            // Only the first empty box is reported. Emptiness is tested on the text, while the
            // frame length that is stored comes from LengthPerFrame.
            if (txtLengthPerFrame.Text == "")
            {
                MessageBox.Show("请设置每帧时长！", "提示");
                return;
            }
            else if (txtTotalFrame.Text == "")
            {
                MessageBox.Show("请设置总帧数！", "提示");
                return;
            }
            else if (txtDelayOfStart.Text == "")
            {
                MessageBox.Show("开始时延迟！", "提示");
                return;
            }
            else if (txtDelayOfFrame.Text == "")
            {
                MessageBox.Show("帧之间延时！", "提示");
                return;
            }
            else
            {
                if (StopCondition.Items.Count < 0)
                {
                    dataModel.PositionNum = 1;
                }
                else
                {
                    // The new row goes to the end, so its number is the row count plus one; with 3
                    // rows it gets 4.
                    dataModel.PositionNum = StopCondition.Items.Count + 1;
                }
                dataModel.LengthPerFrame = LengthPerFrame;
                try
                {
                    dataModel.TotalFrame = Convert.ToInt32(txtTotalFrame.Text);
                    dataModel.DelayOfStart = Convert.ToDecimal(txtDelayOfStart.Text);
                    dataModel.DelayOfFrame = Convert.ToDecimal(txtDelayOfFrame.Text);
                    dataModel.SuspendFromStart = Convert.ToBoolean(cbxSuspendFromStart.IsChecked);
                    // The total time comes from the read-only text block that ChangeUnint fills; a
                    // box that is empty or not a number is reported and no row is added.
                    dataModel.TotalTimesOfPosition = Convert.ToDecimal(txtTotalTimesOfPosition.Text);
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    MessageBox.Show("请输入有效的数字！", "提示");
                    return;
                }
                // The list's ItemsSource is taken as the editable collection. If it is null,
                // nothing is added but the boxes are still cleared.
                ObservableCollection<AcqStopConditionTDModel> data = (ObservableCollection<AcqStopConditionTDModel>)StopCondition.ItemsSource;
                if (data != null)
                {
                    data.Add(dataModel);

                }
                // Clearing the boxes after a successful add fires their TextChanged handlers,
                // which also empties the total box.
                ClearText();
            }
        }
        /// <summary>
        /// 插入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_InSet_Click(object sender, RoutedEventArgs e)
        {
            AcqStopConditionTDModel dataModel = new AcqStopConditionTDModel();
            if (txtLengthPerFrame.Text == "")
            {
                MessageBox.Show("请设置每帧时长！", "提示");
                return;
            }
            else if (txtTotalFrame.Text == "")
            {
                MessageBox.Show("请设置总帧数！", "提示");
                return;
            }
            else if (txtDelayOfStart.Text == "")
            {
                MessageBox.Show("开始时延迟！", "提示");
                return;
            }
            else if (txtDelayOfFrame.Text == "")
            {
                MessageBox.Show("帧之间延时！", "提示");
                return;
            }
            else
            {
                ObservableCollection<AcqStopConditionTDModel> data = (ObservableCollection<AcqStopConditionTDModel>)StopCondition.ItemsSource;
                AcqStopConditionTDModel selectData = (AcqStopConditionTDModel)StopCondition.SelectedItem;
                if (selectData == null)
                {
                    MessageBox.Show("请选择要前插的行！");
                    return;
                }
                // Because PositionNum is kept 1-based and in list order, subtracting one gives the
                // selected row's index. The new row lands there and pushes the selected row down
                // by one.
                dataModel.PositionNum = selectData.PositionNum - 1;
                dataModel.LengthPerFrame = LengthPerFrame;
                try
                {
                    dataModel.TotalFrame = Convert.ToInt32(txtTotalFrame.Text);
                    dataModel.DelayOfStart = Convert.ToDecimal(txtDelayOfStart.Text);
                    dataModel.DelayOfFrame = Convert.ToDecimal(txtDelayOfFrame.Text);
                    dataModel.SuspendFromStart = Convert.ToBoolean(cbxSuspendFromStart.IsChecked);
                    dataModel.TotalTimesOfPosition = Convert.ToDecimal(txtTotalTimesOfPosition.Text);
                }
                catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                {
                    MessageBox.Show("请输入有效的数字！", "提示");
                    return;
                }
                // Example: with rows 1 to 4 and row 3 selected, the new row is inserted at index
                // 2. The loop then renumbers the rows so the new one is 3 and the old row 3
                // becomes 4.
                data.Insert(dataModel.PositionNum, dataModel);
                for (int i = 0; i < data.Count; i++)
                {
                    data[i].PositionNum = i + 1;
                }
                ClearText();
            }
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Del_Click(object sender, RoutedEventArgs e)
        {
            AcqStopConditionTDModel sctmData = (AcqStopConditionTDModel)StopCondition.SelectedItem;
            ObservableCollection<AcqStopConditionTDModel> data = (ObservableCollection<AcqStopConditionTDModel>)StopCondition.ItemsSource;
            if (sctmData == null)
            {
                MessageBox.Show("请选择数据进行删除！", "提示");
                return;
            }
            else
            {
                // The boxes are cleared before removal. Removing the selected item then raises a
                // selection change with no selected row, which fills nothing.
                ClearText();
                data.Remove(sctmData);
                // Renumbering closes the gap; removing row 2 of 4 leaves rows numbered 1, 2 and 3.
                for (int i = 0; i < data.Count; i++)
                {
                    data[i].PositionNum = i + 1;
                }
            }
        }
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Update_Click(object sender, RoutedEventArgs e)
        {
            // Update changes the selected row object in place. Its place in the list does not
            // change, so no renumbering is needed.
            ObservableCollection<AcqStopConditionTDModel> data = (ObservableCollection<AcqStopConditionTDModel>)StopCondition.ItemsSource;
            AcqStopConditionTDModel selectData = (AcqStopConditionTDModel)StopCondition.SelectedItem;
            if (selectData == null)
            {
                MessageBox.Show("请选中一条数据进行更新！", "提示");
                return;
            }
            else
            {
                if (string.IsNullOrEmpty(txtLengthPerFrame.Text))
                {
                    MessageBox.Show("请输入每帧时长！", "提示");
                    return;
                }
                else if (string.IsNullOrEmpty(txtTotalFrame.Text))
                {
                    MessageBox.Show("请输入总帧数！", "提示");
                    return;
                }
                else if (string.IsNullOrEmpty(txtDelayOfStart.Text))
                {
                    MessageBox.Show("请输入开始时延迟！", "提示");
                    return;
                }
                else if (string.IsNullOrEmpty(txtDelayOfFrame.Text))
                {
                    MessageBox.Show("请输入帧之间延时！", "提示");
                    return;
                }
                else
                {
                    selectData.PositionNum = selectData.PositionNum;
                    // As in Add, the frame length comes from LengthPerFrame, in seconds, not from
                    // the text box.
                    selectData.LengthPerFrame = LengthPerFrame;
                    try
                    {
                        selectData.TotalFrame = Convert.ToInt32(txtTotalFrame.Text);
                        selectData.DelayOfStart = Convert.ToDecimal(txtDelayOfStart.Text);
                        selectData.DelayOfFrame = Convert.ToDecimal(txtDelayOfFrame.Text);
                        selectData.SuspendFromStart = Convert.ToBoolean(cbxSuspendFromStart.IsChecked);
                        selectData.TotalTimesOfPosition = Convert.ToDecimal(txtTotalTimesOfPosition.Text);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                    {
                        MessageBox.Show("请输入有效的数字！", "提示");
                        return;
                    }
                }
            }

        }
        /// <summary>
        /// 上移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_TopMove_Click(object sender, RoutedEventArgs e)
        {
            // The boxes are cleared first; moving the row does not refill them.
            ClearText();
            ObservableCollection<AcqStopConditionTDModel> data = (ObservableCollection<AcqStopConditionTDModel>)StopCondition.ItemsSource;
            AcqStopConditionTDModel selectData = StopCondition.SelectedItem as AcqStopConditionTDModel;
            if (selectData == null)
            {
                MessageBox.Show("请选中一条数据进行上移！", "提示");
                return;
            }
            int index = data.IndexOf(selectData);//获取当前项的索引位置
            // The first row cannot move up, so the list is left as it is.
            if (index == 0) return;//判断是否是第一项
            data.RemoveAt(index);//将当前项先从集合中移除
            index--;//当前的，索引值，自减1，上移
            // The row is removed and inserted again one place higher; a row at index 2 moves to
            // index 1.
            data.Insert(index, selectData);//将当前项放到新的位置

            for (int i = 0; i < data.Count; i++)
            {
                data[i].PositionNum = i + 1;
            }

            // The moved row is selected again at its new index so it can be moved again, which
            // again fills the boxes from it.
            StopCondition.SelectedIndex = index;
        }

        /// <summary>
        /// 下移
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_DownMove_Click(object sender, RoutedEventArgs e)
        {
            ClearText();
            ObservableCollection<AcqStopConditionTDModel> data = (ObservableCollection<AcqStopConditionTDModel>)StopCondition.ItemsSource;
            AcqStopConditionTDModel selectData = StopCondition.SelectedItem as AcqStopConditionTDModel;


            // With nothing selected, IndexOf returns -1 and the method stops; the last row cannot
            // move further down.
            int index = data.IndexOf(selectData);
            if (index < 0) return;
            if (index == data.Count - 1) return;
            data.RemoveAt(index);
            index++;
            // The row moves one place lower; index 1 becomes index 2, and then all rows are
            // renumbered and the row is selected again.
            data.Insert(index, selectData);

            for (int i = 0; i < data.Count; i++)
            {
                data[i].PositionNum = i + 1;
            }

            StopCondition.SelectedIndex = index;
        }

        private void TxtLengthPerFrame_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // The typed value is stored in seconds: as it is in seconds, divided by 1000 in
                // milliseconds.
                if (cbxDateUnit.SelectedIndex == 0)
                {
                    // Convert.ToDecimal throws on text that is not a number, including the empty
                    // text ClearText writes; the catch below handles it.
                    LengthPerFrame = Convert.ToDecimal(txtLengthPerFrame.Text);
                }
                else
                {
                    LengthPerFrame = Convert.ToDecimal(txtLengthPerFrame.Text) / 1000;
                }
                ChangeUnint();
            }
            catch (Exception ex)
            {
                // A frame length that is not a number leaves no total, so Add, Insert and Update
                // report it instead of using the last valid length.
                txtTotalTimesOfPosition.Text = "";
                NovelLogManagement.NovelLog.WriteLog(NovelLogManagement.Log4NetLevel.Error, "NovelMedicalStation", "TxtLengthPerFrame_TextChanged", "STxtLengthPerFrame_TextChanged catche ex: {0}.", ex.Message);
            }
        }

        private void TxtTotalFrame_TextChanged(object sender, TextChangedEventArgs e)
        {
            // ChangeUnint catches its own exceptions, so this handler needs no try block.
            ChangeUnint();
        }

        private void TxtDelayOfFrame_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ChangeUnint();
            }
            catch (Exception ex)
            {
                NovelLogManagement.NovelLog.WriteLog(NovelLogManagement.Log4NetLevel.Error, "NovelMedicalStation", "TxtDelayOfFrame_TextChanged", "TxtDelayOfFrame_TextChanged catche ex: {0}.", ex.Message);
            }
        }

        private void TxtDelayOfStart_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ChangeUnint();
            }
            catch (Exception ex)
            {
                NovelLogManagement.NovelLog.WriteLog(NovelLogManagement.Log4NetLevel.Error, "NovelMedicalStation", "TxtDelayOfStart_TextChanged", "TxtDelayOfStart_TextChanged catche ex: {0}.", ex.Message);
            }
        }

        private void CbxDateUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                ComboBox cboName = (ComboBox)sender;
                // Setting SelectedIndex in Init raises this event before the control is loaded.
                // That event is ignored here, so an empty box is not converted during start-up.
                if (!cboName.IsLoaded)
                {
                    return;
                }
                if (cbxDateUnit.SelectedIndex == 0)
                {
                    // Switching to seconds divides the shown value by 1000, so "500" becomes
                    // "0.5". The division is skipped while no frame length has been stored.
                    if (LengthPerFrame != 0)
                    {
                        txtLengthPerFrame.Text = (Convert.ToDecimal(txtLengthPerFrame.Text) / 1000).ToString();
                    }
                }
                else
                {
                    // Switching to milliseconds multiplies by 1000, so "0.5" becomes "500.0". An
                    // empty box makes Convert throw; the exception is caught and logged.
                    txtLengthPerFrame.Text = (Convert.ToDecimal(txtLengthPerFrame.Text) * 1000).ToString();
                }
                // The new text has already triggered TxtLengthPerFrame_TextChanged under the new
                // unit, so LengthPerFrame keeps the same value in seconds.
                this.ChangeUnint();
            }
            catch (Exception ex)
            {
                NovelLogManagement.NovelLog.WriteLog(NovelLogManagement.Log4NetLevel.Error, "NovelMedicalStation", "CbxDateUnit_SelectionChanged", "catche ex: {0}.", ex.Message);
            }
        }

        /// <summary>
        /// 动态计算相应的时间
        /// </summary>
        private void ChangeUnint()
        {
            try
            {
                // The total is recomputed only when all four input boxes have text; otherwise the
                // total box keeps whatever it held.
                if (txtLengthPerFrame.Text != "" && txtTotalFrame.Text != "" && txtDelayOfFrame.Text != "" && txtDelayOfStart.Text != "")
                {
                    decimal frame = 0;//帧的总时间
                    decimal totalFrame = 0;//帧之间的总延时
                    decimal delay = 0;//开始前的延时
                    if (this.cbxDateUnit.SelectedIndex == 0)
                    {
                        // Total = frame length × frame count + (frame count − 1) × frame delay +
                        // start delay. For example, 2 s, 10 frames, 0.5 delay and 3 start delay
                        // give 20 + 4.5 + 3 = 27.5.
                        frame = Convert.ToDecimal(txtLengthPerFrame.Text) * Convert.ToDecimal(txtTotalFrame.Text);
                        totalFrame = (Convert.ToInt32(txtTotalFrame.Text) - 1) * Convert.ToDecimal(txtDelayOfFrame.Text);
                        delay = Convert.ToDecimal(txtDelayOfStart.Text);
                        txtTotalTimesOfPosition.Text = (frame + totalFrame + delay).ToString();
                    }
                    else
                    {
                        // In milliseconds only the frame length is divided by 1000, so 500 ms over
                        // 10 frames gives 5. Both delays are added without any change of unit.
                        frame = Convert.ToDecimal(txtLengthPerFrame.Text) / 1000 * Convert.ToDecimal(txtTotalFrame.Text);
                        totalFrame = (Convert.ToInt32(txtTotalFrame.Text) - 1) * Convert.ToDecimal(txtDelayOfFrame.Text);
                        delay = Convert.ToDecimal(txtDelayOfStart.Text);
                        txtTotalTimesOfPosition.Text = (frame + totalFrame + delay).ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                NovelLogManagement.NovelLog.WriteLog(NovelLogManagement.Log4NetLevel.Error, "NovelMedicalStation", "ChangeUnint", "catche ex: {0}.", ex.Message);
            }
        }

        private void ClearText()
        {
            // Each assignment fires the matching TextChanged handler. The frame-length handler
            // then fails on the empty text and clears the total box, while LengthPerFrame keeps
            // its last value.
            txtLengthPerFrame.Text = "";
            txtTotalFrame.Text = "";
            txtDelayOfStart.Text = "";
            txtDelayOfFrame.Text = "";
            txtTotalTimesOfPosition.Text = "";
            cbxSuspendFromStart.IsChecked = false;
        }
    }
}
