/*
 * Gives the scan and recon data of a CT series the properties they share: the series' identifiers,
 * its type and two flags for whether it can still be edited, each notifying under its own name.
 * UpdateUnScanedSate sets IsUnScanned and IsEnabledCtrl together to the same value on both copies.
 * They are true only while the selected protocol is neither scanning nor scanned.
 */
namespace LanbeFen.NovelCTParamCtrls.DataBase
{
    /// <summary>
    /// What the scan and the recon data of one CT series share: the series' type and IDs, and
    /// whether its settings can still be changed.
    /// </summary>
    public class NovelCTDataBase : BaseViewModel
    {
        /// <summary>
        /// Identifiers are free strings; nothing here checks them for null, empty or format.
        /// </summary>
        private string scanType;
        private string patientID;
        private string studyID;
        private string seriesID;
        private string clusterID;
        private bool isEnabledCtrl;
        private bool isUnScanned;

        /// <summary>
        /// TOPO, AXIAL or HELICAL.
        /// </summary>
        public string ScanType
        {
            get { return this.scanType; }
            set
            {
                this.scanType = value;
                this.OnPropertyChanged("ScanType");
            }
        }

        public string PatientID
        {
            get { return this.patientID; }
            set
            {
                this.patientID = value;
                this.OnPropertyChanged("PatientID");
            }
        }

        public string StudyID
        {
            get { return this.studyID; }
            set
            {
                this.studyID = value;
                this.OnPropertyChanged("StudyID");
            }
        }

        public string SeriesID
        {
            get { return this.seriesID; }
            set
            {
                this.seriesID = value;
                this.OnPropertyChanged("SeriesID");
            }
        }

        public string ClusterID
        {
            get { return this.clusterID; }
            set
            {
                this.clusterID = value;
                this.OnPropertyChanged("ClusterID");
            }
        }

        public bool IsEnabledCtrl
        {
            get { return this.isEnabledCtrl; }
            set
            {
                // Kept equal to IsUnScanned by UpdateUnScanedSate, but as a separate property it
                // can be set apart from it.
                this.isEnabledCtrl = value;
                this.OnPropertyChanged("IsEnabledCtrl");
            }
        }

        public bool IsUnScanned
        {
            get { return this.isUnScanned; }
            set
            {
                this.isUnScanned = value;
                this.OnPropertyChanged("IsUnScanned");
            }
        }
    }
}
