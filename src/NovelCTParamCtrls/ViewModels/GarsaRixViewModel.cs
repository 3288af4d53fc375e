/*
 * Drives a CT protocol list for a WPF view. AddCTProtocol builds entries from CTParam.Protocols by
 * matching each one to a template in initProtocols by protocol type, ignoring case. TOPO entries
 * are filtered or kept depending on IsCTLocationModel, and every non-TOPO entry gets a scan scope.
 * Insert and remove commands edit the single garsaRixs collection that Protocols exposes, and
 * every selection change goes through the SelectProtocolItem setter. Collimator-opening and
 * image-thickness changes rebuild the option lists held by the selected item from fixed
 * string-keyed tables, keeping the chosen thickness and mirroring values into the axial and
 * helical protocol data.
 */
using Novel.CommonUtil.Helpers;
using NovelCT;
using NovelLogManagement;
using NovelSCRC;
using NovelSPECTAcqDefine;
using LanbeFen.MainParamCtrls.Data;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.Models;
using NovelCTProtocol = LanbeFen.TelneRenParamCtrls.TelneRenProtocol;
using LanbeFen.NovelCTParamCtrls.Views;
using NovelSPECTScanGeneralControl;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;

namespace LanbeFen.NovelCTParamCtrls.ViewModels
{
    [XmlRoot("NovelCTSeriesInfo")]
    public partial class GarsaRixViewModel : BaseViewModel
    {
        private NovelSCRCImpl novelSCRC;
        /// <summary>
        /// Backing store for Protocols. The add, insert and remove methods edit this collection
        /// directly, so the view sees the same object either way.
        /// </summary>
        private ObservableCollection<GarsaRixs> garsaRixs;
        public NovelCTInsertProtocolViewModel ProtocolViewModel { get; set; } = new NovelCTInsertProtocolViewModel();
        /// <summary>
        /// Template protocols searched by AddCTProtocol. The first entry whose upper-cased
        /// ProtocolType equals the incoming protocolType is used.
        /// </summary>
        ObservableCollection<GarsaRixs> initProtocols;
        ObservableCollection<GarsaRixs> initProtocolsSource;
        private ObservableCollection<NovelValue> protocolReconNames;
        private ObservableCollection<NovelValue> rconNames = new ObservableCollection<NovelValue>();
        /// <summary>
        /// Starts at the field default, but the constructor overwrites it with the configured
        /// CTBedMoveOffset, so the default holds only during construction.
        /// </summary>
        public float TableToCTScanPlane { get { return _TableToCTScanPlane; } set { _TableToCTScanPlane = value; } }
        private float _TableToCTScanPlane = 452.6f;
        /// <summary>
        /// 重建命名
        /// </summary>
        private string reconName;
        public Action<GarsaRixs> ProtocolChanged;
        /// <summary>
        /// Written as an XML array element named Protocols inside the NovelCTSeriesInfo root.
        /// </summary>
        [XmlArray("Protocols")]
        public ObservableCollection<GarsaRixs> Protocols
        {
            get => garsaRixs;
            set
            {
                garsaRixs = value;
                // Runs on every assignment, including reassigning the collection already held,
                // before the change notification is raised. OnRemoveCtrl relies on this to refresh
                // the count after removing an item.
                GetNoTOPOProtocolCount();
                OnPropertyChanged("Protocols");
            }
        }
        public string ReconName
        {
            get => reconName;
            set
            {
                reconName = value;
                OnPropertyChanged("ReconName");
            }
        }
        public ObservableCollection<NovelValue> ProtocolReconNames
        {
            get => protocolReconNames;
            set
            {
                protocolReconNames = value;
                OnPropertyChanged("ProtocolReconNames");
            }
        }
        private GarsaRixs selectProtocolItem;
        /// <summary>
        /// Every assignment runs the change, selection and unscanned-state updates, even when the
        /// same item is set again. What they put into the data copies stays out of the protocol.
        /// </summary>
        public GarsaRixs SelectProtocolItem
        {
            get => selectProtocolItem;
            set
            {
                selectProtocolItem = value;
                IsSelectProtocol = true;
                fillingCopies = true;
                ChangeProtocol(selectProtocolItem);
                SelectProtocolItemChanged(selectProtocolItem);
                // When the selection is cleared, the null-conditional passes null here instead of
                // an upper-cased type.
                UpdateUnScanedSate(selectProtocolItem?.ProtocolType.ToUpper());
                OnPropertyChanged("SelectProtocolItem");
                fillingCopies = false;
            }
        }

