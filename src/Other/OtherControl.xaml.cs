/*
 * Provides a WPF user control that collects the remaining acquisition settings for one scan type.
 * These are the detector views and mode, the collimator, zoom and pan, the starting angle, the
 * table extender, the table height, and the bed count with overlap. The constructor wraps the XAML
 * sections in titled NovelSetScanPanel containers and fills the detector mode list chosen by scan
 * type; Init then fills the other lists. SetParams and SetTomoScanParams push stored values into
 * the controls, and GetParams and GetTomoScanParams read them back into the caller's structures,
 * logging any exception and returning false. User edits and some setters report changes through
 * ParamControlEventHandle.OnParamChanged, while BedNum and the overlap combo share numTextValue
 * and iOverlap to keep the total range text in SumCollectionScope current.
 */
using LanbeFen.MainParamCtrls.Models;
using NovelLogManagement;
using NovelMedicalPlatformConfigNS;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;
using NovelUILib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LanbeFen.Other
{
    public partial class OtherControl : UserControl, INovelSPECTScanParamControl
    {
        /// <summary>
        /// Overlap taken from the selected overlap item, used with BedNum and
        /// AcqPositionModel.BedLength to compute the total range text; it holds 0 until
        /// ComboBox_OverlappingRange_SelectionChanged first runs.
        /// </summary>
        int iOverlap;
        /// <summary>
        /// Scan type passed to the constructor; GetParams uses it to decide whether to write
        /// dStartingAngle, and every log message includes it.
        /// </summary>
        private NovelSPECTAcqDefine.NovelScanType _ScanType = NovelScanType.NovelScanStaticPlanarQ;
        /// <summary>
        /// Detector modes offered for this scan type; each becomes a ComboBoxItem whose Tag is the
        /// item's ID, which GetTheProbeMode and SetTheProbeMode cast to GantryDetectorMode.
        /// </summary>
        NovelSPECTAcqDefine.NovelSPECTAcqConfigItem[] ProbeMode;

        /// <summary>
        /// Optional callback given the bed count after BedNum has limited it; when nothing is
        /// assigned the call is skipped.
        /// </summary>
        public Action<double> ChangeValue;
        /// <summary>
        /// Backing value for BedNum; a set of 0 stores 1 and a set above 6 stores 6.
        /// </summary>
        double numTextValue = 0;

        /// <summary>
        /// Bed count property; each set stores the limited value, recomputes the total range text,
        /// reports BedNumber to ParamControlEventHandle, calls ChangeValue and updates the spinner.
        /// For example, with a BedLength of 40 and an overlap of 2, setting 3 shows 3*40 - 2*2 =
        /// 116, and setting 9 stores and reports 6.
        /// </summary>
        public double BedNum
        {
            get
            {
                return numTextValue;
            }
            set
            {
                // Zero is raised to one bed; numTextValue is stored before the range text because
                // the formula reads it back through BedNum.
                if (value == 0)
                {
                    numTextValue = 1;
                    // Total range is bed count times bed length minus one overlap per join between
                    // neighbouring beds, so a single bed loses no overlap: 1*40 - 0*2 = 40.
                    SumCollectionScope.Text = (((BedNum * AcqPositionModel.BedLength) - (BedNum - 1) * iOverlap)).ToString();
                    // Cast to int for the event, so a fractional count such as 2.5 is reported as
                    // 2.
                    OnBedNumberChanged((int)numTextValue);
                    if (ChangeValue != null)
                    {
                        ChangeValue(1);
                    }
                }
                else if (value > 6)
                {
                    // More than six beds is held at 6, and ChangeValue receives 6 rather than the
                    // requested number.
                    numTextValue = 6;
                    SumCollectionScope.Text = (((BedNum * AcqPositionModel.BedLength) - (BedNum - 1) * iOverlap)).ToString();
                    OnBedNumberChanged((int)numTextValue);
                    if (ChangeValue != null)
                    {
                        ChangeValue(6);
                    }
                }
                else
                {
                    // Any other value is stored as given, so ChangeValue below receives the same
                    // number that was stored.
                    numTextValue = value;
                    SumCollectionScope.Text = (((BedNum * AcqPositionModel.BedLength) - (BedNum - 1) * iOverlap)).ToString();
                    OnBedNumberChanged((int)numTextValue);
                    if (ChangeValue != null)
                    {
                        ChangeValue(value);
                    }
                }
                // The BedNumber spinner shows the kept value; GetBedNumber reads it back.
                BedNumber.NumTextValue = numTextValue;
            }
        }


        public OtherControl(NovelSPECTAcqDefine.NovelScanType scanType)
        {
            // InitializeComponent must run first, because the removals and wrapping below work on
            // the elements it creates.
            InitializeComponent();
            _ScanType = scanType;
            //通过代码添加组件
            ScanSetting.Children.Remove(position_wp);
            ScanSetting.Children.Remove(detectorSet_wp);
            ScanSetting.Children.Remove(tableHeight_wp);
            // bedSet_wp is removed for every scan type but put back only in the TomoSPECT branch
            // below, so other scan types show no bed settings section.
            ScanSetting.Children.Remove(bedSet_wp);
            // Each section was taken out of ScanSetting above because a WPF element can have only
            // one parent; it is now added back inside a titled NovelSetScanPanel, in the order
            // position, detector, table height.
            var npanel1 = new NovelUILib.NovelSetScanPanel("位置信息", position_wp);
            ScanSetting.Children.Add(npanel1);
            //自动检查整个流程需重新添加名称
            ScanSetting.UnregisterName("tableHeight_wp");
            // UnregisterName clears each section's XAML name from the name scope reached through
            // ScanSetting, so the name can be registered again for the wrapped section; each name
            // is cleared once.
            ScanSetting.UnregisterName("detectorSet_wp");

            var npanel2 = new NovelUILib.NovelSetScanPanel("探头设置", detectorSet_wp);
            ScanSetting.Children.Add(npanel2);
            //自动检查整个流程需重新添加名称
            ScanSetting.UnregisterName("position_wp");
            var npanel3 = new NovelUILib.NovelSetScanPanel("床高度设置", tableHeight_wp);
            ScanSetting.Children.Add(npanel3);
            // TomoSPECT hides the starting angle label, combo and unit, which matches GetParams
            // skipping dStartingAngle for this type, and it is the only type that gets the bed
            // section.
            if (scanType == NovelScanType.NovelScanTomoSPECT)
            {
                Angle.Visibility = Visibility.Collapsed;
                ComboBox_dStartingAngle.Visibility = Visibility.Collapsed;
                AngleUnit.Visibility = Visibility.Collapsed;
                //通过代码添加组件
                //自动检查整个流程需重新添加名称
                ScanSetting.UnregisterName("bedSet_wp");
                var npanel4 = new NovelUILib.NovelSetScanPanel("床位设置", bedSet_wp);
                ScanSetting.Children.Add(npanel4);
            }

            // Each scan type picks its own detector mode list; a scan type not listed here gets
            // the general list.
            if (scanType == NovelScanType.NovelScanGatedSPECT)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetGATED_DetectorModes();
            }
            if (scanType == NovelScanType.NovelScanWOLETotal)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetWHOLEBODY_DetectorModes();
            }
            if (scanType == NovelScanType.NovelScanStaticPlanarQ)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetSTATIC_DetectorModes();
            }
            if (scanType == NovelScanType.NovelScanDynamicI)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetDYNAMIC_DetectorModes();
            }
            if (scanType == NovelScanType.NovelScanTomoSPECT)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetTOMO_DetectorModes();
            }
            // The phantom uniformity type asks for the same general list that the fallback below
            // uses.
            if (scanType == NovelScanType.NovelScanPhantomUniformity)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetDetectorModes();
            }
            if (scanType == NovelScanType.NovelScanSPECTMPH)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetMPHSTATIC_DetectorModes();
            }
            if (scanType == NovelScanType.NovelScanTomoGatedSPECT)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetTOMOGATED_DetectorModes();
            }
            if (ProbeMode == null)
            {
                ProbeMode = NovelSPECTAcqConfig.Instance.GetDetectorModes();
            }
            // One item per configured mode, in the order the config returns, with the display name
            // as Content and the ID as Tag.
            for (int i = 0; i < ProbeMode.Length; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = ProbeMode[i].Name;
                item.Tag = ProbeMode[i].ID;
                this.ComboBox_eDetectorMode.Items.Add(item);
            }
            // The multi-pinhole type starts on its first detector mode, once the items are there.
            if (scanType == NovelScanType.NovelScanSPECTMPH)
            {
                ComboBox_eDetectorMode.SelectedIndex = 0;
            }
            Init();
            // A bed count the user enters in the spinner goes through BedNum.
            BedNumber.ChangeValue = value => BedNum = value;
            // DataContext is the control itself, so XAML bindings resolve against its public
            // members.
            this.DataContext = this;
        }
        #region INovelSPECTScanParamControl 接口实现
        /// <summary>
        /// 当其它参数改变时相应。
        /// </summary>
        /// <param name="sourceParamControl">参考 INovelSPECTScanParamControl 类的 ParamControlName 参数。</param>
        /// <param name="paramName">参数名。</param>
        /// <param name="paramData">相应参数数据。</param>
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        /// <summary>
        /// 根据系统约定的同类参数名获取本地对应的参数的值。
        /// </summary>
        /// <param name="paramName">参数名。</param>
        /// <returns>参数值，返回 null 则表示本地没有此参数。</returns>
        public object GetParamValue(string paramName)
        {
            // No parameter name is answered here, so other controls never get a value from this
            // one.
            return null;
        }

        #endregion

        #region Param Control Interface

        /// <summary>
        /// 参数控件处理事件，参数控件值发生变化时触发该事件。
        /// </summary>
        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle { get; set; }

        #endregion

        /// <summary>
        /// Fills the direction, collimator, zoom, starting angle and overlap combos and disables
        /// the default table height box. Direction and collimator items come from
        /// NovelSPECTAcqConfig, and the other three lists are fixed here.
        /// </summary>
        private void Init()
        {
            NovelSPECTAcqConfigItem[] vTemp_direction = NovelSPECTAcqConfig.Instance.GetScanDirection();
            for (var i = 0; i < vTemp_direction.Length; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = vTemp_direction[i].Name;
                // The direction ID kept in Tag is what GetLocalScanDirection and SetScanDirection
                // cast to ScanDirection.
                item.Tag = vTemp_direction[i].ID;
                this.ComboBox_ScanDirection.Items.Add(item);
            }
            NM_CollimatorParam[] colls = NovelSPECTAcqConfig.Instance.GetAllCollimators();
            for (int i = 0; i < colls.Length; i++)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = colls[i].strCollName;
                // The whole collimator record is kept as Tag, so GetCollimator can return it and
                // SetCollimator can match on shCollID.
                item.Tag = colls[i];
                this.Collimator.Items.Add(item);
            }
            // GetMagnificationTimes parses the displayed Name, so the IDs serve only as
            // SelectedValuePath; index 0 selects a zoom of 1.
            var vlist = new List<DZoom_list>();
            vlist.Add(new DZoom_list() { Name = "1", ID = 0 });
            vlist.Add(new DZoom_list() { Name = "1.25", ID = 1 });
            vlist.Add(new DZoom_list() { Name = "1.5", ID = 2 });
            vlist.Add(new DZoom_list() { Name = "1.75", ID = 3 });
            vlist.Add(new DZoom_list() { Name = "2", ID = 4 });
            vlist.Add(new DZoom_list() { Name = "2.5", ID = 5 });
            vlist.Add(new DZoom_list() { Name = "3", ID = 6 });
            vlist.Add(new DZoom_list() { Name = "4", ID = 7 });
            vlist.Add(new DZoom_list() { Name = "5", ID = 8 });
            this.ComboBox_dZoom.ItemsSource = vlist;
            this.ComboBox_dZoom.DisplayMemberPath = "Name";
            this.ComboBox_dZoom.SelectedValuePath = "ID";
            this.ComboBox_dZoom.SelectedIndex = 0;

            // GetFrameAngle parses the displayed Name, so these IDs are not read anywhere in this
            // class; index 0 selects 0 degrees.
            var vlist1 = new List<StartingAngle_list>();
            vlist1.Add(new StartingAngle_list() { Name = "0", ID = 0 });
            vlist1.Add(new StartingAngle_list() { Name = "45", ID = 1 });
            vlist1.Add(new StartingAngle_list() { Name = "90", ID = 2 });
            vlist1.Add(new StartingAngle_list() { Name = "135", ID = 3 });
            vlist1.Add(new StartingAngle_list() { Name = "170", ID = 4 });
            vlist1.Add(new StartingAngle_list() { Name = "180", ID = 5 });
            vlist1.Add(new StartingAngle_list() { Name = "225", ID = 6 });
            vlist1.Add(new StartingAngle_list() { Name = "270", ID = 7 });
            vlist1.Add(new StartingAngle_list() { Name = "-45", ID = 8 });
            vlist1.Add(new StartingAngle_list() { Name = "-90", ID = 9 });
            vlist1.Add(new StartingAngle_list() { Name = "-135", ID = 10 });
            vlist1.Add(new StartingAngle_list() { Name = "-180", ID = 11 });
            vlist1.Add(new StartingAngle_list() { Name = "-225", ID = 12 });
            vlist1.Add(new StartingAngle_list() { Name = "-270", ID = 13 });
            this.ComboBox_dStartingAngle.ItemsSource = vlist1;
            this.ComboBox_dStartingAngle.DisplayMemberPath = "Name";
            this.ComboBox_dStartingAngle.SelectedIndex = 0;

            // Overlap choices are 1 to 6; the selection handler turns the chosen Name into
            // iOverlap, and index 1 selects an overlap of 2.
            var vlist2 = new List<OverlappingRangeList>();
            vlist2.Add(new OverlappingRangeList() { Name = "1" });
            vlist2.Add(new OverlappingRangeList() { Name = "2" });
            vlist2.Add(new OverlappingRangeList() { Name = "3" });
            vlist2.Add(new OverlappingRangeList() { Name = "4" });
            vlist2.Add(new OverlappingRangeList() { Name = "5" });
            vlist2.Add(new OverlappingRangeList() { Name = "6" });
            this.ComboBox_OverlappingRange.ItemsSource = vlist2;
            this.ComboBox_OverlappingRange.DisplayMemberPath = "Name";
            this.ComboBox_OverlappingRange.SelectedIndex = 1;
            // This box starts disabled and both radio handlers keep it disabled, so its text
            // changes only through SetBedIsHigh.
            TextBox_bDefaultAcqTableHeight.IsEnabled = false;
        }
        /// <summary>
        /// Parses the detector 1 text by enum name or number; GantryDetectorMode_1N1 is returned
        /// only while Text is null, and text matching no member makes Enum.Parse throw.
        /// </summary>
        public NovelScanLocationParam.GantryDetectorMode GetTheProber1()
        {
            NovelScanLocationParam.GantryDetectorMode vDetectorMode_eDetectorIndex = NovelScanLocationParam.GantryDetectorMode.GantryDetectorMode_1N1;
            if (TextBox_detector1.Text != null)
            {
                vDetectorMode_eDetectorIndex = (NovelScanLocationParam.GantryDetectorMode)Enum.Parse(typeof(NovelScanLocationParam.GantryDetectorMode), TextBox_detector1.Text);
            }
            return vDetectorMode_eDetectorIndex;
        }

        /// <summary>
        /// Stores the view ID as plain text; GetParams copies this text into strDetViewID for
        /// detector 1.
        /// </summary>
        public void SetTheProber1(string theprober1)
        {
            this.TextBox_detector1.Text = theprober1;
        }

        public NovelScanLocationParam.GantryDetectorMode GetTheProber2()
        {
            // Reads the Text that SetTheProber2 writes, as GetTheProber1 does for detector 1.
            return (NovelScanLocationParam.GantryDetectorMode)Enum.Parse(typeof(NovelScanLocationParam.GantryDetectorMode), TextBox_detector2.Text);
        }

        /// <summary>
        /// Stores the detector 2 view ID as text, which GetParams copies into strDetViewID for
        /// detector 2.
        /// </summary>
        public void SetTheProber2(string theprober2)
        {
            this.TextBox_detector2.Text = theprober2;
        }

        /// <summary>
        /// Returns the collimator record kept in the selected item's Tag, or null when nothing is
        /// selected.
        /// </summary>
        public NM_CollimatorParam GetCollimator()
        {
            NM_CollimatorParam vDetectorImaging_pCollPara = null;
            ComboBoxItem item = this.Collimator.SelectedItem as ComboBoxItem;
            if (item != null)
            {
                vDetectorImaging_pCollPara = item.Tag as NM_CollimatorParam;
            }
            return vDetectorImaging_pCollPara;
        }

        /// <summary>
        /// Selects the first item whose collimator ID equals nCollID; with no match the previous
        /// selection stays.
        /// </summary>
        public void SetCollimator(short nCollID)
        {
            foreach (ComboBoxItem item in this.Collimator.Items)
            {
                NM_CollimatorParam vDetectorImaging_pCollPara = item.Tag as NM_CollimatorParam;
                if (vDetectorImaging_pCollPara != null && vDetectorImaging_pCollPara.shCollID == nCollID)
                {
                    this.Collimator.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// IsChecked.Value throws InvalidOperationException if the box is in its indeterminate null
        /// state; inside GetParams that exception is caught and logged.
        /// </summary>
        public bool GetUniformityCorrection()
        {
            return CheckBox_bUseFloodCorr.IsChecked.Value;
        }

        public void SetUniformityCorrection(bool uniformitycorrection)
        {
            this.CheckBox_bUseFloodCorr.IsChecked = uniformitycorrection;
        }

        /// <summary>
        /// Parses the displayed zoom text, so "1.25" gives 1.25f; text that does not parse gives 0.
        /// </summary>
        public float GetMagnificationTimes()
        {
            float vDetectorImaging_dZoom = 0;
            if (ComboBox_dZoom.Text != null)
            {
                if (!float.TryParse(this.ComboBox_dZoom.Text, out vDetectorImaging_dZoom))
                {
                    return 0;
                }
            }
            return vDetectorImaging_dZoom;
        }

        /// <summary>
        /// Writes the zoom as text, so 1.5f shows as "1.5", the same form as the list names.
        /// </summary>
        public void SetMagnificationTimes(float magnificationtimes)
        {
            this.ComboBox_dZoom.Text = magnificationtimes.ToString();
        }

        /// <summary>
        /// Convert.ToInt16 accepts only whole numbers from -32768 to 32767 and throws on other
        /// text; the result is widened to int.
        /// </summary>
        public int GetImageShiftX()
        {
            int vDetectorImaging_dPanX = 0;
            if (TextBox_dPanX.Text != null)
            {
                vDetectorImaging_dPanX = Convert.ToInt16(TextBox_dPanX.Text);
            }
            return vDetectorImaging_dPanX;
        }

        public void SetImageShiftX(float imageshiftX)
        {
            this.TextBox_dPanX.Text = imageshiftX.ToString();
        }

        /// <summary>
        /// Same conversion as GetImageShiftX, applied to the Y box.
        /// </summary>
        public int GetImageShiftY()
        {
            int vDetectorImaging_dPanY = 0;
            if (TextBox_dPanY.Text != null)
            {
                vDetectorImaging_dPanY = Convert.ToInt16(TextBox_dPanY.Text);
            }
            return vDetectorImaging_dPanY;
        }

        public void SetImageShiftY(float imageshiftY)
        {
            this.TextBox_dPanY.Text = imageshiftY.ToString();
        }

        /// <summary>
        /// Casts the Tag of the selected item, which holds the config item's ID, to
        /// GantryDetectorMode; with no selection it returns GantryDetectorMode_1N1.
        /// </summary>
        public NovelScanLocationParam.GantryDetectorMode GetTheProbeMode()
        {
            NovelScanLocationParam.GantryDetectorMode vScanLocationParam_eDetectorMode = NovelScanLocationParam.GantryDetectorMode.GantryDetectorMode_1N1;
            if (ComboBox_eDetectorMode.SelectedItem != null)
            {
                ComboBoxItem item = ComboBox_eDetectorMode.SelectedItem as ComboBoxItem;
                vScanLocationParam_eDetectorMode = (NovelScanLocationParam.GantryDetectorMode)item.Tag;
            }
            return vScanLocationParam_eDetectorMode;
        }

        /// <summary>
        /// Selects the first item whose Tag equals the mode; a mode missing from this scan type's
        /// list leaves the selection unchanged.
        /// </summary>
        public void SetTheProbeMode(NovelScanLocationParam.GantryDetectorMode theprobemode)
        {
            foreach (ComboBoxItem item in this.ComboBox_eDetectorMode.Items)
            {
                if ((NovelScanLocationParam.GantryDetectorMode)item.Tag == theprobemode)
                {
                    this.ComboBox_eDetectorMode.SelectedItem = item;
                    break;
                }
            }
        }

        /// <summary>
        /// Parses the shown angle text, so "-90" gives -90.0; empty or null text gives 0.
        /// </summary>
        public double GetFrameAngle()
        {
            double vScanLocationParam_dFrameAngle = 0;
            if (!string.IsNullOrEmpty(this.ComboBox_dStartingAngle.Text))
            {
                vScanLocationParam_dFrameAngle = double.Parse(this.ComboBox_dStartingAngle.Text);
            }
            return vScanLocationParam_dFrameAngle;
        }

        /// <summary>
        /// Writes the angle as text in the same form the list names use.
        /// </summary>
        public void SetFrameAngle(double frameangle)
        {
            this.ComboBox_dStartingAngle.Text = frameangle.ToString();
        }

        /// <summary>
        /// Same nullable rule as GetUniformityCorrection: an indeterminate extender box throws
        /// here.
        /// </summary>
        public bool GetExtensionOfThePlate()
        {
            return CheckBox_bScanOnExtender.IsChecked.Value;
        }

        public void SetExtensionOfThePlate(bool extensionoftheplate)
        {
            this.CheckBox_bScanOnExtender.IsChecked = extensionoftheplate;
        }

        /// <summary>
        /// True when the default table height radio is checked; GetParams uses this to pick
        /// nTableHeight.
        /// </summary>
        public bool GetTheBedIsHigh()
        {
            return radioDefaultTableHeight.IsChecked.Value;
        }

        /// <summary>
        /// Checks one of the two radios; their Checked handlers then set which box is enabled and
        /// send TableHeight.
        /// </summary>
        public void SetTheBedIsHigh(bool eBedIsHig)
        {
            if (eBedIsHig)
            {
                radioDefaultTableHeight.IsChecked = true;
            }
            else
            {
                radioCustomTableHeight.IsChecked = true;
            }
        }

        /// <summary>
        /// Shows a positive default height divided by 100 with integer division, so 8550 and 8599
        /// both show as 85; GetParams multiplies the text by 100 again, giving 8500. Zero or a
        /// negative value is shown unchanged.
        /// </summary>
        public void SetBedIsHigh(int nDefaultTableHeight)
        {
            if (nDefaultTableHeight > 0)
            {
                TextBox_bDefaultAcqTableHeight.Text = (nDefaultTableHeight / 100).ToString();
            }
            else
            {
                TextBox_bDefaultAcqTableHeight.Text = nDefaultTableHeight.ToString();
            }
        }

        /// <summary>
        /// Divides as double, unlike SetBedIsHigh, so 8550 shows as 85.5 and GetParams turns it
        /// back into 8550.
        /// </summary>
        public void SetCustomText(double customtext)
        {
            if (customtext > 0)
            {
                TextBox_CustomTableHeight.Text = (customtext / 100).ToString();
            }
            else
            {
                TextBox_CustomTableHeight.Text = customtext.ToString();
            }
        }

        public int GetBedNumber()
        {
            // Truncates the control value toward zero.
            return (int)this.BedNumber.Value;
        }

        /// <summary>
        /// Goes through BedNum, so the count is limited, the range text is recomputed and BedNumber
        /// is reported; for example 0 becomes 1.
        /// </summary>
        public void SetBedNumber(int nNumberOfFOV_WB)
        {
            this.BedNum = nNumberOfFOV_WB;
        }

        public string GetScanDirection()
        {
            // Returns the displayed text of the direction combo; SetTomoScanDirection writes that
            // same text, so the tomo settings round-trip by name rather than by ID.
            return ComboBox_ScanDirection.Text;
        }

        /// <summary>
        /// Casts the selected item's Tag, the direction ID stored by Init, to ScanDirection; with
        /// no selection it returns Head2Tail.
        /// </summary>
        public NovelScanLocationParam.ScanDirection GetLocalScanDirection()
        {
            NovelScanLocationParam.ScanDirection vScanLocationParam_pScanDirection = NovelScanLocationParam.ScanDirection.Head2Tail;
            if (ComboBox_ScanDirection.SelectedItem != null)
            {
                ComboBoxItem item = ComboBox_ScanDirection.SelectedItem as ComboBoxItem;
                vScanLocationParam_pScanDirection = (NovelScanLocationParam.ScanDirection)item.Tag;
            }
            return vScanLocationParam_pScanDirection;
        }

        /// <summary>
        /// Selects the first item whose Tag equals the direction; a direction not in the list
        /// leaves the selection unchanged.
        /// </summary>
        public void SetScanDirection(NovelScanLocationParam.ScanDirection scandirection)
        {
            foreach (ComboBoxItem item in this.ComboBox_ScanDirection.Items)
            {
                if ((NovelScanLocationParam.ScanDirection)item.Tag == scandirection)
                {
                    this.ComboBox_ScanDirection.SelectedItem = item;
                    break;
                }
            }
        }
        public void SetTomoScanDirection(string strScanDirection)
        {
            this.ComboBox_ScanDirection.Text = strScanDirection;
        }

        /// <summary>
        /// Parses the combo text; empty or non-numeric text throws, which GetTomoScanParams and
        /// SetTomoScanParams catch and turn into a false return.
        /// </summary>
        public int GetOverlappingRange()
        {
            return int.Parse(ComboBox_OverlappingRange.Text);
        }

        /// <summary>
        /// Writes the overlap as text; SetTomoScanParams passes nOverlapPixels4FOVs here.
        /// </summary>
        public void SetOverlappingRange(int nNumberOfFOV_WB)
        {
            this.ComboBox_OverlappingRange.Text = nNumberOfFOV_WB.ToString();
        }
        public string ParamControlName
        {
            get { return "其它参数"; }
        }
        /// <summary>
        /// Fixed identifier of this parameter control, alongside the display name above.
        /// </summary>
        public string ParamControlID
        {
            get { return "AcquireOtherParam"; }
        }

        /// <summary>
        /// Enables only the custom box and reports its text as TableHeight; the null checks let the
        /// handler run before the boxes exist.
        /// </summary>
        private void radioCustomTableHeight_Checked(object sender, RoutedEventArgs e)
        {
            if (TextBox_CustomTableHeight != null)
            {
                TextBox_CustomTableHeight.IsEnabled = true;
            }
            if (TextBox_bDefaultAcqTableHeight != null)
            {
                TextBox_bDefaultAcqTableHeight.IsEnabled = false;
            }

            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "TableHeight", TextBox_CustomTableHeight.Text);
            }
        }

        /// <summary>
        /// Disables both boxes and reports the default box's text, which SetBedIsHigh fills, as
        /// TableHeight.
        /// </summary>
        private void radioDefaultTableHeight_Checked(object sender, RoutedEventArgs e)
        {
            if (TextBox_CustomTableHeight != null)
            {
                TextBox_CustomTableHeight.IsEnabled = false;
            }
            if (TextBox_bDefaultAcqTableHeight != null)
            {
                TextBox_bDefaultAcqTableHeight.IsEnabled = false;
            }
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "TableHeight", TextBox_bDefaultAcqTableHeight.Text);
            }
        }

        /// <summary>
        /// Reports a new default height only while the default radio is checked, so text written by
        /// SetParams sends nothing unless default is already the chosen mode.
        /// </summary>
        private void TextBox_bDefaultAcqTableHeight_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (ParamControlEventHandle != null && radioDefaultTableHeight.IsChecked == true)
            {
                ParamControlEventHandle.OnParamChanged(this, "TableHeight", TextBox_bDefaultAcqTableHeight.Text);
            }
        }

        /// <summary>
        /// Custom height edits are reported from TextBox_CustomTableHeight_LostFocus and the custom
        /// radio handler, not from this handler.
        /// </summary>
        private void TextBox_CustomTableHeight_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        /// <summary>
        /// Copies bed count, direction text and overlap into the tomo criteria in that order; if
        /// the overlap parse throws, the earlier two fields are already written, the error is
        /// logged and false is returned.
        /// </summary>
        public bool GetTomoScanParams(ref NovelTomoScanStopCriteria novelTomoScanStopCriteria)
        {
            bool ret = false;
            try
            {
                novelTomoScanStopCriteria.nNumberOfFOV_WB = GetBedNumber();
                novelTomoScanStopCriteria.strScanDirection = GetScanDirection();
                novelTomoScanStopCriteria.nOverlapPixels4FOVs = GetOverlappingRange();
                ret = true;
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, NovelLogCategory.NovelMedicalStation, "LanbeFen", "Other param control get param failed, type: {0}, error: {1}", _ScanType.ToString(), ex.Message);
            }
            return ret;
        }
        public bool GetLocalScanParams(ref NovelScanLocationParam novelLocalScanStopCriteria)
        {
            bool ret = false;
            try
            {
                ret = true;
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, NovelLogCategory.NovelMedicalStation, "LanbeFen", "Other param control get param failed, type: {0}, error: {1}", _ScanType.ToString(), ex.Message);
            }
            return ret;
        }

        //设置local参数
        public bool SetLocalScanParams(ref NovelScanLocationParam novelLocalScanStopCriteria)
        {
            bool ret = false;
            try
            {
                ret = true;
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, NovelLogCategory.NovelMedicalStation, "LanbeFen", "Other param control set param failed, type: {0}, error: {1}", _ScanType.ToString(), ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Loads the bed count through BedNum, so it is limited to 1 to 6, then the direction by
        /// text and the overlap by text, and finally reports the overlap.
        /// </summary>
        public bool SetTomoScanParams(NovelTomoScanStopCriteria novelTomoScanStopCriteria)
        {
            bool ret = false;
            try
            {
                SetBedNumber(novelTomoScanStopCriteria.nNumberOfFOV_WB);
                SetTomoScanDirection(novelTomoScanStopCriteria.strScanDirection);
                SetOverlappingRange(novelTomoScanStopCriteria.nOverlapPixels4FOVs);
                // The same overlap fires no SelectionChanged, so the loaded overlap is sent here.
                if (ParamControlEventHandle != null)
                {
                    ParamControlEventHandle.OnParamChanged(this, "OverlappingRange", GetOverlappingRange());
                }
                ret = true;
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, NovelLogCategory.NovelMedicalStation, "LanbeFen", "Other param control set param failed, type: {0}, error: {1}", _ScanType.ToString(), ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Fills both structures from the controls. Detector view IDs go into existing entries or
        /// into two new ones, and collimator, flood correction, zoom, pan, mode, angle, extender
        /// and heights follow. Any exception is logged and returns false, leaving fields written
        /// before it in place.
        /// </summary>
        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam)
        {
            bool ret = false;
            try
            {
                // Existing entries are updated in place; only used entries for detector 1 or 2 get
                // a view ID, and all others are left untouched.
                if (0 < detectorImageParam.vecSingleDetectorInfo.Count)
                {
                    for (int i = 0; i < detectorImageParam.vecSingleDetectorInfo.Count; i++)
                    {
                        if (detectorImageParam.vecSingleDetectorInfo[i].eDetectorIndex == NovelDetectorImaging.NovelDetectorIndex.DetectorIndex_Detector1 && detectorImageParam.vecSingleDetectorInfo[i].bDetectorUsed)
                        {
                            detectorImageParam.vecSingleDetectorInfo[i].strDetViewID = TextBox_detector1.Text;
                        }
                        else if (detectorImageParam.vecSingleDetectorInfo[i].eDetectorIndex == NovelDetectorImaging.NovelDetectorIndex.DetectorIndex_Detector2 && detectorImageParam.vecSingleDetectorInfo[i].bDetectorUsed)
                        {
                            detectorImageParam.vecSingleDetectorInfo[i].strDetViewID = TextBox_detector2.Text;
                        }
                    }
                }
                else
                {

                    // An empty list gets one entry per detector, both marked used, carrying the
                    // two text boxes' view IDs.
                    NovelDetectorImaging.NovelSingleDetectorInfo item1 = new NovelDetectorImaging.NovelSingleDetectorInfo();
                    item1.eDetectorIndex = NovelDetectorImaging.NovelDetectorIndex.DetectorIndex_Detector1;
                    item1.bDetectorUsed = true;
                    item1.strDetViewID = TextBox_detector1.Text;
                    detectorImageParam.vecSingleDetectorInfo.Add(item1);
                    NovelDetectorImaging.NovelSingleDetectorInfo item2 = new NovelDetectorImaging.NovelSingleDetectorInfo();
                    item2.eDetectorIndex = NovelDetectorImaging.NovelDetectorIndex.DetectorIndex_Detector2;
                    item2.bDetectorUsed = true;
                    item2.strDetViewID = TextBox_detector2.Text;
                    detectorImageParam.vecSingleDetectorInfo.Add(item2);

                }
                detectorImageParam.strCollName = GetCollimator()?.strCollName;
                // With no collimator selected the null-conditional gives null and the ID falls
                // back to 0.
                detectorImageParam.nCollID = (GetCollimator()?.shCollID == null ? (short)0 : (short)GetCollimator()?.shCollID);
                detectorImageParam.bUseFloodCorr = GetUniformityCorrection();
                detectorImageParam.dZoom = GetMagnificationTimes();
                detectorImageParam.dPanX = GetImageShiftX();
                detectorImageParam.dPanY = GetImageShiftY();
                //检测模式
                locationScanParam.eDetectorMode = GetTheProbeMode();
                // TomoSPECT hides the starting angle combo, so for that type dStartingAngle keeps
                // whatever value the caller passed in.
                if (_ScanType != NovelScanType.NovelScanTomoSPECT)
                {
                    locationScanParam.dStartingAngle = GetFrameAngle();

                }
                locationScanParam.bScanOnExtender = GetExtensionOfThePlate();
                locationScanParam.bDefaultAcqTableHeight = GetTheBedIsHigh();
                // Empty default height text gives 0; otherwise the shown value is scaled by 100,
                // so "85" gives 8500.
                if (TextBox_bDefaultAcqTableHeight.Text == "")
                {
                    locationScanParam.nDefaultTableHeight = 0;
                }
                else
                {
                    locationScanParam.nDefaultTableHeight = (int)(Convert.ToDouble(TextBox_bDefaultAcqTableHeight.Text) * 100);
                }

                locationScanParam.nDefinitionTableHeight = (int)(Convert.ToDouble(TextBox_CustomTableHeight.Text) * 100);
                // nTableHeight takes whichever of the two heights the checked radio selects.
                if (radioCustomTableHeight.IsChecked == true)
                {
                    locationScanParam.nTableHeight = (int)locationScanParam.nDefinitionTableHeight;
                }
                else
                {
                    locationScanParam.nTableHeight = locationScanParam.nDefaultTableHeight;
                }
                GetLocalScanParams(ref locationScanParam);
                ret = true;
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, NovelLogCategory.NovelMedicalStation, "LanbeFen", "Other param control get param failed, type: {0}, error: {1}", _ScanType.ToString(), ex.Message);
            }
            return ret;
        }
        /// <summary>
        /// Pushes stored values into the controls. Detector view IDs are set only from used entries
        /// for detector 1 and 2. The default height comes from the platform config value
        /// DefaultTableAcqHeight rather than from locationScanParam.nDefaultTableHeight.
        /// </summary>
        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam)
        {
            bool ret = false;
            try
            {
                if (0 < detectorImageParam.vecSingleDetectorInfo.Count)
                {
                    for (int i = 0; i < detectorImageParam.vecSingleDetectorInfo.Count; i++)
                    {
                        if (detectorImageParam.vecSingleDetectorInfo[i].eDetectorIndex == NovelDetectorImaging.NovelDetectorIndex.DetectorIndex_Detector1 && detectorImageParam.vecSingleDetectorInfo[i].bDetectorUsed)
                        {
                            SetTheProber1(detectorImageParam.vecSingleDetectorInfo[i].strDetViewID);
                        }
                        else if (detectorImageParam.vecSingleDetectorInfo[i].eDetectorIndex == NovelDetectorImaging.NovelDetectorIndex.DetectorIndex_Detector2 && detectorImageParam.vecSingleDetectorInfo[i].bDetectorUsed)
                        {
                            SetTheProber2(detectorImageParam.vecSingleDetectorInfo[i].strDetViewID);
                        }
                    }
                }

                this.SetCollimator((short)detectorImageParam.nCollID);
                this.SetUniformityCorrection(detectorImageParam.bUseFloodCorr);
                this.SetMagnificationTimes(detectorImageParam.dZoom);
                this.SetImageShiftX(detectorImageParam.dPanX);
                this.SetImageShiftY(detectorImageParam.dPanY);
                this.SetTheProbeMode(locationScanParam.eDetectorMode);
                this.SetFrameAngle(locationScanParam.dStartingAngle);
                this.SetExtensionOfThePlate(locationScanParam.bScanOnExtender);
                // A config value that is not numeric or lies outside the short range makes
                // Convert.ToInt16 throw, so SetParams returns false with the earlier controls
                // already set.
                this.SetBedIsHigh(Convert.ToInt16(NovelMedicalPlatformConfig.Instance().GetAttributeValue(@"SystemConfig\ScanConfig\DefaultTableAcqHeight", "Value")));
                this.SetCustomText(locationScanParam.nDefinitionTableHeight);
                // Checked last, so that the TableHeight it sends is the chosen box's new text.
                this.SetTheBedIsHigh(locationScanParam.bDefaultAcqTableHeight);
                ret = true;
            }
            catch (Exception ex)
            {
                NovelLog.WriteLog(Log4NetLevel.Error, NovelLogCategory.NovelMedicalStation, "LanbeFen", "Other param control set param failed, type: {0}, error: {1}", _ScanType.ToString(), ex.Message);
            }
            return ret;
        }

        /// <summary>
        /// Reports the newly selected mode as DetectorMode; a cleared selection sends nothing.
        /// </summary>
        private void TheProbeMode_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ComboBoxItem item = ComboBox_eDetectorMode.SelectedItem as ComboBoxItem;
            if (item != null)
            {
                NovelScanLocationParam.GantryDetectorMode tag = (NovelScanLocationParam.GantryDetectorMode)item.Tag;
                if (ParamControlEventHandle != null)
                {
                    ParamControlEventHandle.OnParamChanged(this, "DetectorMode", tag);
                }
            }
        }

        /// <summary>
        /// Checked and Unchecked both send the box's new state as bScanOnExtender.
        /// </summary>
        private void CheckBox_bScanOnExtender_Checked(object sender, RoutedEventArgs e)
        {
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "bScanOnExtender", CheckBox_bScanOnExtender.IsChecked.Value);
            }
        }

        private void CheckBox_bScanOnExtender_Unchecked(object sender, RoutedEventArgs e)
        {
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "bScanOnExtender", CheckBox_bScanOnExtender.IsChecked.Value);
            }
        }

        /// <summary>
        /// Called from every branch of the BedNum setter with the limited count.
        /// </summary>
        private void OnBedNumberChanged(int iBedNumber)
        {
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "BedNumber", iBedNumber);
            }
        }

        //床位扫描方位
        private void ComboBox_ScanDirection_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Reports the selected index, not the Tag or the text, so receivers see the position
            // in Init's config order; with no selection the index is -1.
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "ScanDirection", this.ComboBox_ScanDirection.SelectedIndex);
            }
        }

        /// <summary>
        /// Turns the chosen Name into iOverlap, reports it, and recomputes the range with the
        /// current BedNum; for example an overlap of 2 with 3 beds of length 40 gives 116. With no
        /// usable selection the previous iOverlap is sent again.
        /// </summary>
        private void ComboBox_OverlappingRange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ComboBox_OverlappingRange.SelectedItem != null)
            {
                OverlappingRangeList item = ComboBox_OverlappingRange.SelectedItem as OverlappingRangeList;
                if (item != null && !string.IsNullOrEmpty(item.Name))
                {
                    iOverlap = Convert.ToInt32(item.Name);
                }
            }
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "OverlappingRange", iOverlap);
            }
            SumCollectionScope.Text = (((BedNum * AcqPositionModel.BedLength) - (BedNum - 1) * iOverlap)).ToString();
        }

        /// <summary>
        /// Checks the custom height against the MinValue and MaxValue of the TableHeight entry in
        /// the platform config.
        /// </summary>
        private void TextBox_CustomTableHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            double vTest_CustomTableHeight_lowvalue = double.Parse(NovelMedicalPlatformConfig.Instance().GetAttributeValue(@"SystemConfig\ScanConfig\TableHeight", "MinValue"));
            double vTest_CustomTableHeight_highvalue = double.Parse(NovelMedicalPlatformConfig.Instance().GetAttributeValue(@"SystemConfig\ScanConfig\TableHeight", "MaxValue"));
            try
            {
                // A value out of range is replaced by a bound and the user is warned; the text
                // left in the box is reported below in every case.
                if (!(TextBox_CustomTableHeight.Text != "" && (vTest_CustomTableHeight_lowvalue <= double.Parse(TextBox_CustomTableHeight.Text) && double.Parse(TextBox_CustomTableHeight.Text) <= vTest_CustomTableHeight_highvalue)))
                {
                    // A value below the minimum snaps to the minimum, while empty text and values
                    // above the maximum both snap to the maximum; with bounds 40 and 100, 30
                    // becomes 40, 120 becomes 100 and empty becomes 100.
                    if (TextBox_CustomTableHeight.Text != "" && vTest_CustomTableHeight_lowvalue > double.Parse(TextBox_CustomTableHeight.Text))
                    {
                        TextBox_CustomTableHeight.Text = vTest_CustomTableHeight_lowvalue.ToString();
                    }
                    else
                    {
                        TextBox_CustomTableHeight.Text = vTest_CustomTableHeight_highvalue.ToString();
                    }
                    MessageBox.Show("请输入规范床高");
                }
            }
            catch (Exception)
            {
                // Text that is not a number makes double.Parse throw and lands here, where it is
                // replaced by the minimum.
                TextBox_CustomTableHeight.Text = vTest_CustomTableHeight_lowvalue.ToString();
                MessageBox.Show("请输入规范床高");
            }
            if (ParamControlEventHandle != null)
            {
                ParamControlEventHandle.OnParamChanged(this, "TableHeight", TextBox_CustomTableHeight.Text);
            }
        }
        /// <summary>
        /// Zoom list item; Name is shown and parsed back by GetMagnificationTimes, and ID is the
        /// combo's selected value.
        /// </summary>
        public class DZoom_list
        {
            public string Name { get; set; }
            public int ID { get; set; }

        }
        /// <summary>
        /// Starting angle list item; only Name is read, through the combo text in GetFrameAngle.
        /// </summary>
        public class StartingAngle_list
        {
            public string Name { get; set; }
            public int ID { get; set; }

        }
        /// <summary>
        /// Overlap list item whose Name is parsed into iOverlap when it is selected.
        /// </summary>
        public class OverlappingRangeList
        {
            public string Name { get; set; }
        }
    }
}
