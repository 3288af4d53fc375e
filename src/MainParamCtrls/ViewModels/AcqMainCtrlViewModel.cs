/*
 * Backs the main acquisition-parameter panel. It holds the position, detector, stop-condition and
 * CT sub-models, and the scan type decides which of these exist and which panel sections are
 * shown. SetScanType runs SetVisibility to create the stop-condition and CT models for the type,
 * reloads the patient-position, energy and matrix lists, and rebuilds the angle lists through
 * DetectorModeChanged. Each public GetParams and SetParams overload pairs the shared
 * position/detector step with one stop-condition model, chosen by the criteria type passed in.
 * SetParams first reruns SetScanType, so loaded values land in freshly created models. Command
 * handlers wired in the constructor refresh angle, energy and detector lists as the view changes,
 * and three single-slot callbacks forward CT, protocol and table-position events to whoever
 * registered them.
 */
using NovelSPECTAcqDefine;
using LanbeFen.NovelCTParamCtrls.Command;
using LanbeFen.MainParamCtrls.Data;
using LanbeFen.MainParamCtrls.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace LanbeFen.MainParamCtrls.ViewModels
{
    /// <summary>
    /// Most GetParams and SetParams overloads call their stop-condition model without a null check.
    /// Each overload must therefore be used under a scan type whose SetVisibility case created that
    /// model; otherwise the call fails on a null reference rather than returning false.
    /// </summary>
    public class AcqMainCtrlViewModel : BaseViewModel
    {
        /// <summary>
        /// Only the typed constructor and SetScanType set this, and nearly every switch below reads
        /// it. The private SetParams passes it back into SetScanType, so until one of those two has
        /// run it holds the enum's default value.
        /// </summary>
        private NovelSPECTAcqDefine.NovelScanType scanType;
        /// <summary>
        /// Holds one Visibility flag per panel section. InitCtrls collapses them all, and
        /// SetVisibility turns on only the ones the current scan type uses.
        /// </summary>
        public AcqMainCtrlModel MainCtrlModel { get; set; }

        /// <summary>
        /// Created once in the constructor and kept across scan-type changes. SetScanType only
        /// swaps its patient-position list, and SetVisibility may collapse its contour-tracing or
        /// scan-location parts.
        /// </summary>
        public AcqPositionModel AcqPositionModel { get; set; }

        /// <summary>
        /// Also created once. SetScanType replaces its energy-session and matrix lists, and the
        /// detector handlers and CalcPerDetectorAngle read its Detector1 and Detector2 flags.
        /// </summary>
        public AcqDetectorSetModel AcqDetectorSet { get; set; }

        /// <summary>
        /// Created by SetVisibility for SPECT_STATIC, SPECT_STATIC_HEART,
        /// SPECT_STATIC_HEART_TOMO_FAST, SPECT_STATIC_HEART_TOMO_TestMode and SPECT_DYNAMIC_STATIC.
        /// It stays null until one of those types is set, and a later type change does not clear
        /// it.
        /// </summary>
        public AcqStopConditionGeneralModel StopConditionGeneralModel { get; set; }

        /// <summary>
        /// Created for SPECT_DYNAMIC_WHOLE, SPECT_DYNAMIC_WHOLE_TOMO,
        /// SPECT_DYNAMIC_WHOLE_TOMO_HEART and SPECT_DYNAMIC_GATED_TOMO_WHOLE_BODY. The dynamic
        /// GetParams and SetParams reach the criteria through its AcqStopCondition.
        /// </summary>
        public AcqStopConditionTDViewModel StopConditionTDViewModel { get; set; }

        public AcqStopConditionTDModel StopConditionTDModel { get; set; }

        /// <summary>
        /// Created for SPECT_STATIC_TOMO, SPECT_STATIC_HEART_TOMO and the FAST and TestMode heart
        /// tomo types. DetectorModeChanged, DetectorSelectedChanged and CalcPerDetectorAngle check
        /// it for null before touching any angle.
        /// </summary>
        public AcqStopConditionTGModel StopConditionTGModel { get; set; }

        /// <summary>
        /// Created for SPECT_STATIC_CONTINUOUS_IMAGING and SPECT_STATIC_CONTINUOUS_IMAGING_TOMO;
        /// the whole-body GetParams and SetParams overloads read and write it.
        /// </summary>
        public AcqStopConditionWholeModel StopConditionWholeModel { get; set; }
        /// <summary>
        /// Created for every tomo type and for the CT-section types at the end of the SetVisibility
        /// switch. The dynamic and whole-body overloads reach it with ?., but the two tomo
        /// overloads call it directly.
        /// </summary>
        public AcqCTSetModel AcqCTSet { get; set; }

        /// <summary>
        /// Set by SetScanType and DetectorModeChanged. Only the 180 and 90 angle-orbit modes make
        /// the angle handlers build new lists; any other mode leaves the lists already in the TG
        /// model.
        /// </summary>
        public NovelSPECTAcqDefine.NovelScanLocationParam.GantryDetectorMode CurrentDetectorMode { get; set; }
        /// <summary>
        /// SetScanType replaces this with a new collection on each call and hands that same
        /// instance to AcqPositionModel; the private field itself is not bound.
        /// </summary>
        private ObservableCollection<NovelSPECTAcqDefine.NovelSPECTAcqConfigItem> positionDataSource;
        private ObservableCollection<NovelSPECTAcqDefine.NovelSPECTAcqConfigItem> orientatinDataSource;
        /// <summary>
        /// Rebuilt on each SetScanType from the config's energy sessions and assigned to
        /// AcqDetectorSet.EnergySessionsSource.
        /// </summary>
        private ObservableCollection<NovelSPECTAcqDefine.NovelSPECTAcqConfigItem> energies;
        private NovelStaticScanStopCriteria StaticScanStopCriteria = new NovelStaticScanStopCriteria();
        private bool bChangedValue = false;
        private AcqPositionModel selectedItem;

        public AcqPositionModel SelectedItem
        {
            get { return selectedItem; }
            // Raises PropertyChanged on every set, even when the same item is assigned again.
            set
            {
                selectedItem = value;
                this.OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// The commands are created before the models so every bound ICommand exists from the
        /// start. InitCtrls runs last because it needs MainCtrlModel. The stop-condition and CT
        /// models stay null here, and no position, energy or matrix list is loaded until
        /// SetScanType runs.
        /// </summary>
        public AcqMainCtrlViewModel()
        {
            EnergySelectionChanged = new RelayCommandExc(EnergySelectedChanged);
            DetectorSelectionChanged = new RelayCommandExc(DetectorSelectedChanged);

            DateUnitSelectionChanged = new RelayCommandExc(DateUnitSelectedChanged);
            CTParamControlChanged = new RelayCommandExc(OnCTParamControlChanged);
            ProtocolSourceChanged = new RelayCommandExc(OnProtocolSourceChanged);
            RotationOrientationTypeChanged = new RelayCommandExc(OnRotationOrientationTypeChanged);
            TotalAnglesSelectionChanged = new RelayCommandExc(OnTotalAnglesSelectionChanged);
            CalcTablePositionCommand = new RelayCommandExc(OnCalcTablePositionCommand);
            InputStopTimeCommand = new RelayCommandExc(OnInputStopTimeCommand);

            this.MainCtrlModel = new AcqMainCtrlModel();
            AcqPositionModel = new AcqPositionModel();
            AcqDetectorSet = new AcqDetectorSetModel();
            positionDataSource = new ObservableCollection<NovelSPECTAcqDefine.NovelSPECTAcqConfigItem>();
            orientatinDataSource = new ObservableCollection<NovelSPECTAcqDefine.NovelSPECTAcqConfigItem>();
            energies = new ObservableCollection<NovelSPECTAcqDefine.NovelSPECTAcqConfigItem>();
            InitCtrls();
        }

        /// <summary>
        /// Shows the sections for AcqType, but unlike SetScanType it loads no position, energy or
        /// matrix lists and does not touch CurrentDetectorMode or the angle lists.
        /// </summary>
        public AcqMainCtrlViewModel(NovelSPECTAcqDefine.NovelScanType AcqType) 
            : this()
        {
            this.scanType = AcqType;
            this.SetVisibility(this.scanType);
        }

        //获取当前扫描类型
        public void SetScanType(NovelScanType AcqType, NovelScanLocationParam.GantryDetectorMode detectorMode)
        {
            // The type and mode are stored before SetVisibility and DetectorModeChanged read them.
            this.scanType = AcqType;
            this.CurrentDetectorMode = detectorMode;

            this.SetVisibility(this.scanType);
            // SetVisibility may have put new stop-condition and CT models in place; every binding
            // is told, so the view edits the models that GetParams reads.
            this.OnPropertyChanged(string.Empty);

            // Positions are filtered by both the scan type and the detector mode, while the energy
            // sessions are the full configured set. Each call builds new collections rather than
            // clearing the old ones, so the view only sees the new items once the model properties
            // below are reassigned.
            NovelSPECTAcqDefine.NovelSPECTAcqConfigItem[] pPositions = 
                NovelSPECTAcqDefine.NovelSPECTAcqConfig.Instance.GetPatientPositions(AcqType, detectorMode);
            NovelSPECTAcqDefine.NovelSPECTAcqConfigItem[] pEnergies = NovelSPECTAcqDefine.NovelSPECTAcqConfig.Instance.GetEnergySessions();
            positionDataSource = new ObservableCollection<NovelSPECTAcqDefine.NovelSPECTAcqConfigItem>();

            foreach (NovelSPECTAcqDefine.NovelSPECTAcqConfigItem item in pPositions)
            {
                this.positionDataSource.Add(item);
            }

            energies = new ObservableCollection<NovelSPECTAcqDefine.NovelSPECTAcqConfigItem>();
            foreach (NovelSPECTAcqConfigItem item in pEnergies)
            {
                this.energies.Add(item);
            }

            // Assigning the fresh collections to the models is what exposes them to the view.
            this.AcqPositionModel.PatientPositionsDataSource = this.positionDataSource;
            this.AcqDetectorSet.EnergySessionsSource = energies;


            // Continuous imaging gets three rectangular matrix sizes. Every other type gets the
            // five square sizes from 32*32 to 512*512.
            if (AcqType == NovelScanType.SPECT_STATIC_CONTINUOUS_IMAGING)
            {
                this.AcqDetectorSet.MatrixSource = new List<NovelValue>()
                {
                    new NovelValue(){Name = "256*512" },
                    new NovelValue(){Name = "256*1024" },
                    new NovelValue(){Name = "512*1024" }
                };
            }
            else
            {
                this.AcqDetectorSet.MatrixSource = new List<NovelValue>()
                {
                    new NovelValue(){Name = "32*32" },
                    new NovelValue(){Name = "64*64" },
                    new NovelValue(){Name = "128*128" },
                    new NovelValue(){Name = "256*256" },
                    new NovelValue(){Name = "512*512" }
                };

                // The platform flag is read on every SetScanType call, so a change to it takes
                // effect the next time a scan type is set. When it is true, two larger square
                // sizes are appended.
                bool bQC = NovelMedicalPlatformConfigNS.NovelMedicalPlatformConfig.Instance().GetConfigValueBoolean("SystemConfig\\ScanConfig\\QCScan");
                if (bQC)
                {
                    this.AcqDetectorSet.MatrixSource.Add(new NovelValue() { Name = "1024*1024" });
                    this.AcqDetectorSet.MatrixSource.Add(new NovelValue() { Name = "2048*2048" });
                }
            }            

            // Runs last so the angle lists are rebuilt on the TG model that SetVisibility may just
            // have replaced. The mode is boxed into object here and unboxed again in
            // DetectorModeChanged.
            DetectorModeChanged(CurrentDetectorMode);
        }

        private void InitCtrls()
        {
            if (this.MainCtrlModel != null)
            {
                // One value is written to every section flag, so all sections start hidden.
                // SetVisibility never collapses a MainCtrlModel section, so this starting state is
                // what keeps hidden the sections a type doesn't use.
                var visibility = Visibility.Collapsed;
                this.MainCtrlModel.StopConditionGeneralVisibility = visibility;
                this.MainCtrlModel.StopConditionTDVisibility = visibility;
                this.MainCtrlModel.StopConditionTGVisibility = visibility;
                this.MainCtrlModel.CTSetVisibility = visibility;
                this.MainCtrlModel.StopConditionWholeVisibility = visibility;
                this.MainCtrlModel.CTSetVisibility = visibility;
                this.MainCtrlModel.HeartVisibility = visibility;
                this.MainCtrlModel.IsStartingAngle = visibility;
                this.MainCtrlModel.IsAcqContinousOrDynamicVisibility = visibility;
                this.MainCtrlModel.StopConditionBeatsVisibility = visibility;
            }
        }

        /// <summary>
        /// Maps integer codes 0 to 12 to section sets and models; any other code changes nothing. A
        /// NovelScanType argument binds to the enum overload below, because an enum value doesn't
        /// convert implicitly to int, so this overload runs only when an int is passed. Unlike the
        /// enum overload, it checks MainCtrlModel for null first.
        /// </summary>
        private void SetVisibility(int scanType)
        {
            if (this.MainCtrlModel != null)
            {
                switch (scanType)
                {
                    case 0:
                        this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                        this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                        break;
                    case 1:
                        this.MainCtrlModel.StopConditionTDVisibility = Visibility.Visible;
                        this.AcqPositionModel.ContourTracingVisibility = Visibility.Collapsed;
                        this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                        break;
                    case 2:
                        this.MainCtrlModel.StopConditionTDVisibility = Visibility.Visible;
                        this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                        break;
                    case 3:
                        this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                        this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                        this.MainCtrlModel.HeartVisibility = Visibility.Visible;
                        break;
                    case 4:
                        this.StopConditionWholeModel = new AcqStopConditionWholeModel();
                        this.MainCtrlModel.StopConditionWholeVisibility = Visibility.Visible;
                        break;
                    case 5:
                        this.MainCtrlModel.StopConditionTGVisibility = Visibility.Visible;
                        this.StopConditionTGModel = new AcqStopConditionTGModel();
                        this.MainCtrlModel.IsAcqContinousOrDynamicVisibility = Visibility.Visible;
                        this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                        this.AcqCTSet = new AcqCTSetModel();
                        break;
                    case 6:
                        this.StopConditionTGModel = new AcqStopConditionTGModel();
                        this.AcqCTSet = new AcqCTSetModel();
                        this.MainCtrlModel.StopConditionTGVisibility = Visibility.Visible;
                        this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                        this.MainCtrlModel.StopConditionBeatsVisibility = Visibility.Visible;
                        break;
                    case 7:
                        this.MainCtrlModel.StopConditionWholeVisibility = Visibility.Visible;
                        this.StopConditionWholeModel = new AcqStopConditionWholeModel();
                        this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                        this.AcqCTSet = new AcqCTSetModel();
                        break;
                    case 8:
                        this.MainCtrlModel.StopConditionTDVisibility = Visibility.Visible;
                        this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                        this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                        this.AcqCTSet = new AcqCTSetModel();
                        break;
                    case 9:
                        this.StopConditionTGModel = new AcqStopConditionTGModel();
                        this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                        this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                        this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                        this.MainCtrlModel.IsStartingAngle = Visibility.Visible;
                        this.AcqCTSet = new AcqCTSetModel();
                        break;
                    case 10:
                        this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                        this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                        this.AcqCTSet = new AcqCTSetModel();
                        this.MainCtrlModel.HeartVisibility = Visibility.Visible;
                        this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                        break;
                    case 11:
                        this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                        this.AcqCTSet = new AcqCTSetModel();
                        this.MainCtrlModel.StopConditionTDVisibility = Visibility.Visible;
                        this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                        break;
                    case 12:
                        this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                        this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Each case creates new instances of the stop-condition and CT models it lists, which
        /// discards any earlier instances and their edits, and sets those sections Visible. There
        /// is no null check on MainCtrlModel; both constructors create it before any call can
        /// arrive. Types not listed create nothing.
        /// </summary>
        private void SetVisibility(NovelSPECTAcqDefine.NovelScanType scanType)
        {
            switch (scanType)
            {
                case NovelScanType.SPECT_STATIC:
                    this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                    this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                    break;
                case NovelScanType.SPECT_DYNAMIC_WHOLE:
                    this.MainCtrlModel.StopConditionTDVisibility = Visibility.Visible;
                    // For this type the position model's contour-tracing part is hidden as well.
                    this.AcqPositionModel.ContourTracingVisibility = Visibility.Collapsed;
                    this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                    break;
                case NovelScanType.SPECT_DYNAMIC_WHOLE_TOMO:
                    // Hides the detector choice for this type. The private GetParams forces both
                    // detectors on for it, so what the user sees matches what is sent.
                    this.AcqDetectorSet.DetectorVisiblity = Visibility.Collapsed;
                    this.MainCtrlModel.StopConditionTDVisibility = Visibility.Visible;                    
                    this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                    break;
                case NovelScanType.SPECT_STATIC_HEART:
                    this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                    this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                    this.MainCtrlModel.HeartVisibility = Visibility.Visible;
                    break;
                case NovelScanType.SPECT_STATIC_CONTINUOUS_IMAGING:
                    this.StopConditionWholeModel = new AcqStopConditionWholeModel();
                    this.MainCtrlModel.StopConditionWholeVisibility = Visibility.Visible;
                    // Continuous imaging hides the position model's scan-location part.
                    this.AcqPositionModel.ScanlocationVisibility = Visibility.Collapsed;
                    break;
                case NovelScanType.SPECT_STATIC_TOMO:
                    this.MainCtrlModel.StopConditionTGVisibility = Visibility.Visible;
                    this.StopConditionTGModel = new AcqStopConditionTGModel();
                    this.MainCtrlModel.IsAcqContinousOrDynamicVisibility = Visibility.Visible;
                    this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                    this.AcqCTSet = new AcqCTSetModel(); 
                    break;
                case NovelScanType.SPECT_STATIC_HEART_TOMO:
                    this.StopConditionTGModel = new AcqStopConditionTGModel();
                    this.AcqCTSet = new AcqCTSetModel();
                    this.MainCtrlModel.StopConditionTGVisibility = Visibility.Visible;
                    this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                    this.MainCtrlModel.StopConditionBeatsVisibility = Visibility.Visible;
                    break;
                case NovelScanType.SPECT_STATIC_CONTINUOUS_IMAGING_TOMO:
                    this.MainCtrlModel.StopConditionWholeVisibility = Visibility.Visible;
                    this.StopConditionWholeModel = new AcqStopConditionWholeModel();
                    this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                    this.AcqCTSet = new AcqCTSetModel();
                    break;
                case NovelScanType.SPECT_DYNAMIC_WHOLE_TOMO_HEART:
                    this.MainCtrlModel.StopConditionTDVisibility = Visibility.Visible;
                    this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                    this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                    this.AcqCTSet = new AcqCTSetModel();
                    break;
                // This type and TestMode create both the TG and the general stop models. Their
                // tomo GetParams and SetParams copy the stop values between the general model and
                // the tomo criteria.
                case NovelScanType.SPECT_STATIC_HEART_TOMO_FAST:
                    this.StopConditionTGModel = new AcqStopConditionTGModel();
                    this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                    this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                    this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                    this.MainCtrlModel.IsStartingAngle = Visibility.Visible;
                    this.AcqCTSet = new AcqCTSetModel();
                    break;                
                case NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode:
                    this.StopConditionTGModel = new AcqStopConditionTGModel();
                    this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                    this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                    this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                    this.MainCtrlModel.IsStartingAngle = Visibility.Visible;
                    this.MainCtrlModel.HeartVisibility = Visibility.Visible;
                    this.AcqCTSet = new AcqCTSetModel();
                    break;
                case NovelScanType.SPECT_DYNAMIC_GATED_TOMO_WHOLE_BODY:
                    this.StopConditionTDViewModel = new AcqStopConditionTDViewModel();
                    this.AcqCTSet = new AcqCTSetModel();
                    this.MainCtrlModel.StopConditionTDVisibility = Visibility.Visible;
                    this.MainCtrlModel.CTSetVisibility = Visibility.Visible;
                    break;
                case NovelScanType.SPECT_DYNAMIC_STATIC:
                    this.MainCtrlModel.StopConditionGeneralVisibility = Visibility.Visible;
                    this.StopConditionGeneralModel = new AcqStopConditionGeneralModel();
                    break;
                // These types share one case: they create only the CT model and make no
                // MainCtrlModel section visible.
                case NovelScanType.SPECT_AC:
                case NovelScanType.SPECT_TR:
                case NovelScanType.SPECT_CD:
                case NovelScanType.SPECT_CS:
                case NovelScanType.SPECT_Cone:
                case NovelScanType.Imager:
                case NovelScanType.SPECT_BrainAC:
                    // AcqMainCtrl shows the CT section for these types.
                    this.AcqCTSet = new AcqCTSetModel();
                    break;
                default:
                    break;
            }
        }


        #region Commands
        /// <summary>
        /// Each command is wired in the constructor to a private handler of this class. The setters
        /// are public, so replacing a command from outside detaches that handler.
        /// </summary>
        public ICommand EnergySelectionChanged { get; set; }

        public ICommand DateUnitSelectionChanged { get; set; }

        public ICommand DetectorSelectionChanged { get; set; }

        public ICommand CTParamControlChanged { get; set; }

        public ICommand ProtocolSourceChanged { get; set; }

        public ICommand RotationOrientationTypeChanged { get; set; }

        public ICommand TotalAnglesSelectionChanged { get; set; }
        public ICommand CalcTablePositionCommand { get; set; }
        public ICommand InputStopTimeCommand { get; set; }

        #endregion

        #region get params

        /// <summary>
        /// Reads position and detector values first, then lets the general stop model fill the
        /// static criteria. The general model also receives detectorImageParam by ref, so it can
        /// change what the shared step wrote. Always returns true.
        /// </summary>
        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam,
            ref NovelStaticScanStopCriteria staticScanStopCriteria)
        {
            this.GetParams(ref locationScanParam, ref detectorImageParam);
            this.StopConditionGeneralModel.GetParams(ref staticScanStopCriteria, ref detectorImageParam);

            return true;
        }

        /// <summary>
        /// Same order as the static overload, but the general model receives all three structures
        /// by ref, including the location that the shared step has already filled.
        /// </summary>
        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam,
            ref NovelGatedScanParam gatedScanParam)
        {
            this.GetParams(ref locationScanParam, ref detectorImageParam);
            this.StopConditionGeneralModel.GetParams(ref locationScanParam,ref detectorImageParam, ref gatedScanParam);

            return true;
        }

        /// <summary>
        /// Reads the dynamic criteria through the TD view model's AcqStopCondition, which needs one
        /// of the dynamic whole-body types set. The CT flag and protocol are then written into
        /// fields of the same criteria.
        /// </summary>
        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam,
            ref NovelDynamicScanStopCriteria dynamicScanStopCriteria)
        {
            this.GetParams(ref locationScanParam, ref detectorImageParam);
            this.StopConditionTDViewModel.AcqStopCondition.GetParams(ref dynamicScanStopCriteria);
            // AcqCTSet exists only for the types that show the CT section.
            this.AcqCTSet?.GetParams(ref dynamicScanStopCriteria.bCTEnable, ref dynamicScanStopCriteria.strCTProtocol);

            return true;
        }

        /// <summary>
        /// Needs one of the continuous-imaging types, because only they create
        /// StopConditionWholeModel. The CT values go into the whole-body criteria's own fields.
        /// </summary>
        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam,
            ref NovelWholeBodyScanStopCriteria wholeBodyScanStopCriteria)
        {
            this.GetParams(ref locationScanParam, ref detectorImageParam);
            this.StopConditionWholeModel.GetParams(ref wholeBodyScanStopCriteria);
            this.AcqCTSet?.GetParams(ref wholeBodyScanStopCriteria.bCTEnable, ref wholeBodyScanStopCriteria.strCTProtocol);

            return true;
        }

        /// <summary>
        /// acqScanType is passed through unchanged to the TG model in both branches. Always returns
        /// true.
        /// </summary>
        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam,
            ref NovelGatedTomoScanStopCriteria gatedTomoScanStopCriteria, NovelScanType? acqScanType = null)
        {

            this.GetParams(ref locationScanParam, ref detectorImageParam);
            //心脏做事件法
            if (this.scanType.Equals(NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode))
            {
                // TestMode takes its stop rules from the general model: they are first read into a
                // temporary gated criteria and then copied over the tomo fields.
                NovelGatedScanStopCriteria criteria = new NovelGatedScanStopCriteria();

                StopConditionGeneralModel.GetParams(ref criteria.generalStopCriteria, ref detectorImageParam);
                // The TG model fills the tomo criteria before the copy below. Whatever it wrote to
                // the stop fields is overwritten, and the general model's values are what get
                // returned.
                StopConditionTGModel.GetParams(ref locationScanParam, ref detectorImageParam, ref gatedTomoScanStopCriteria, acqScanType);

                gatedTomoScanStopCriteria.bStopOnTime = criteria.generalStopCriteria.bStopOnTime;
                gatedTomoScanStopCriteria.bStopByCounts = criteria.generalStopCriteria.bStopByCounts;
                // The general model's total time and total kilocounts become the per-angle time
                // and kilocounts. No scaling is applied; a total of 20 is returned as 20 per
                // angle.
                gatedTomoScanStopCriteria.nTimePerAngle = criteria.generalStopCriteria.nTotalTime;
                gatedTomoScanStopCriteria.nKCountsPerAngle = criteria.generalStopCriteria.nTotalKCounts;
                gatedTomoScanStopCriteria.strReachOnEnergySet = criteria.generalStopCriteria.strReachOnEnergySet;
                // The detector choice is carried across two different enum types by its integer
                // value, so both enums must keep the same numbering for the mapping to hold.
                gatedTomoScanStopCriteria.eReachOnDetector = (NovelTomoScanStopCriteria.CountsReachOnDetectorType)
                    Convert.ToInt32(criteria.generalStopCriteria.eReachOnDetector);
                // The beat-based stop settings come straight from the general model's properties
                // rather than from the temporary criteria.
                gatedTomoScanStopCriteria.bStopByAcceptedBeats = StopConditionGeneralModel.IsStopByBeats;
                gatedTomoScanStopCriteria.nStopByAcceptedBeatsPerImage = StopConditionGeneralModel.KBeats;
            }
            else
            {
                StopConditionTGModel.GetParams(ref locationScanParam, ref detectorImageParam, ref gatedTomoScanStopCriteria, acqScanType);
            }
           
            // Called without a null check, so this needs AcqCTSet to exist. All four TG types
            // create it in SetVisibility.
            this.AcqCTSet.GetParams(ref gatedTomoScanStopCriteria);

            return true;
        }
        /// <summary>
        /// acqScanType是当此扫描类型为Gated的时候重新初始化Detector
        /// </summary>
        /// <param name="locationScanParam"></param>
        /// <param name="detectorImageParam"></param>
        /// <param name="tomoScanStopCriteria"></param>
        /// <param name="acqScanType"></param>
        /// <returns></returns>
        public bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam,
            ref NovelTomoScanStopCriteria tomoScanStopCriteria, NovelScanType? acqScanType = null)
        {
            // The existing doc comment explains acqScanType; it is only handed on to the TG model.
            // Always returns true.
            this.GetParams(ref locationScanParam, ref detectorImageParam);
            // Cleared before the models fill the criteria, so a value left over from an earlier
            // use of this struct is only kept if a model writes a new one.
            tomoScanStopCriteria.strReachOnEnergySet = "";

            // The FAST heart type reads its stop values from the general model into a static
            // criteria, then copies them over what the TG model wrote.
            if (this.scanType.Equals(NovelScanType.SPECT_STATIC_HEART_TOMO_FAST))
            {
                NovelStaticScanStopCriteria criteria = new NovelStaticScanStopCriteria();
                StopConditionGeneralModel.GetParams(ref criteria, ref detectorImageParam);
                StopConditionTGModel.GetParams(ref locationScanParam, ref detectorImageParam, ref tomoScanStopCriteria, acqScanType);

                tomoScanStopCriteria.bStopOnTime = criteria.bStopOnTime;
                tomoScanStopCriteria.bStopByCounts = criteria.bStopByCounts;
                // As in the gated overload, totals map one to one onto per-angle values, and the
                // detector enum is converted by its integer value.
                tomoScanStopCriteria.nTimePerAngle = criteria.nTotalTime;
                tomoScanStopCriteria.nKCountsPerAngle = criteria.nTotalKCounts;
                tomoScanStopCriteria.strReachOnEnergySet = criteria.strReachOnEnergySet;
                tomoScanStopCriteria.eReachOnDetector = (NovelTomoScanStopCriteria.CountsReachOnDetectorType)
                    Convert.ToInt32(criteria.eReachOnDetector);
            }
            else
            {
                StopConditionTGModel.GetParams(ref locationScanParam, ref detectorImageParam, ref tomoScanStopCriteria, acqScanType);
            }

            // Like the gated overload, this needs AcqCTSet, which every TG type creates.
            this.AcqCTSet.GetParams(ref tomoScanStopCriteria);
            return true;
        }

        /// <summary>
        /// The shared first step of every public GetParams overload: the position model fills the
        /// location, then the detector model fills the imaging parameters.
        /// </summary>
        private bool GetParams(ref NovelScanLocationParam locationScanParam, ref NovelDetectorImaging detectorImageParam)
        {
            this.AcqPositionModel.GetParams(ref locationScanParam);

            //为动态turntable设置两个探头acquisition mode为BOTH
            if (this.scanType == NovelScanType.SPECT_DYNAMIC_WHOLE_TOMO)
            {
                // Both flags are set on the live detector model before it is read, so the change
                // stays visible in the view model afterwards, not just in the returned parameters.
                this.AcqDetectorSet.Detector1 = this.AcqDetectorSet.Detector2 = true;
            }

            this.AcqDetectorSet.GetParams(ref detectorImageParam);
            
            return true;
        }

        #endregion

        #region set params

        /// <summary>
        /// The private SetParams must run first because it reruns SetScanType, and that replaces
        /// the stop-condition model. Criteria written before it would go into an instance that is
        /// then discarded.
        /// </summary>
        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam,
            NovelStaticScanStopCriteria staticScanStopCriteria)
        {
            this.SetParams(locationScanParam, detectorImageParam);
            this.StopConditionGeneralModel.SetParams(staticScanStopCriteria, detectorImageParam);

            return true;
        }

        /// <summary>
        /// Same order as the static overload; the general model also receives the location, so it
        /// can set gated values from it.
        /// </summary>
        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam,
            NovelGatedScanParam gatedScanParam)
        {
            this.SetParams(locationScanParam, detectorImageParam);
            this.StopConditionGeneralModel.SetParams(locationScanParam, detectorImageParam, gatedScanParam);

            return true;
        }

        /// <summary>
        /// This is the only stop-condition write guarded by a null check; for a type without a TD
        /// model, only position, detector and CT values are loaded.
        /// </summary>
        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam,
            NovelDynamicScanStopCriteria dynamicScanStopCriteria)
        {
            this.SetParams(locationScanParam, detectorImageParam);

            if (this.StopConditionTDViewModel != null)
            {
                this.StopConditionTDViewModel.AcqStopCondition.SetParams(dynamicScanStopCriteria);
                // After the criteria are set, the TD view model's DataSource is rebuilt from the
                // stop condition, so the list the view shows reflects the loaded values.
                this.StopConditionTDViewModel.DataSource = this.StopConditionTDViewModel.AcqStopCondition.GetData();
            }
            this.AcqCTSet?.SetParams(dynamicScanStopCriteria.bCTEnable, dynamicScanStopCriteria.strCTProtocol);

            return true;
        }

        /// <summary>
        /// Needs a continuous-imaging type for StopConditionWholeModel; the CT values come from the
        /// whole-body criteria's own fields.
        /// </summary>
        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam,
            NovelWholeBodyScanStopCriteria wholeBodyScanStopCriteria)
        {
            this.SetParams(locationScanParam, detectorImageParam);
            this.StopConditionWholeModel.SetParams(wholeBodyScanStopCriteria);
            this.AcqCTSet?.SetParams(wholeBodyScanStopCriteria.bCTEnable, wholeBodyScanStopCriteria.strCTProtocol);

            return true;
        }

        /// <summary>
        /// gatedScanParam.nVerticalOffsetAdjust 为门控TOMO的偏重属性，不再此方法中设置
        /// 而是调用被调用SetParams方法后再设值
        /// </summary>
        /// <param name="locationScanParam"></param>
        /// <param name="detectorImageParam"></param>
        /// <param name="gatedTomoScanStopCriteria"></param>
        /// <returns></returns>
        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam,
            NovelGatedTomoScanStopCriteria gatedTomoScanStopCriteria)
        {
            // As with every SetParams, the position, detector and model rebuild happen before any
            // stop values are written.
            this.SetParams(locationScanParam, detectorImageParam);

            //心脏做事件法
            if (this.scanType.Equals(NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode))
            {
                // The reverse of the TestMode mapping in GetParams: per-angle time and kilocounts
                // go back into the general model as totals, and the detector enum crosses over by
                // integer value.
                NovelStaticScanStopCriteria criteria = new NovelStaticScanStopCriteria();

                 StopConditionTGModel.SetParams(locationScanParam,detectorImageParam,gatedTomoScanStopCriteria);

                 criteria.bStopOnTime = gatedTomoScanStopCriteria.bStopOnTime;
                 criteria.bStopByCounts = gatedTomoScanStopCriteria.bStopByCounts;
                 criteria.nTotalTime = gatedTomoScanStopCriteria.nTimePerAngle;
                 criteria.nTotalKCounts = gatedTomoScanStopCriteria.nKCountsPerAngle;
                 criteria.strReachOnEnergySet = gatedTomoScanStopCriteria.strReachOnEnergySet;
                 criteria.eReachOnDetector = (NovelStaticScanStopCriteria.CountsReachOnDetectorType)
                    Convert.ToInt32(gatedTomoScanStopCriteria.eReachOnDetector);

                 StopConditionGeneralModel.SetParams(criteria, detectorImageParam);
                 // The beat settings go straight onto the general model's properties, after its
                 // SetParams, so that call cannot overwrite them.
                 StopConditionGeneralModel.IsStopByBeats = gatedTomoScanStopCriteria.bStopByAcceptedBeats;
                 StopConditionGeneralModel.KBeats = gatedTomoScanStopCriteria.nStopByAcceptedBeatsPerImage;

            }
            else
            {
                StopConditionTGModel.SetParams(locationScanParam, detectorImageParam, gatedTomoScanStopCriteria);
                // Recomputes the per-detector angle text from the total angle just loaded.
                // DetectorModeChanged already ran inside SetScanType, before the values were
                // loaded.
                this.CalcPerDetectorAngle();
            }
            // Called without a null check; the gated tomo types create AcqCTSet in SetVisibility.
            this.AcqCTSet.SetParams(gatedTomoScanStopCriteria);
            return true;
        }

        /// <summary>
        /// Mirrors the gated overload for plain tomo criteria, with SPECT_STATIC_HEART_TOMO_FAST as
        /// the type whose stop values live in the general model.
        /// </summary>
        public bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam,
            NovelTomoScanStopCriteria tomoScanStopCriteria)
        {
            this.SetParams(locationScanParam, detectorImageParam);

            if (this.scanType.Equals(NovelScanType.SPECT_STATIC_HEART_TOMO_FAST))
            {
                NovelStaticScanStopCriteria criteria = new NovelStaticScanStopCriteria();

                // The TG model gets the full tomo criteria first. The general model then gets the
                // same stop values, rebuilt as a static criteria, so both sections show them.
                StopConditionTGModel.SetParams(locationScanParam, detectorImageParam, tomoScanStopCriteria);

                criteria.bStopOnTime = tomoScanStopCriteria.bStopOnTime;
                criteria.bStopByCounts = tomoScanStopCriteria.bStopByCounts;
                criteria.nTotalTime = tomoScanStopCriteria.nTimePerAngle;
                criteria.nTotalKCounts = tomoScanStopCriteria.nKCountsPerAngle;
                criteria.strReachOnEnergySet = tomoScanStopCriteria.strReachOnEnergySet;
                criteria.eReachOnDetector = (NovelStaticScanStopCriteria.CountsReachOnDetectorType)
                    Convert.ToInt32(tomoScanStopCriteria.eReachOnDetector);

                StopConditionGeneralModel.SetParams(criteria, detectorImageParam);
            }
            else
            {
                StopConditionTGModel.SetParams(locationScanParam, detectorImageParam, tomoScanStopCriteria);
                // Recomputes the per-detector angle from the loaded total angle, as in the gated
                // overload.
                this.CalcPerDetectorAngle();
            }
           
            // Needs AcqCTSet, which all TG types create.
            this.AcqCTSet.SetParams(tomoScanStopCriteria);

            return true;
        }

        /// <summary>
        /// Reruns SetScanType with the stored type and the detector mode carried in the location.
        /// The stop and CT models, the position, energy and matrix lists, and the angle lists are
        /// therefore rebuilt before the position and detector models receive their values.
        /// </summary>
        private bool SetParams(NovelScanLocationParam locationScanParam, NovelDetectorImaging detectorImageParam)
        {
            this.SetScanType(scanType, locationScanParam.eDetectorMode);
            this.AcqPositionModel.SetParams(locationScanParam);
            this.AcqDetectorSet.SetParams(detectorImageParam);

            return true;
        }
        #endregion

        //////////////////////////////////////////////////////////////////////////

        private void EnergySelectedChanged()
        {
            // Nothing happens when the detector model is missing or when the config has no session
            // under the selected preset name. In those cases the stop models keep their old energy
            // lists.
            if (AcqDetectorSet == null)
            {
                return;
            }
            // The session's energy sets are copied into a new collection, so the stop model gets
            // its own list rather than the session's.
            ObservableCollection<NovelSPECTAcqDefine.EnergySet> EnergyData = new ObservableCollection<EnergySet>();
            EnergySession energySession = GetEnergySessionInfo(this.AcqDetectorSet.EnergyPreset);
            if (energySession != null)
            {
                energySession.vecEnergySets.ForEach(energySet =>
                {
                    EnergyData.Add(energySet);
                });

                //(可能)更新能窗数据源，同时清空能窗
                switch (this.scanType)
                {
                    // Only the general-stop types and the two TG types with a matching case get
                    // the new list; every other type ignores the energy change.
                    case NovelScanType.SPECT_STATIC:
                    case NovelScanType.SPECT_STATIC_HEART:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_FAST:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode:
                    case NovelScanType.SPECT_DYNAMIC_STATIC:
                        this.StopConditionGeneralModel.UpDateSource(EnergyData);
                        break;
                    case NovelScanType.SPECT_STATIC_TOMO:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO:
                        this.StopConditionTGModel.UpDateSource(EnergyData);
                        break;
                    default:
                        break;

                }
            }
        }

        /// <summary>
        /// The four checks are not exclusive. With both detectors ticked, the target model receives
        /// 0, then 1, then 2 in that order; with only Detector2 it receives 1; with neither it
        /// receives -1. Types outside the two case lists get no update.
        /// </summary>
        private void DetectorSelectedChanged()
        {

            if (this.AcqDetectorSet.Detector1)
            {
                switch (scanType)
                {
                    case NovelScanType.SPECT_STATIC:
                    case NovelScanType.SPECT_STATIC_HEART:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_FAST:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode:
                    case NovelScanType.SPECT_DYNAMIC_STATIC:
                        StopConditionGeneralModel.UpdateDetectorDataSource(0);
                        break;
                    case NovelScanType.SPECT_STATIC_TOMO:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO:
                        StopConditionTGModel.UpdateDetectorDataSource(0);
                        break;
                    default:
                        break;
                }
            }

            if (this.AcqDetectorSet.Detector2)
            {
                switch (scanType)
                {
                    case NovelScanType.SPECT_STATIC:
                    case NovelScanType.SPECT_STATIC_HEART:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_FAST:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode:
                    case NovelScanType.SPECT_DYNAMIC_STATIC:
                        StopConditionGeneralModel.UpdateDetectorDataSource(1);
                        break;
                    case NovelScanType.SPECT_STATIC_TOMO:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO:
                        StopConditionTGModel.UpdateDetectorDataSource(1);
                        break;
                    default:
                        break;
                }
            }

            if (this.AcqDetectorSet.Detector1 && this.AcqDetectorSet.Detector2)
            {
                switch (scanType)
                {
                    case NovelScanType.SPECT_STATIC:
                    case NovelScanType.SPECT_STATIC_HEART:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_FAST:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode:
                    case NovelScanType.SPECT_DYNAMIC_STATIC:
                        StopConditionGeneralModel.UpdateDetectorDataSource(2);
                        break;
                    case NovelScanType.SPECT_STATIC_TOMO:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO:
                        StopConditionTGModel.UpdateDetectorDataSource(2);
                        break;
                    default:
                        break;
                }
            }

            if (!this.AcqDetectorSet.Detector1 && !this.AcqDetectorSet.Detector2)
            {
                switch (scanType)
                {
                    case NovelScanType.SPECT_STATIC:
                    case NovelScanType.SPECT_STATIC_HEART:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_FAST:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode:
                    case NovelScanType.SPECT_DYNAMIC_STATIC:
                        StopConditionGeneralModel.UpdateDetectorDataSource(-1);
                        break;
                    case NovelScanType.SPECT_STATIC_TOMO:
                    case NovelScanType.SPECT_STATIC_HEART_TOMO:
                        StopConditionTGModel.UpdateDetectorDataSource(-1);
                        break;
                    default:
                        break;
                }
            }

            // Runs whenever a TG model exists, whatever the type, so the per-detector angle text
            // follows the detector ticks.
            if (this.StopConditionTGModel != null)
            {
                CalcPerDetectorAngle();
            }
        }

        /// <summary>
        /// Detector mode switchs
        /// </summary>
        /// <param name="detectorModel"></param>
        public void DetectorModeChanged(Object detectorModel)
        {
            // Unboxes the argument back to the detector-mode enum. Any other boxed type throws an
            // InvalidCastException before anything else happens. The mode is stored even when
            // there is no TG model.
            CurrentDetectorMode = (NovelSPECTAcqDefine.NovelScanLocationParam.GantryDetectorMode)detectorModel;
            if (this.StopConditionTGModel == null)
            {
                return;
            }
            // Replacing the angle lists clears the combo boxes' choices, which write null into the
            // bound angles. The angles are saved here and written back after the new lists are in
            // place.
            double tagTotalAngles = this.StopConditionTGModel.AcqTotalAngles;
            double tagStartAngle = this.StopConditionTGModel.AcqStartAngle;
            double tagFrameAngle = this.StopConditionTGModel.AcqFrameAngle;
            // In the 180 orbit mode the total-angle list offers 360 and 180; in the 90 orbit mode
            // it offers 90, 180 and 360.
            if (CurrentDetectorMode == NovelScanLocationParam.GantryDetectorMode.IMAGING_180_ANGLE_ORBIT)
            {
                this.StopConditionTGModel.AcqTotalAnglesSource = new List<NovelValue>()
                {
                    new NovelValue(){Name = "360°", Value = "360"},
                    new NovelValue(){Name = "180°", Value = "180"}
                };
                // The start-angle list depends on both the orbit mode and the rotation direction.
                // Any direction value other than the two checked keeps the previous start list.
                if (this.StopConditionTGModel.AcqRotationOrientationType == (int)SPECTRotation.ERotAngleOrientation.kPositiveRotationAngle)
                {
                    this.StopConditionTGModel.AcqStartAngleSource = new List<NovelValue>()
                {  
                    new NovelValue(){Name = "0°" , Value = "0"},
                    new NovelValue(){Name = "45°" , Value = "45"},
                    new NovelValue(){Name = "90°" , Value = "90"},
                    new NovelValue(){Name = "-45°" , Value = "-45"},
                    new NovelValue(){Name = "-90°" , Value = "-90"},
                    new NovelValue(){Name = "-135°" , Value = "-135"},
                    new NovelValue(){Name = "-180°" , Value = "-180"},
                    new NovelValue(){Name = "-225°" , Value = "-225"},
                    new NovelValue(){Name = "-270°" , Value = "-270"}             
                };
                }
                else if (this.StopConditionTGModel.AcqRotationOrientationType == (int)SPECTRotation.ERotAngleOrientation.kNegativeRotationAngle)
                {
                    this.StopConditionTGModel.AcqStartAngleSource = new List<NovelValue>()
                {  
                    new NovelValue(){Name = "0°" , Value = "0"},
                    new NovelValue(){Name = "45°" , Value = "45"},
                    new NovelValue(){Name = "90°" , Value = "90"},
                    new NovelValue(){Name = "135°" , Value = "135"},
                    new NovelValue(){Name = "180°" , Value = "180"},
                    new NovelValue(){Name = "225°" , Value = "225"},
                    new NovelValue(){Name = "270°" , Value = "270"},                  
                    new NovelValue(){Name = "-45°" , Value = "-45"},
                    new NovelValue(){Name = "-90°" , Value = "-90"},
                     
                };
                }
            }
            else if (CurrentDetectorMode == NovelScanLocationParam.GantryDetectorMode.IMAGING_90_ANGLE_ORBIT)
            {
                this.StopConditionTGModel.AcqTotalAnglesSource = new List<NovelValue>()
                {
                    new NovelValue(){Name = "90°" , Value = "90"},
                    new NovelValue(){Name = "180°" , Value = "180"},
                    new NovelValue(){Name = "360°" , Value = "360"}
                };
                if (this.StopConditionTGModel.AcqRotationOrientationType == (int)SPECTRotation.ERotAngleOrientation.kPositiveRotationAngle)
                {
                    this.StopConditionTGModel.AcqStartAngleSource = new List<NovelValue>()
                {  
                    new NovelValue(){Name = "0°" , Value = "0"},
                    new NovelValue(){Name = "45°" , Value = "45"},
                    new NovelValue(){Name = "90°" , Value = "90"},
                    new NovelValue(){Name = "135°" , Value = "135"},
                    new NovelValue(){Name = "180°" , Value = "180"}, 
                    new NovelValue(){Name = "-45°" , Value = "-45"},
                    new NovelValue(){Name = "-90°" , Value = "-90"},
                    new NovelValue(){Name = "-135°" , Value = "-135"},
                    new NovelValue(){Name = "-180°" , Value = "-180"},
                    new NovelValue(){Name = "-225°" , Value = "-225"},
                    new NovelValue(){Name = "-270°" , Value = "-270"}             
                };
                }
                else if (this.StopConditionTGModel.AcqRotationOrientationType == (int)SPECTRotation.ERotAngleOrientation.kNegativeRotationAngle)
                {
                    this.StopConditionTGModel.AcqStartAngleSource = new List<NovelValue>()
                {  
                    new NovelValue(){Name = "0°" , Value = "0"},
                    new NovelValue(){Name = "45°" , Value = "45"},
                    new NovelValue(){Name = "90°" , Value = "90"},
                    new NovelValue(){Name = "135°" , Value = "135"},
                    new NovelValue(){Name = "180°" , Value = "180"},
                    new NovelValue(){Name = "225°" , Value = "225"},
                    new NovelValue(){Name = "270°" , Value = "270"},                  
                    new NovelValue(){Name = "-45°" , Value = "-45"},
                    new NovelValue(){Name = "-90°" , Value = "-90"},    
                    new NovelValue(){Name = "-135°" , Value = "-135"},
                    new NovelValue(){Name = "-180°" , Value = "-180"},
                };
                }
            }

            // The order matters. The total and start angles are restored before the per-detector
            // text is computed from them, and the frame angle is restored only after
            // CalcFrameAngleSource has replaced its list, which would otherwise clear it again.
            this.StopConditionTGModel.AcqTotalAngles = tagTotalAngles;
            this.StopConditionTGModel.AcqStartAngle = tagStartAngle;
            CalcPerDetectorAngle();
            CalcFrameAngleSource();
            this.StopConditionTGModel.AcqFrameAngle = tagFrameAngle;
        }

        /// <summary>
        /// Converts the stored time when the unit combo changes: switching to "0" multiplies it by
        /// 60 (2 becomes 120), and switching to "1" divides it by 60 (120 becomes 2).
        /// </summary>
        private void DateUnitSelectedChanged()
        {
            if (this.StopConditionTGModel != null)
            {
                // Any other unit value, or a missing TG model, leaves the time unchanged. The
                // conversion assumes the unit really changed; choosing the same unit again would
                // scale the time a second time.
                if (this.StopConditionTGModel.AcqDateUnit == "0")
                {
                    this.StopConditionTGModel.TimePerAngle *= 60;
                }
                else if (this.StopConditionTGModel.AcqDateUnit == "1")
                {
                    this.StopConditionTGModel.TimePerAngle /= 60;
                }
            }
        }
        /// <summary>
        /// 计算TableControl页面中 PerDetectorAngle 的属性值
        /// </summary>
        private void CalcPerDetectorAngle()
        {
            // Returns without change when either model is missing; callers such as
            // OnTotalAnglesSelectionChanged rely on this guard rather than checking first.
            if (this.StopConditionTGModel != null && this.AcqDetectorSet != null)
            {
                if (this.AcqDetectorSet.Detector1 && this.AcqDetectorSet.Detector2)
                {
                    // Two detectors share the total angle, so each turns through half of it; one
                    // detector turns through all of it. The absolute value is shown with a degree
                    // sign: -180 is "90°" with both. With no detector selected, the previous text
                    // is kept.
                    this.StopConditionTGModel.PerDetectorAngle = Math.Abs(this.StopConditionTGModel.AcqTotalAngles) / 2 + "°";
                }
                else if (this.AcqDetectorSet.Detector1 || this.AcqDetectorSet.Detector2)
                {
                    this.StopConditionTGModel.PerDetectorAngle = Math.Abs(this.StopConditionTGModel.AcqTotalAngles) + "°";
                }
            }
        }

        /// <summary>
        /// 计算TableControl页面中 FrameAngle 的属属性源
        /// </summary>
        private void CalcFrameAngleSource()
        {
            // Only the two angle-orbit modes replace the list, and each value offered divides its
            // orbit evenly (180 / 4 = 45, 90 / 18 = 5). Any other mode keeps the previous list.
            // There is no null check on the TG model; the only caller in this class,
            // DetectorModeChanged, has already returned when that model is null.
            if (CurrentDetectorMode == NovelScanLocationParam.GantryDetectorMode.IMAGING_180_ANGLE_ORBIT)
            {
                this.StopConditionTGModel.FrameAngleSource = new List<NovelValue>()
                {
                    new NovelValue(){Name = "2°" , Value = "2"},
                    new NovelValue(){Name = "3°" , Value = "3"},
                    new NovelValue(){Name = "4°" , Value = "4"},
                    new NovelValue(){Name = "5°" , Value = "5"},
                    new NovelValue(){Name = "6°" , Value = "6"},
                    new NovelValue(){Name = "10°" , Value = "10"},
                    new NovelValue(){Name = "12°" , Value = "12"},
                    new NovelValue(){Name = "15°" , Value = "15"},
                    new NovelValue(){Name = "18°" , Value = "18"},
                    new NovelValue(){Name = "20°" , Value = "20"},
                    new NovelValue(){Name = "30°" , Value = "30"},
                    new NovelValue(){Name = "36°" , Value = "36"},
                    new NovelValue(){Name = "45°" , Value = "45"},
                    new NovelValue(){Name = "60°" , Value = "60"},
                    new NovelValue(){Name = "90°" , Value = "90"}
                };
            }
            else if (CurrentDetectorMode == NovelScanLocationParam.GantryDetectorMode.IMAGING_90_ANGLE_ORBIT)
            {
                this.StopConditionTGModel.FrameAngleSource = new List<NovelValue>()
                {
                    new NovelValue(){Name = "2°" , Value = "2"},
                    new NovelValue(){Name = "3°" , Value = "3"},
                    new NovelValue(){Name = "5°" , Value = "5"},
                    new NovelValue(){Name = "6°" , Value = "6"},
                    new NovelValue(){Name = "10°" , Value = "10"},
                    new NovelValue(){Name = "15°" , Value = "15"},
                    new NovelValue(){Name = "18°" , Value = "18"},
                    new NovelValue(){Name = "30°" , Value = "30"},
                    new NovelValue(){Name = "45°" , Value = "45"}
                };
            }
        }

        #region control changed

        /// <summary>
        /// CT控件有改变时调用
        /// </summary>
        private Action CTControlChanged;
        /// <summary>
        /// A single slot: registering again replaces the earlier action rather than adding to it.
        /// </summary>
        public void OnCTControlChanged(Action action)
        {
            this.CTControlChanged = action;
        }
        /// <summary>
        /// Bound to CTParamControlChanged; it does nothing until an action has been registered.
        /// </summary>
        private void OnCTParamControlChanged()
        {
            if (this.CTControlChanged != null)
                this.CTControlChanged();
        }

        /// <summary>
        /// CT协议有更改时使用
        /// </summary>
        private Action ProtocolSourceChangedAction;

        /// <summary>
        /// Also a single slot, replaced on each registration.
        /// </summary>
        public void OnProtocolChangedAction(Action action)
        {
            this.ProtocolSourceChangedAction = action;
        }

        private void OnProtocolChangedAction()
        {
            if (this.ProtocolSourceChangedAction != null)
                this.ProtocolSourceChangedAction();
        }
        /// <summary>
        /// The protocol callback fires only while CT is enabled. AcqCTSet is read without a null
        /// check, so this command needs a type that created the CT model.
        /// </summary>
        private void OnProtocolSourceChanged()
        {
            if (this.AcqCTSet.CTEnable)
                this.OnProtocolChangedAction();
        }

        /// <summary>
        /// Saves the start angle first, because replacing the start-angle list clears the bound
        /// choice. The angle is written back after the new list is in place.
        /// </summary>
        private void OnRotationOrientationTypeChanged()
        {
            double tag = this.StopConditionTGModel.AcqStartAngle;
            // A direction other than the two checked, or an orbit mode other than the two checked,
            // leaves the start list as it is, although the saved angle is still restored.
            if (this.StopConditionTGModel.AcqRotationOrientationType == (int)SPECTRotation.ERotAngleOrientation.kPositiveRotationAngle)
            {
                if (CurrentDetectorMode == NovelScanLocationParam.GantryDetectorMode.IMAGING_180_ANGLE_ORBIT)
                {
                    this.StopConditionTGModel.AcqStartAngleSource = new List<NovelValue>()
                    {  
                        new NovelValue(){Name = "0°" , Value = "0"},
                        new NovelValue(){Name = "45°" , Value = "45"},
                        new NovelValue(){Name = "90°" , Value = "90"},
                        new NovelValue(){Name = "-45°" , Value = "-45"},
                        new NovelValue(){Name = "-90°" , Value = "-90"},
                        new NovelValue(){Name = "-135°" , Value = "-135"},
                        new NovelValue(){Name = "-180°" , Value = "-180"},
                        new NovelValue(){Name = "-225°" , Value = "-225"},
                        new NovelValue(){Name = "-270°" , Value = "-270"}             
                    };
                }
                else if (CurrentDetectorMode == NovelScanLocationParam.GantryDetectorMode.IMAGING_90_ANGLE_ORBIT)
                {
                    this.StopConditionTGModel.AcqStartAngleSource = new List<NovelValue>()
                    {  
                        new NovelValue(){Name = "0°" , Value = "0"},
                        new NovelValue(){Name = "45°" , Value = "45"},
                        new NovelValue(){Name = "90°" , Value = "90"},
                        new NovelValue(){Name = "135°" , Value = "135"},
                        new NovelValue(){Name = "180°" , Value = "180"}, 
                        new NovelValue(){Name = "-45°" , Value = "-45"},
                        new NovelValue(){Name = "-90°" , Value = "-90"},
                        new NovelValue(){Name = "-135°" , Value = "-135"},
                        new NovelValue(){Name = "-180°" , Value = "-180"},
                        new NovelValue(){Name = "-225°" , Value = "-225"},
                        new NovelValue(){Name = "-270°" , Value = "-270"}             
                    };
                }
            }
            else if (this.StopConditionTGModel.AcqRotationOrientationType == (int)SPECTRotation.ERotAngleOrientation.kNegativeRotationAngle)
            {
                if (CurrentDetectorMode == NovelScanLocationParam.GantryDetectorMode.IMAGING_180_ANGLE_ORBIT)
                {
                    this.StopConditionTGModel.AcqStartAngleSource = new List<NovelValue>()
                    {  
                        new NovelValue(){Name = "0°" , Value = "0"},
                        new NovelValue(){Name = "45°" , Value = "45"},
                        new NovelValue(){Name = "90°" , Value = "90"},
                        new NovelValue(){Name = "135°" , Value = "135"},
                        new NovelValue(){Name = "180°" , Value = "180"},
                        new NovelValue(){Name = "225°" , Value = "225"},
                        new NovelValue(){Name = "270°" , Value = "270"},                  
                        new NovelValue(){Name = "-45°" , Value = "-45"},
                        new NovelValue(){Name = "-90°" , Value = "-90"}
                    };
                }
                else if (CurrentDetectorMode == NovelScanLocationParam.GantryDetectorMode.IMAGING_90_ANGLE_ORBIT)
                {
                    this.StopConditionTGModel.AcqStartAngleSource = new List<NovelValue>()
                    {  
                        new NovelValue(){Name = "0°" , Value = "0"},
                        new NovelValue(){Name = "45°" , Value = "45"},
                        new NovelValue(){Name = "90°" , Value = "90"},
                        new NovelValue(){Name = "135°" , Value = "135"},
                        new NovelValue(){Name = "180°" , Value = "180"},
                        new NovelValue(){Name = "225°" , Value = "225"},
                        new NovelValue(){Name = "270°" , Value = "270"},                  
                        new NovelValue(){Name = "-45°" , Value = "-45"},
                        new NovelValue(){Name = "-90°" , Value = "-90"},    
                        new NovelValue(){Name = "-135°" , Value = "-135"},
                        new NovelValue(){Name = "-180°" , Value = "-180"},
                    };
                }
            }
            // Restored after the new list is assigned. The per-detector text is then refreshed,
            // since it reads the TG model.
            this.StopConditionTGModel.AcqStartAngle = tag;

            this.CalcPerDetectorAngle();

        }
        /// <summary>
        /// The total angle changed, so only the per-detector text needs recomputing; no list is
        /// replaced.
        /// </summary>
        private void OnTotalAnglesSelectionChanged()
        {
            this.CalcPerDetectorAngle();
        }

        /// <summary>
        /// 定位处事件
        /// </summary>
        private Action PositionAction;
        /// <summary>
        /// Single slot like the CT and protocol actions; OnCacTablePosition invokes it after the
        /// table position has been calculated.
        /// </summary>
        public void OnPositionAction(Action positionInfo)
        {
            this.PositionAction = positionInfo;
        }

        /// <summary>
        /// Public so it can be called directly as well as through CalcTablePositionCommand; both
        /// paths go through OnCacTablePosition.
        /// </summary>
        public void OnCalcTablePositionCommand()
        {
            this.OnCacTablePosition();
        }
        /// <summary>
        /// Needs StopConditionGeneralModel, which only the general-stop types create. An empty or
        /// null stop time skips the check entirely.
        /// </summary>
        public void OnInputStopTimeCommand()
        {
            //0平扫的时间输入时单位为min
            if(!string.IsNullOrEmpty(StopConditionGeneralModel.StopTime))
            {
                double totalTime = 0;
                // Checks the typed time against the selected unit. The total it returns stays in a
                // local, so only VerificationInput's own effect on the general model carries past
                // this method.
                StopConditionGeneralModel.VerificationInput(this.StopConditionGeneralModel.StopDateUnit,this.StopConditionGeneralModel.StopTime, out totalTime);
            }
        }
        private void OnCacTablePosition()
        {
            // Both the calculation and the callback are skipped when the position model is
            // missing; otherwise the callback sees the position already updated.
            if (this.AcqPositionModel != null)
            {
                this.AcqPositionModel.CalcTablePosition();
                if (this.PositionAction != null)
                    this.PositionAction();
            }
        }
        #endregion

        /// <summary>
        /// Looks the session up by name in the shared acquisition config. The result may be null,
        /// and EnergySelectedChanged checks for that before using it.
        /// </summary>
        private EnergySession GetEnergySessionInfo(string energyName)
        {
            return NovelSPECTAcqDefine.NovelSPECTAcqConfig.Instance.GetEnergySession(energyName);
        }


    }
}