        private bool isPopOpen;
        public bool IsPopOpen
        {
            get => isPopOpen;
            set
            {
                isPopOpen = value;
                OnPropertyChanged("IsPopOpen");
            }
        }

        private bool isScanTypeSelected;

        private bool isShowWarmHeatStorage = false;
        private EvHeatStorage HeatStorageInfo { get; set; }
        private bool isSelectCTParameterTypeItem;

        /// <summary>
        /// Setting this raises no change notification, so bound controls do not see it update.
        /// </summary>
        public bool IsSelectCTParameterTypeItemItem { get => isSelectCTParameterTypeItem; set { isSelectCTParameterTypeItem = value; } }
        private bool isSelectProtocol;
        private bool isLocalizer;
        NovelCTParameterType selectTypeItem;
        private object activityScanParam;
        private object ActivityAction;
        /// <summary>
        /// Any assignment, even null, sets the type-selected flag to true, and nothing here sets it
        /// back to false.
        /// </summary>
        public NovelCTParameterType SelectTypeItem
        {
            get => selectTypeItem;
            set
            {
                selectTypeItem = value;
                IsSelectCTParameterTypeItemItem = true;
            }
        }

        /// <summary>
        /// This flag also raises no change notification when set.
        /// </summary>
        public bool IsScanTypeSelected
        {
            get => isScanTypeSelected;
            set
            {
                isScanTypeSelected = value;

            }
        }

        public bool IsLocalizer
        {
            get => isLocalizer;
            set
            {
                isLocalizer = value;
                OnPropertyChanged("IsLocalizer");
            }
        }

        public object ActivityScanParam { get => activityScanParam; set => activityScanParam = value; }

        private bool isCTLocationModel;
        public bool IsCTLocationModel
        {
            get => isCTLocationModel;
            set
            {
                isCTLocationModel = value;
                OnPropertyChanged("IsCTLocationModel");
            }
        }

        private bool isShowWarmupNotice;
        public bool IsShowWarmupNotice
        {
            get => isShowWarmupNotice;
            set
            {
                isShowWarmupNotice = value;
                OnPropertyChanged("IsShowWarmupNotice");
            }
        }
        public bool IsShowWarmHeatStorge
        {
            get => isShowWarmHeatStorage;
            set
            {
                isShowWarmHeatStorage = value;
                OnPropertyChanged("IsShowWarmHeatStorge");
            }
        }

        private bool isTermWarmup;
        public bool IsTermWarmup
        {
            get => isTermWarmup;
            set
            {
                isTermWarmup = value;
                OnPropertyChanged("IsTermWarmup");
            }
        }
        /// <summary>
        /// Initial warmup button state: the terminate button starts hidden and the cancel button
        /// starts visible.
        /// </summary>
        Visibility termWarmup = Visibility.Hidden;
        Visibility cancelWarmup = Visibility.Visible;


        public Visibility TermWarmupVisibility
        {
            get => termWarmup;
            set
            {
                termWarmup = value;
                OnPropertyChanged("TermWarmupVisibility");
            }
        }

        public Visibility CancelWarmupVisibility
        {
            get => cancelWarmup;
            set
            {
                cancelWarmup = value;
                OnPropertyChanged("CancelWarmupVisibility");
            }
        }
        private string warmupHeatStorage;
        public string WarmupHeatStorage
        {
            get => warmupHeatStorage;
            set
            {
                warmupHeatStorage = value;
                OnPropertyChanged("WarmupHeatStorage");
            }
        }

