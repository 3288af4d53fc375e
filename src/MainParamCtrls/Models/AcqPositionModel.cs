namespace LanbeFen.MainParamCtrls.Models
{
    using System.Collections.ObjectModel;
    using System.Windows;
    using LanbeFen.MainParamCtrls.Utils.NovelRules;
    using NovelSPECTAcqDefine;
    using NovelSPECTViewControl;

    /// <summary>
    /// The position section: patient position, the table range and the bed layout that the other
    /// panel announces. The table side view is handed this model as its event handler.
    /// </summary>
    public class AcqPositionModel : BaseViewModel, INovelSPECTSideViewEventHandler
    {
        /// <summary>
        /// Length of one bed position in cm.
        /// </summary>
        public const int BedLength = 40;

        private double tableHeight;
        private ObservableCollection<NovelSPECTAcqConfigItem> patientPositionsDataSource;
        private string patientPosition;
        private int scanDirection;
        private int bedNumber = 1;
        private int overlappingRange;
        private bool isScanOnExtenderEnable;
        private Visibility contourTracingVisibility;
        private Visibility scanlocationVisibility;
        private string startTablePosition = "0";
        private string endTablePosition;

        /// <summary>
        /// Table height in cm, as the other panel shows it.
        /// </summary>
        public double TableHeight
        {
            get { return this.tableHeight; }

            set { this.tableHeight = value; this.OnPropertyChanged("TableHeight"); }
        }

        public ObservableCollection<NovelSPECTAcqConfigItem> PatientPositionsDataSource
        {
            get { return this.patientPositionsDataSource; }

            set { this.patientPositionsDataSource = value; this.OnPropertyChanged("PatientPositionsDataSource"); }
        }

        /// <summary>
        /// ID of the chosen patient position.
        /// </summary>
        public string PatientPosition
        {
            get { return this.patientPosition; }

            set { this.patientPosition = value; this.OnPropertyChanged("PatientPosition"); }
        }

        /// <summary>
        /// 0: the scan runs with the table going in; otherwise with it coming out.
        /// </summary>
        public int ScanDirection
        {
            get { return this.scanDirection; }

            set { this.scanDirection = value; this.OnPropertyChanged("ScanDirection"); }
        }

        public int BedNumber
        {
            get { return this.bedNumber; }

            set { this.bedNumber = value; this.OnPropertyChanged("BedNumber"); }
        }

        /// <summary>
        /// Overlap of neighbouring bed positions in cm.
        /// </summary>
        public int OverlappingRange
        {
            get { return this.overlappingRange; }

            set { this.overlappingRange = value; this.OnPropertyChanged("OverlappingRange"); }
        }

        public bool IsScanOnExtenderEnable
        {
            get { return this.isScanOnExtenderEnable; }

            set { this.isScanOnExtenderEnable = value; this.OnPropertyChanged("IsScanOnExtenderEnable"); }
        }

        public Visibility ContourTracingVisibility
        {
            get { return this.contourTracingVisibility; }

            set { this.contourTracingVisibility = value; this.OnPropertyChanged("ContourTracingVisibility"); }
        }

        /// <summary>
        /// The table start and end entries.
        /// </summary>
        public Visibility ScanlocationVisibility
        {
            get { return this.scanlocationVisibility; }

            set { this.scanlocationVisibility = value; this.OnPropertyChanged("ScanlocationVisibility"); }
        }

        /// <summary>
        /// Table start position in cm, as typed.
        /// </summary>
        [NumberRule(-25.0d, 200.0d)]
        public string StartTablePosition
        {
            get { return this.startTablePosition; }

            set { this.startTablePosition = value; this.OnPropertyChanged("StartTablePosition"); }
        }

        /// <summary>
        /// Table end position in cm, worked out by CalcTablePosition.
        /// </summary>
        public string EndTablePosition
        {
            get { return this.endTablePosition; }

            set { this.endTablePosition = value; this.OnPropertyChanged("EndTablePosition"); }
        }

        public double R1 { get; set; }

        public double X1 { get; set; }

        public double Y1 { get; set; }

        public double A1 { get; set; }

        public double X2 { get; set; }

        public double Y2 { get; set; }

        public double A2 { get; set; }

        /// <summary>
        /// The end position is the start plus the scanned length (beds times the bed length, less
        /// the overlaps) with the table going in, and the start less it otherwise. A start that is
        /// not a number is set back to 0.
        /// </summary>
        public void CalcTablePosition()
        {
            double start;
            if (!double.TryParse(this.StartTablePosition, out start))
            {
                this.StartTablePosition = "0";
            }
            double length = this.BedNumber * BedLength - (this.BedNumber - 1) * this.OverlappingRange;
            this.EndTablePosition = (this.ScanDirection.Equals(0) ? start + length : start - length).ToString();
        }

        public bool GetParams(ref NovelScanLocationParam locationParam)
        {
            double start;
            double.TryParse(this.StartTablePosition, out start);
            locationParam.dTableStartPosition = start;
            locationParam.strPatientPosition = this.PatientPosition;
            locationParam.bScanOnExtender = this.IsScanOnExtenderEnable;
            return true;
        }

        public bool SetParams(NovelScanLocationParam locationParam)
        {
            this.StartTablePosition = locationParam.dTableStartPosition.ToString();
            this.PatientPosition = locationParam.strPatientPosition;
            this.IsScanOnExtenderEnable = locationParam.bScanOnExtender;
            this.CalcTablePosition();
            return true;
        }
    }
}
