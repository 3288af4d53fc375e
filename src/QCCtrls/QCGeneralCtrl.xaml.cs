/*
 * Builds a WPF panel of acquisition settings and converts between its controls and the four
 * parameter structures of the scan-parameter control interface. The constructor first regroups the
 * XAML sections into titled panels, then fills the combo boxes from fixed lists and from the
 * acquisition configuration singleton, then shows the static or the dynamic stop-condition section
 * depending on scan type. GetParams reads the controls into the ref structures, and SetParams
 * pushes structure values back into the controls; both rely on the items, display texts and Tags
 * that BandingInit creates. Selecting an energy session rebuilds the energy set list, so the two
 * boxes must be set in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using NovelUILib;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;
using LanbeFen.Other;

namespace LanbeFen.QCCtrls
{
    /// <summary>
    /// QCGeneralCtrl.xaml 的交互逻辑
    /// </summary>
    public partial class QCGeneralCtrl : UserControl, INovelSPECTScanParamControl
    {
        public List<CollimatorList> collimatorLists = null;

        /// <summary>
        /// Each list class below pairs the text shown in a combo box (Disc) with the value returned
        /// by SelectedValue (ID); the zoom box returns Disc, the zoom factor itself.
        /// </summary>
        public class DZoomList
        {
            public string Disc { get; set; }
            public int ID { get; set; }
        }

        public class CollimatorList
        {
            public string Disc { get; set; }
            public int ID { get; set; }
        }
        public class MatrixList
        {
            public string Disc { get; set; }
            public int ID { get; set; }
        }

        public class FovList
        {
            public string Disc { get; set; }
            public int ID { get; set; }
        }

        public class ReachedList
        {
            public string Disc { get; set; }
            public int ID { get; set; }
            public string Code { get; set; }
        }
        public class RotationList
        {
            public string Disc { get; set; }
            public int ID { get; set; }
        }

        /// <summary>
        /// Supplies the detector view ID text boxes that GetParams reads and SetParams writes; it
        /// is built with BW whatever scan type the constructor receives.
        /// </summary>
        private OtherControl otherControl = new OtherControl(NovelScanType.BW);
        /// <summary>
        /// Order matters: Init regroups the XAML sections, BandingInit fills the combo boxes
        /// (firing the energy session handler once), and only then is a stop section shown. For a
        /// scan type other than BW or SPECT, both stop sections keep their XAML visibility.
        /// </summary>
        public QCGeneralCtrl(NovelScanType scanType)
        {
            InitializeComponent();
            Init();
            BandingInit();
            if (scanType == NovelScanType.BW)
            {
                StopSetting.Visibility = Visibility.Visible;
                DynamicStopSetting.Visibility = Visibility.Collapsed;
            }
            else if (scanType == NovelScanType.SPECT)
            {
                StopSetting.Visibility = Visibility.Collapsed;
                DynamicStopSetting.Visibility = Visibility.Visible;
            }
        }
        

        /// <summary>
        /// 加载子控件，控件内部的布局
        /// </summary>
        private void Init()
        {
            // Each section is detached from ScanSetting before it is passed to a
            // NovelSetScanPanel, since a WPF element can have only one logical parent at a time.
            ScanSetting.Children.Remove(DetSetting);
            ScanSetting.Children.Remove(StopSetting);
            ScanSetting.Children.Remove(ImageSetting);
            ScanSetting.Children.Remove(CorrectionSetting);
            ScanSetting.Children.Remove(DynamicStopSetting);

            // UnregisterName throws when the name is not registered in the scope, so each of these
            // XAML names must be present; DynamicStopSetting keeps its name and is re-added
            // without a wrapper.
            ScanSetting.UnregisterName("DetSetting");
            NovelSetScanPanel DetSettingPanel = new NovelSetScanPanel("探测器设置", DetSetting);
            ScanSetting.Children.Add(DetSettingPanel);

            ScanSetting.UnregisterName("StopSetting");
            NovelSetScanPanel StopSettingPanel = new NovelSetScanPanel("停止条件", StopSetting);

            // Re-adding in this order gives detector, stop, dynamic stop, image and correction, so
            // the two stop variants sit in the same place and the constructor shows only one.
            ScanSetting.Children.Add(StopSettingPanel);
            ScanSetting.Children.Add(DynamicStopSetting);

            ScanSetting.UnregisterName("ImageSetting");
            NovelSetScanPanel ImageSettingPanel = new NovelSetScanPanel("图片设置", ImageSetting);
            ScanSetting.Children.Add(ImageSettingPanel);

            ScanSetting.UnregisterName("CorrectionSetting");
            NovelSetScanPanel CorrectionSettingPanel = new NovelSetScanPanel("校正设置", CorrectionSetting);
            ScanSetting.Children.Add(CorrectionSettingPanel);
        }

        /// <summary>
        /// 初始化ComboBox
        /// </summary>
        private void BandingInit()
        {
            // Each item keeps its NM_CollimatorParam in Tag, which GetParams reads and SetParams
            // matches by shCollID. Setting SelectedIndex inside the loop leaves the first item
            // selected; with no collimators nothing is selected, and GetParams then has no item to
            // read a Tag from.
            NovelSPECTAcqDefine.NM_CollimatorParam[] cList = NovelSPECTAcqDefine.NovelSPECTAcqConfig.Instance.GetAllCollimators();
            for (int i = 0; i < cList.Length; i++)
            {
                ComboBoxItem combBoxItem = new ComboBoxItem();
                combBoxItem.Content = cList[i].strCollName;
                combBoxItem.Tag = cList[i];
                cbx_Collimator.Items.Add(combBoxItem);
                cbx_Collimator.SelectedIndex = 0;
            }

            // Only Disc matters downstream: GetParams splits the box text on '*', so "2400*1920"
            // gives nMatrixX 2400 and nMatrixY 1920, and the ID is never read back.
            List<MatrixList> matrixList = new List<MatrixList>();
            matrixList.Add(new MatrixList { Disc = "64*64", ID = 0 });
            matrixList.Add(new MatrixList { Disc = "128*128", ID = 1 });
            matrixList.Add(new MatrixList { Disc = "256*256", ID = 2 });
            matrixList.Add(new MatrixList { Disc = "512*512", ID = 3 });
            matrixList.Add(new MatrixList { Disc = "1024*1024", ID = 4 });
            matrixList.Add(new MatrixList { Disc = "2048*2048", ID = 5 });
            matrixList.Add(new MatrixList { Disc = "2400*1920", ID = 6 });
            cbx_Matrix.ItemsSource = matrixList;
            cbx_Matrix.DisplayMemberPath = "Disc";
            cbx_Matrix.SelectedValuePath = "ID";
            cbx_Matrix.SelectedIndex = 0;

            // SelectedValuePath is Disc, so GetParams stores the zoom factor. For example,
            // picking "1.5" writes dZoom = 1.5.
            List<DZoomList> dZoomList = new List<DZoomList>();
            dZoomList.Add(new DZoomList { Disc = "1", ID = 0 });
            dZoomList.Add(new DZoomList { Disc = "1.25", ID = 1 });
            dZoomList.Add(new DZoomList { Disc = "1.5", ID = 2 });
            dZoomList.Add(new DZoomList { Disc = "1.75", ID = 3 });
            dZoomList.Add(new DZoomList { Disc = "2", ID = 4 });
            dZoomList.Add(new DZoomList { Disc = "2.5", ID = 5 });
            dZoomList.Add(new DZoomList { Disc = "3", ID = 6 });
            dZoomList.Add(new DZoomList { Disc = "4", ID = 7 });
            dZoomList.Add(new DZoomList { Disc = "5", ID = 8 });
            cbx_dZoom.ItemsSource = dZoomList;
            cbx_dZoom.DisplayMemberPath = "Disc";
            cbx_dZoom.SelectedValuePath = "Disc";
            cbx_dZoom.SelectedIndex = 0;

            // Read like the matrix: "600*480" gives dMaskFovX 600 and dMaskFovY 480.
            List<FovList> fovList = new List<FovList>();
            fovList.Add(new FovList { Disc = "540*400", ID = 0 });
            fovList.Add(new FovList { Disc = "600*480", ID = 1 });
            cbx_Fov.ItemsSource = fovList;
            cbx_Fov.DisplayMemberPath = "Disc";
            cbx_Fov.SelectedValuePath = "ID";
            cbx_Fov.SelectedIndex = 0;


            // GetParams parses the displayed text as the starting angle, so "-45" gives
            // dStartingAngle -45; these IDs play no part in that.
            List<RotationList> rotationList = new List<RotationList>();
            rotationList.Add(new RotationList { Disc = "0", ID = 0 });
            rotationList.Add(new RotationList { Disc = "45", ID = 1 });
            rotationList.Add(new RotationList { Disc = "90", ID = 2 });
            rotationList.Add(new RotationList { Disc = "135", ID = 3 });
            rotationList.Add(new RotationList { Disc = "170", ID = 4 });
            rotationList.Add(new RotationList { Disc = "180", ID = 5 });
            rotationList.Add(new RotationList { Disc = "225", ID = 6 });
            rotationList.Add(new RotationList { Disc = "270", ID = 7 });
            rotationList.Add(new RotationList { Disc = "-45", ID = 8 });
            rotationList.Add(new RotationList { Disc = "-90", ID = 9 });
            rotationList.Add(new RotationList { Disc = "-135", ID = 10 });
            rotationList.Add(new RotationList { Disc = "-180", ID = 11 });
            rotationList.Add(new RotationList { Disc = "-225", ID = 12 });
            rotationList.Add(new RotationList { Disc = "-270", ID = 13 });
            cbx_Rotation.ItemsSource = rotationList;
            cbx_Rotation.DisplayMemberPath = "Disc";
            cbx_Rotation.SelectedValuePath = "ID";
            cbx_Rotation.SelectedIndex = 0;


            // Each ID is the enum value cast to int, so GetParams can cast SelectedValue straight
            // back to CountsReachOnDetectorType, and SetParams can select an item by the enum's
            // int value.
            List<ReachedList> reachedLists = new List<ReachedList>();
            reachedLists.Add(new ReachedList { Disc = "任意探头", ID = (int)NovelStaticScanStopCriteria.CountsReachOnDetectorType.CRODT_Detector_Independent, Code = "CRODT_Detector_Independent" });
            reachedLists.Add(new ReachedList { Disc = "探头一", ID = (int)NovelStaticScanStopCriteria.CountsReachOnDetectorType.CRODT_First_Detector, Code = "CRODT_First_Detector" });
            reachedLists.Add(new ReachedList { Disc = "探头二", ID = (int)NovelStaticScanStopCriteria.CountsReachOnDetectorType.CRODT_Second_Detector, Code = "CRODT_Second_Detector" });
            reachedLists.Add(new ReachedList { Disc = "两个探头", ID = (int)NovelStaticScanStopCriteria.CountsReachOnDetectorType.CRODT_Each_Detector, Code = "CRODT_Each_Detector" });
            cbx_Reached.ItemsSource = reachedLists;
            cbx_Reached.DisplayMemberPath = "Disc";
            cbx_Reached.SelectedValuePath = "ID";
            cbx_Reached.SelectedIndex = 0;


            // The handler is attached before the loop, so selecting index 0 while filling also
            // fills cbx_EnergySet with the first session's sets.
            cbx_EnergySessions.SelectionChanged += Cbx_EnergySessions_SelectionChanged;
            EnergySession[] energys = NovelSPECTAcqDefine.NovelSPECTAcqConfig.Instance.GetEnergySessions();
            for (int i = 0; i < energys.Length; i++)
            {
                ComboBoxItem combBoxItem = new ComboBoxItem();
                combBoxItem.Content = energys[i].Name;
                combBoxItem.Tag = energys[i];
                cbx_EnergySessions.Items.Add(combBoxItem);
                cbx_EnergySessions.SelectedIndex = 0;
            }

            // The Tag holds the mode ID boxed, and both GetParams and SetParams cast it to
            // GantryDetectorMode, so each configured ID must unbox to that enum.
            NovelSPECTAcqConfigItem[] detectorModes = NovelSPECTAcqConfig.Instance.GetDetectorModes();
            for (int i = 0; i < detectorModes.Length; i++)
            {
                ComboBoxItem combBoxItem = new ComboBoxItem();
                combBoxItem.Content = detectorModes[i].Name;
                combBoxItem.Tag = detectorModes[i].ID;
                cbx_DetectorMode.Items.Add(combBoxItem);
                cbx_DetectorMode.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Looks the session up again by its displayed name and rebuilds the set list from its
        /// vecEnergySets, leaving the first set selected; if the lookup returns null, the set box
        /// stays empty.
        /// </summary>
        private void Cbx_EnergySessions_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            cbx_EnergySet.Items.Clear();
            ComboBoxItem sel = cbx_EnergySessions.SelectedItem as ComboBoxItem;
            NovelSPECTAcqDefine.EnergySession selES = NovelSPECTAcqDefine.NovelSPECTAcqConfig.Instance.GetEnergySession(sel.Content.ToString());
            if (selES != null)
            {
                selES.vecEnergySets.ForEach(energySet =>
                {
                    ComboBoxItem combBoxItem = new ComboBoxItem();
                    combBoxItem.Content = energySet.strEnergySetName;
                    combBoxItem.Tag = energySet;
                    cbx_EnergySet.Items.Add(combBoxItem);
                    cbx_EnergySet.SelectedIndex = 0;
                });
            }
        }

        #region INovelSPECTScanParamControl 成员
        public string ParamControlName
        {
            get { return "采集参数"; }
        }

        public string ParamControlID { get { return ""; } }

        public INovelSPECTScanParamControlEventHandle ParamControlEventHandle
        {
            get;
            set;
        }


        /// <summary>
        /// Answers null for every parameter name, and RespondParamChanged below ignores every
        /// notification from other controls.
        /// </summary>
        public object GetParamValue(string paramName)
        {
            return null;
        }
        public void RespondParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
        }

        /// <summary>
        /// Needs a selected energy session, energy set, detector mode and detector condition.
        /// Otherwise the casts throw before the method returns.
        /// </summary>
        public bool GetParams(ref NovelSPECTAcqDefine.NovelScanLocationParam locationScanParam,
            ref NovelSPECTAcqDefine.NovelDetectorImaging detectorImageParam,
            ref NovelSPECTAcqDefine.NovelGeneralScanParam genenralScanParam,
            ref NovelSPECTAcqDefine.NovelStaticScanStopCriteria staticStopCriteria)
        {
            // Convert.ToBoolean on a boxed bool? turns an unset (null) check state into false.
            staticStopCriteria.bStopByCounts = Convert.ToBoolean(rbt_StopByCounts.IsChecked);
            staticStopCriteria.bStopOnTime = Convert.ToBoolean(rbt_StopOnTime.IsChecked);
            // Text that holds no whole number leaves the incoming value.
            int value;
            if (int.TryParse(txt_StopOnTime.Text, out value))
            {
                // A nonzero entry is read as minutes and stored in milliseconds: 5 becomes 5 * 60
                // * 1000 = 300000, while 0 stays 0. SetParams divides by 60000 to show minutes
                // again.
                staticStopCriteria.nTotalTime = value.Equals(0) ? value * 1000 : value * 60 * 1000;
            }
            if (int.TryParse(txt_StopByCounts.Text, out value))
            {
                staticStopCriteria.nTotalKCounts = value;
            }
            // Fixed at two, matching the two detector entries appended below.
            detectorImageParam.nDetectorNumber = 2;

            ComboBoxItem customEnergy = cbx_EnergySessions.SelectedItem as ComboBoxItem;   //能窗
            ComboBoxItem cusEnergyset = cbx_EnergySet.SelectedItem as ComboBoxItem;         //能窗设置
            // The session and the set are stored by their displayed names, which SetParams later
            // compares with item contents.
            detectorImageParam.strEnergySession = customEnergy.Content.ToString();
            staticStopCriteria.strReachOnEnergySet = cusEnergyset.Content.ToString();

            ComboBoxItem comSel = cbx_Collimator.SelectedItem as ComboBoxItem;
            NM_CollimatorParam pCollimator = comSel.Tag as NM_CollimatorParam;
            // A Tag that is not an NM_CollimatorParam leaves nCollID and strCollName as they were
            // passed in.
            if (pCollimator != null)
            {
                detectorImageParam.nCollID = pCollimator.shCollID;
                detectorImageParam.strCollName = pCollimator.strCollName;
            }

            ComboBoxItem comSel1 = cbx_DetectorMode.SelectedItem as ComboBoxItem;
            locationScanParam.eDetectorMode = (NovelScanLocationParam.GantryDetectorMode)comSel1.Tag;
            //探头条件
            staticStopCriteria.eReachOnDetector = (NovelStaticScanStopCriteria.CountsReachOnDetectorType)cbx_Reached.SelectedValue;
            //SPECT中的探头
            NovelDetectorImaging.NovelSingleDetectorInfo one = new NovelDetectorImaging.NovelSingleDetectorInfo();
            NovelDetectorImaging.NovelSingleDetectorInfo two = new NovelDetectorImaging.NovelSingleDetectorInfo();
            // Both branches set the first-detector index and the view ID from otherControl; only
            // bDetectorUsed follows the check box. The entry is appended, so a list that already
            // holds entries grows by two on each call.
            if (chk_DetOne.IsChecked == true)
            {
                one.eDetectorIndex = NovelDetectorImaging.NovelDetectorIndex.NDI_First_Detector;
                one.bDetectorUsed = true;
                one.strDetViewID = otherControl.TextBox_detector1.Text;
            }
            else
            {
                one.eDetectorIndex = NovelDetectorImaging.NovelDetectorIndex.NDI_First_Detector;
                one.bDetectorUsed = false;
                one.strDetViewID = otherControl.TextBox_detector1.Text;
            }
            detectorImageParam.vecSingleDetectorInfo.Add(one);

            // Same rule for the second detector, with its view ID taken from TextBox_detector2.
            if (chk_DetTwo.IsChecked == true)
            {
                two.eDetectorIndex = NovelDetectorImaging.NovelDetectorIndex.NDI_Second_Detector;
                two.bDetectorUsed = true;
                two.strDetViewID = otherControl.TextBox_detector2.Text;
            }
            else
            {
                two.eDetectorIndex = NovelDetectorImaging.NovelDetectorIndex.NDI_Second_Detector;
                two.bDetectorUsed = false;
                two.strDetViewID = otherControl.TextBox_detector2.Text;
            }
            detectorImageParam.vecSingleDetectorInfo.Add(two);

            // Pan offsets accept only whole numbers: "12" sets dPanX to 12, while "1.5" leaves the
            // incoming value.
            if (int.TryParse(txt_DPanX.Text, out value))
            {
                detectorImageParam.dPanX = value;
            }
            if (int.TryParse(txt_DPanY.Text, out value))
            {
                detectorImageParam.dPanY = value;
            }

            // Convert.ToSingle parses the zoom text using the current culture's number format.
            detectorImageParam.dZoom = Convert.ToSingle(cbx_dZoom.SelectedValue);

            // The length check skips text without '*'; otherwise both parts go through
            // Convert.ToInt32, so "256*256" sets both matrix sizes to 256.
            string[] matrixlist = cbx_Matrix.Text.Split('*');
            if (matrixlist != null && matrixlist.Count() > 1)
            {
                detectorImageParam.nMatrixX = Convert.ToInt32(matrixlist[0]);
                detectorImageParam.nMatrixY = Convert.ToInt32(matrixlist[1]);
            }

            string[] fovlist = cbx_Fov.Text.Split('*');
            if (fovlist != null && fovlist.Count() > 1)
            {
                detectorImageParam.dMaskFovX = Convert.ToInt32(fovlist[0]);
                detectorImageParam.dMaskFovY = Convert.ToInt32(fovlist[1]);
            }

            // Unlike the pan and stop fields, this parse has no fallback, so text that is not a
            // number throws FormatException.
            locationScanParam.dStartingAngle = double.Parse(cbx_Rotation.Text);

            detectorImageParam.bUseEnergyCorr = Convert.ToBoolean(chk_Entergy.IsChecked);
            detectorImageParam.bUseLinearCorr = Convert.ToBoolean(chk_Linear.IsChecked);
            detectorImageParam.bUseFloodCorr = Convert.ToBoolean(chk_Uniformity.IsChecked);

            genenralScanParam.bListModeAcqSyn = Convert.ToBoolean(chk_ListMode.IsChecked);
            // Reaching this line always yields true; a failure shows up as an exception rather
            // than as false.
            return true;
        }

        /// <summary>
        /// Restores the controls from the structures; each lookup loop that finds no matching item
        /// leaves that box's selection unchanged.
        /// </summary>
        public bool SetParams(NovelSPECTAcqDefine.NovelScanLocationParam locationScanParam,
            NovelSPECTAcqDefine.NovelDetectorImaging detectorImageParam,
            NovelSPECTAcqDefine.NovelGeneralScanParam genenralScanParam,
            NovelSPECTAcqDefine.NovelStaticScanStopCriteria staticStopCriteria)
        {
            rbt_StopOnTime.IsChecked = staticStopCriteria.bStopOnTime;
            rbt_StopByCounts.IsChecked = staticStopCriteria.bStopByCounts;
            // Integer division turns milliseconds back into minutes: 300000 shows 5, and 90000
            // shows 1 because the remainder is dropped.
            txt_StopOnTime.Text = (staticStopCriteria.nTotalTime / 60000).ToString();
            txt_StopByCounts.Text = staticStopCriteria.nTotalKCounts.ToString();

            ///根据对比设置到采集中
            foreach (ComboBoxItem cbi in cbx_EnergySessions.Items)
            {
                if (cbi.Content.ToString() == detectorImageParam.strEnergySession)
                {
                    cbx_EnergySessions.SelectedItem = cbi;
                    break;
                }
            }

            foreach (ComboBoxItem cbi in cbx_EnergySet.Items)
            {
                if (cbi.Content.ToString() == staticStopCriteria.strReachOnEnergySet)
                {
                    cbx_EnergySet.SelectedItem = cbi;
                    break;
                }
            }

            // Selects the cbx_Reached item whose ID equals the enum's int value.
            cbx_Reached.SelectedValue = Convert.ToInt32(staticStopCriteria.eReachOnDetector);


            foreach (ComboBoxItem cbi in cbx_Collimator.Items)
            {
                NovelSPECTAcqDefine.NM_CollimatorParam pCollimator = cbi.Tag as NovelSPECTAcqDefine.NM_CollimatorParam;
                // Collimators are matched by shCollID alone; the stored name is not compared.
                if (pCollimator != null && pCollimator.shCollID == detectorImageParam.nCollID)
                {
                    cbx_Collimator.SelectedItem = cbi;
                    break;
                }
            }

            foreach (ComboBoxItem cbi in cbx_DetectorMode.Items)
            {

                if ((NovelScanLocationParam.GantryDetectorMode)(cbi.Tag) == locationScanParam.eDetectorMode)
                {
                    cbx_DetectorMode.SelectedItem = cbi;
                    break;
                }
            }

            // Entries are matched by detector index; entries with any other index are ignored, and
            // when two share an index the later one wins.
            foreach (NovelDetectorImaging.NovelSingleDetectorInfo DetInfo in detectorImageParam.vecSingleDetectorInfo)
            {
                if (DetInfo.eDetectorIndex == NovelDetectorImaging.NovelDetectorIndex.NDI_First_Detector)
                {
                    chk_DetOne.IsChecked = DetInfo.bDetectorUsed;
                    otherControl.TextBox_detector1.Text = DetInfo.strDetViewID;
                }
                else if(DetInfo.eDetectorIndex == NovelDetectorImaging.NovelDetectorIndex.NDI_Second_Detector)
                {
                    chk_DetTwo.IsChecked = DetInfo.bDetectorUsed;
                    otherControl.TextBox_detector2.Text = DetInfo.strDetViewID;
                }
            }

            // Setting Text selects the item with that display text, so a starting angle of 90
            // selects "90".
            cbx_Rotation.Text = locationScanParam.dStartingAngle.ToString();
            txt_DPanX.Text = detectorImageParam.dPanX.ToString();
            txt_DPanY.Text = detectorImageParam.dPanY.ToString();
            // Matched against Disc, so a saved dZoom of 1.5 selects "1.5".
            cbx_dZoom.SelectedValue = detectorImageParam.dZoom.ToString();
            // Rebuilds the "X*Y" form that GetParams splits, so 128 and 128 give "128*128".
            cbx_Matrix.Text = detectorImageParam.nMatrixX.ToString() + "*" + detectorImageParam.nMatrixY.ToString();
            cbx_Fov.Text = detectorImageParam.dMaskFovX.ToString() + "*" + detectorImageParam.dMaskFovY.ToString();


            // These boxes mirror the correction and list-mode flags that GetParams reads.
            chk_Entergy.IsChecked = detectorImageParam.bUseEnergyCorr;
            chk_Linear.IsChecked = detectorImageParam.bUseLinearCorr;
            chk_Uniformity.IsChecked = detectorImageParam.bUseFloodCorr;
            chk_ListMode.IsChecked = genenralScanParam.bListModeAcqSyn;
            return true;
        }
        #endregion
    }
}