        /// <summary>
        /// Starts true, meaning no CT scan is running, until something sets it otherwise.
        /// </summary>
        private bool isCTUnScaning = true;
        public bool IsCTUnScaning
        {
            get => isCTUnScaning;
            set
            {
                isCTUnScaning = value;
                OnPropertyChanged("IsCTUnScaning");
            }
        }

        private bool isWarmupEnable = true;
        public bool IsWarmupEnable
        {
            get => isWarmupEnable;
            set
            {
                isWarmupEnable = value;
                OnPropertyChanged("IsWarmupEnable");
            }
        }

        private GarsaRixs tempTOPO;
        private Action<GarsaRixs> VerifyTaskStateAction;
        private ObservableCollection<GarsaRixs> noTOPOProtocols;
        private int noProtoclsCount;

        public ICommand AddCommand { get; set; }
        public ICommand RemoveCommand { get; set; }
        public ICommand InsertCommand { get; set; }
        public ICommand RefreshProtocolCommand { get; set; }
        public ICommand ChangeCollimatorOpeningCommand { get; set; }
        public ICommand ChangeHelicalCollimatorOpeningCommand { get; set; }
        public ICommand ChangeHelicalImageThicknessCommand { get; set; }
        public ICommand ChangeScanSpeedCommand { get; set; }
        public ICommand ChangeScanOrientationCommand { get; set; }
        public ICommand UpdateCTScopePositionCommand { get; set; }
        public ICommand CalcScanPositionCommand { get; set; }
        public ICommand CalcNumberOfAcqCommand { get; set; }
        public ICommand UpdateReconPositionCommand { get; set; }
        public ICommand ConfirmWarmupCommand { get; set; }

        public ICommand CancelWarmupCommand { get; set; }

        public ICommand TermWarmupCommand { get; set; }

        private double newImageThickness = 0;
        double tempStart = 0;
        double tempEnd = 0;
        double tempImageThickness = 0;
        double oldImageThickness = 0;
        bool ret = false;
        /// <summary>
        /// One protocol object of each scan and recon kind is created per view model and held for
        /// its whole lifetime.
        /// </summary>
        private NovelCTProtocol.TopoScanProtocol topoScanProtocol = new NovelCTProtocol.TopoScanProtocol();
        private NovelCTProtocol.AxialScanProtocol axialScanProtocol = new NovelCTProtocol.AxialScanProtocol();
        private NovelCTProtocol.HelicalScanProtocol helScanProtocol = new NovelCTProtocol.HelicalScanProtocol();
        private NovelCTProtocol.TopoReconProtocol topoReconProtocol = new NovelCTProtocol.TopoReconProtocol();
        private NovelCTProtocol.AxialReconProtocol axialReconProtocol = new NovelCTProtocol.AxialReconProtocol();
        private NovelCTProtocol.HelicalReconProtocol heliReconProtocol = new NovelCTProtocol.HelicalReconProtocol();
        private NovelScanInfomationGroup infoGroup = new NovelScanInfomationGroup();
        private List<NovelScanTimingGroup> timingGroups = new List<NovelScanTimingGroup>();
        private List<NovelScanParameter> mainParams = new List<NovelScanParameter>();

        UserControl clusterCtrl;
        UserControl reconCtrl;
        public NovelCTScanParam CTParam { get; set; }
        private NovelScanProtocol scanProtocol;
        private List<NovelScanSeries> scanSeries;
        private List<NovelScanParameter> seriesParams;
        private List<NovelScanParameter> clusterParams;
        private List<NovelScanParameter> reconParams;
        private List<NovelScanParameter> reFormatParams;
        private List<NovelScanRecon> lstRecons;
        private List<NovelScanCluster> lstCluster;
        private List<NovelScanReformat> lstReformats;

        private bool isUnScanned;
        private Action<NovelImageInfo> ShowCTImageAction;
        private Action<ScanTaskProcessInfo> TaskProcessInfo;
        private float currentTableHzPositon;
        private NovelCTSeriesInfo novelSeries;
        private GarsaRixs protocolSession;

        private string dataPath = NovelSPECTAcqCTConfig.pixelDataPath;
        private bool isErrorMsg = false;
        private bool isEvStop = false;
        private int connectResult = -1;
        /// <summary>
        /// Read once per instance from the platform configuration. The MPH path below is the
        /// configured relative path joined to the application base directory.
        /// </summary>
        private string dcmFilePath = NovelMedicalPlatformConfigNS.NovelMedicalPlatformConfig.Instance().GetConfigValue("SystemConfig\\DICOMOutPutPath");
        private string dcmForMPHPath = AppDomain.CurrentDomain.BaseDirectory + NovelMedicalPlatformConfigNS.NovelMedicalPlatformConfig.Instance().GetConfigValue("SystemConfig\\CTSystemConfig\\CTDICOMFilePath");

        /// <summary>
        /// The order is commands first, then the SCRC setup, then the bed offset from
        /// configuration, which replaces the default in _TableToCTScanPlane.
        /// </summary>
        public GarsaRixViewModel()
        {
            InitCommand();
            InitCTSCRC();
            _TableToCTScanPlane = (float)NovelMedicalPlatformConfigNS.NovelMedicalPlatformConfig.Instance().GetConfigValueDouble("SystemConfig\\CTSystemConfig\\CTBedMoveOffset");

        }
        /// <summary>
        /// Opens the popup flag on the selected protocol. Does nothing when no protocol is
        /// selected.
        /// </summary>
        private void OnAddProtocolCtrl()
        {
            if (SelectProtocolItem != null)
            {
                SelectProtocolItem.IsPopOpen = true;
            }
        }

        private void OnRefreshProtocol()
        {
            AddCTProtocol();
        }
        /// <summary>
        /// Each incoming protocol is passed, together with its matched template, through
        /// JsonHelper.Convert and then ConvertToGarsaRixs. The list then fills in one of two ways.
        /// If Protocols already has items, each result is appended, and non-TOPO results get a scan
        /// scope right away. If not, everything is added first, TOPO entries are filtered out
        /// afterwards, and scopes are added for the whole list. Either way, the first protocol is
        /// selected at the end.
        /// </summary>
        private void AddCTProtocol()
        {
            // When CTParam.Protocols is null, no entries are built, but the final selection of the
            // first protocol still runs.
            if (CTParam.Protocols != null)
            {
                if (Protocols?.Count > 0)
                {
                    foreach (var item in CTParam.Protocols)
                    {
                        var defProtocol = initProtocols.Where(p => p.ProtocolType.ToUpper() == item.protocolType.ToUpper()).FirstOrDefault();
                        var garsaRix = ConvertToGarsaRixs(JsonHelper.Convert<GarsaRixs>(defProtocol), item);
                        // Outside CT location mode, TOPO protocols are never appended. In location
                        // mode they are appended but still get no scan scope below.
                        if (!IsCTLocationModel)
                        {
                            if (garsaRix.ProtocolType.ToUpper() != "TOPO")
                            {
                                Protocols.Add(garsaRix);
                            }
                        }
                        else
                        {
                            Protocols.Add(garsaRix);
                        }

                        if (garsaRix.ProtocolType.ToUpper() != "TOPO")
                        {
                            InsertCTScanScope(garsaRix);
                        }
                    }
                }
                else
                {
                    foreach (var item in CTParam.Protocols)
                    {
                        var defProtocol = initProtocols.Where(p => p.ProtocolType.ToUpper() == item.protocolType.ToUpper()).FirstOrDefault();
                        var garsaRix = ConvertToGarsaRixs(JsonHelper.Convert<GarsaRixs>(defProtocol), item);
                        Protocols.Add(garsaRix);
                    }

                    // Outside location mode, TOPO entries are removed after the fact. The i--
                    // re-checks the index an item shifted into. For [TOPO, TOPO, AXIAL], index 0
                    // is removed twice in a row and AXIAL stays.
                    if (!IsCTLocationModel)
                    {
                        for (int i = 0; i < Protocols.Count; i++)
                        {
                            if (Protocols[i].ProtocolType.ToUpper() == "TOPO")
                            {
                                Protocols.RemoveAt(i--);
                            }
                        }
                    }

                    // In this branch the list started empty, so every remaining non-TOPO entry is
                    // newly built and gets its scan scope here.
                    foreach (var item in Protocols)
                    {
                        if (item.ProtocolType.ToUpper() != "TOPO")
                        {
                            InsertCTScanScope(item);
                        }
                    }
                }
                
            }
            // Assigning through the property runs the full selection chain: ChangeProtocol,
            // SelectProtocolItemChanged and the unscanned-state update. An empty list selects
            // null.
            SelectProtocolItem = Protocols?.FirstOrDefault();
            
        }
        /// <summary>
        /// Removes the selected protocol and its scan scope, then moves the selection to the last
        /// remaining protocol, not to a neighbour. For example, removing the middle of three items
        /// selects the new item at index 1, which is the old third one. Removing the only item
        /// selects null.
        /// </summary>
        private void OnRemoveCtrl()
        {
            if (SelectProtocolItem != null)
            {
                // The index is taken before the scope is removed, while the item is certainly
                // still in the list.
                int index = garsaRixs.IndexOf(SelectProtocolItem);
                RemoveCTScanScopeByTag(SelectProtocolItem);
                garsaRixs.RemoveAt(index);
                // This reassigns the same collection so the Protocols setter recounts non-TOPO
                // entries and notifies the view.
                Protocols = garsaRixs;
                SelectProtocolItem = Protocols.Count > 0 ? Protocols[garsaRixs.Count - 1] : null;
            }
        }
        /// <summary>
        /// Marks the selected protocol's popup open, then shows a modal insert dialog built from
        /// it. The dialog reports its choice through the OnInsertProtocol(NovelCTParameterType)
        /// overload, which is registered before ShowDialog blocks.
        /// </summary>
        private void OnInsertProtocol()
        {
            if (SelectProtocolItem != null)
            {
                SelectProtocolItem.IsPopOpen = true;
                NovelCTInsertProtocol insertProtocol = new NovelCTInsertProtocol(SelectProtocolItem);
                insertProtocol.viewModel.SelectItem(OnInsertProtocol);
                insertProtocol.ShowDialog();
            }
        }
        /// <summary>
        /// Inserts the chosen protocol directly after the selected one. For example, a selection at
        /// index 2 puts the new item at index 3. If the selection is not in garsaRixs, IndexOf
        /// gives -1 and the item goes to the front. The new item does not become the selection.
        /// </summary>
        private void OnInsertProtocol(NovelCTParameterType selectItem)
        {
            if (SelectProtocolItem != null && selectItem.SelectProtocolItem != null)
            {
                int index = garsaRixs.IndexOf(SelectProtocolItem);
                garsaRixs.Insert(index + 1, selectItem.SelectProtocolItem);
                // A scan scope is added only while a CT scan widget exists. The scan flags are
                // cleared first, so the inserted protocol enters the scope in a not-started state.
                if (this.CurrentCTScanWidget != null)
                {
                    selectItem.SelectProtocolItem.IsEndScan = selectItem.SelectProtocolItem.IsScanning = false;
                    InsertCTScanScope(selectItem.SelectProtocolItem);
                }
                UpdateUnScanedSate(selectItem.SelectProtocolItem.ProtocolType);
                RefreshData();
            }
        }

        /// <summary>
        /// After the axial collimator opening changes, this rebuilds the axial thickness list and
        /// the feed list, and sets Feed equal to the opening. For an opening of 10, the thickness
        /// options are 0.625 to 10, the feeds are [10, 0] and Feed is 10. The scan position is then
        /// recalculated.
        /// </summary>
        private void OnChangeImageThiness()
        {
            if (SelectProtocolItem != null)
            {
                // The current thickness is saved first and written back after the lists are
                // replaced, so the chosen value survives whatever replacing the option lists does
                // to it.
                float oldImageThickness = SelectProtocolItem.ReconData.ImageThickness;
                SelectProtocolItem.ReconData.AxialScanThickness = GetAxialImageThiness(SelectProtocolItem.ClusterData.CollimatorOpening);
                SelectProtocolItem.ClusterData.Feeds = GetFeets(SelectProtocolItem.ClusterData.CollimatorOpening);
                SelectProtocolItem.ClusterData.Feed = SelectProtocolItem.ClusterData.CollimatorOpening;
                // The new feed is mirrored into AxialProtocolData so the protocol data matches the
                // selected item.
                AxialProtocolData.Feed = SelectProtocolItem.ClusterData.Feed;
                SelectProtocolItem.ReconData.ImageThickness = oldImageThickness;
                CalcScanPosition();
            }
        }

        /// <summary>
        /// Returns two feed options, the collimator opening itself and 0. Matching uses the float's
        /// string form, so only openings printing as 1.25, 5, 10 or 20 produce a list. Any other
        /// value returns null.
        /// </summary>
        private List<NovelValue> GetFeets(float collimatorOpening)
        {
            List<NovelValue> imageThinesss = null;
            switch (collimatorOpening.ToString())
            {
                case "1.25":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="1.25",Value="1.25"},
                        new NovelValue{Name="0",Value="0"}
                    };
                    break;
                case "5":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="5",Value="5"},
                        new NovelValue{Name="0",Value="0"}
                    };
                    break;
                case "10":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="10",Value="10"},
                        new NovelValue{Name="0",Value="0"}
                    };
                    break;
                case "20":
                    imageThinesss = new List<NovelValue>
                    {
                       new NovelValue{Name="20",Value="20"},
                        new NovelValue{Name="0",Value="0"}
                    };
                    break;
            }
            return imageThinesss;
        }
        /// <summary>
        /// Axial thickness options depend on the collimator opening. 1.25 gives 0.625 and 1.25, 5
        /// gives only 5, 10 gives five values from 0.625 to 10, and 20 gives four values from 1.25
        /// to 10. Other openings return null.
        /// </summary>
        private List<NovelValue> GetAxialImageThiness(float collimatorOpening)
        {
            List<NovelValue> imageThinesss = null;
            switch (collimatorOpening.ToString())
            {
                case "1.25":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="0.625",Value="0.625"},
                        new NovelValue{Name="1.25",Value="1.25"}
                    };
                    break;
                case "5":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="5",Value="5"}
                    };
                    break;
                case "10":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="0.625",Value="0.625"},
                        new NovelValue{Name="1.25",Value="1.25"},
                        new NovelValue{Name="2.5",Value="2.5"},
                        new NovelValue{Name="5",Value="5"},
                        new NovelValue{Name="10",Value="10"}
                    };
                    break;
                case "20":
                    imageThinesss = new List<NovelValue>
                    {
                       new NovelValue{Name="1.25",Value="1.25"},
                       new NovelValue{Name="2.5",Value="2.5"},
                       new NovelValue{Name="5",Value="5"},
                       new NovelValue{Name="10",Value="10"}
                    };
                    break;
            }
            return imageThinesss;
        }
        /// <summary>
        /// Helical thickness options exist only for openings 10 and 20, and in both 10 comes first
        /// in the list. Opening 20 omits 0.625. Openings such as 1.25 or 5 return null.
        /// </summary>
        private List<NovelValue> GetHelicalImageThiness(float collimatorOpening)
        {
            List<NovelValue> imageThinesss = null;
            switch (collimatorOpening.ToString())
            {
                case "10":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="10",Value="10"},
                        new NovelValue{Name="0.625",Value="0.625"},
                        new NovelValue{Name="1.25",Value="1.25"},
                        new NovelValue{Name="2.5",Value="2.5"},
                        new NovelValue{Name="5",Value="5"},
                        new NovelValue{Name="7.5",Value="7.5"},
                    };
                    break;
                case "20":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="10",Value="10"},
                        new NovelValue{Name="1.25",Value="1.25"},
                        new NovelValue{Name="2.5",Value="2.5"},
                        new NovelValue{Name="5",Value="5"},
                        new NovelValue{Name="7.5",Value="7.5"},
                    };
                    break;
            }
            return imageThinesss;
        }
        /// <summary>
        /// This rebuilds only the helical thickness list and restores the previously chosen
        /// thickness afterwards. Unlike the axial path, it sets no feed and does not recalculate
        /// the scan position.
        /// </summary>
        private void OnChangeHelicalImageThiness()
        {
            if (SelectProtocolItem != null)
            {
                float oldImageThickness = SelectProtocolItem.ReconData.ImageThickness;
                SelectProtocolItem.ReconData.HelicalScanThickness = GetHelicalImageThiness(SelectProtocolItem.ClusterData.CollimatorOpening);
                SelectProtocolItem.ReconData.ImageThickness = oldImageThickness;
            }
        }
        /// <summary>
        /// The spacing options are rebuilt from the current image thickness, and the recon
        /// increment is reset to equal the thickness. For a thickness of 5, the options are [5,
        /// 2.5] and the increment becomes 5. The increment is also mirrored into
        /// HelicalReconProtoData.
        /// </summary>
        private void OnChangeHelicalInterlamellarSpacing()
        {
            if (SelectProtocolItem != null)
            {
                SelectProtocolItem.ReconData.InterlamellarSpacings = GetHelicalInterlamellarSpacing(SelectProtocolItem.ReconData.ImageThickness);
                SelectProtocolItem.ReconData.HelicalReconIncrement = SelectProtocolItem.ReconData.ImageThickness;
                HelicalReconProtoData.HelicalReconIncrement = SelectProtocolItem.ReconData.HelicalReconIncrement;
            }
        }

        /// <summary>
        /// Each thickness maps to itself and roughly half of itself, for example 0.625 to 0.313 and
        /// 7.5 to 3.75. Matching is on the float's string form, so unlisted thicknesses return
        /// null.
        /// </summary>
        private List<NovelValue> GetHelicalInterlamellarSpacing(float imageThiness)
        {
            List<NovelValue> imageThinesss = null;
            switch (imageThiness.ToString())
            {
                case "0.625":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="0.625",Value="0.625"},
                        new NovelValue{Name="0.313",Value="0.313"}
                    };
                    break;
                case "1.25":

                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="1.25",Value="1.25"},
                        new NovelValue{Name="0.625",Value="0.625"}
                    };
                    break;
                case "2.5":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="2.5",Value="2.5"},
                        new NovelValue{Name="1.25",Value="1.25"}
                    };
                    break;
                case "5":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="5",Value="5"},
                        new NovelValue{Name="2.5",Value="2.5"}
                    };

                    break;
                case "7.5":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="7.5",Value="7.5"},
                        new NovelValue{Name="3.75",Value="3.75"}
                    };

                    break;
                case "10":
                    imageThinesss = new List<NovelValue>
                    {
                        new NovelValue{Name="10",Value="10"},
                        new NovelValue{Name="5",Value="5"}
                    };


                    break;
            }
            return imageThinesss;
        }
        /// <summary>
        /// Copies the axial scan speed value into ScanTime unchanged, with no unit conversion.
        /// </summary>
        private void OnChangeScanTime()
        {
            AxialProtocolData.ScanTime = AxialProtocolData.ScanSpeed;
        }
    }
}
