/*
 * Holds the scan settings of one CT series as notifying properties: tube, collimator, table and
 * timing settings among others. Every setter stores its value and raises PropertyChanged with the
 * property's own name, with no check and no comparison to the old value. The per-type scan copies
 * derive from it. The view model copies each change of a copy onto the selected protocol's
 * ClusterData by looking up the property under that name. It reads TablePosition,
 * CollimatorOpening, Feed and NumberOfAcquisitions to work out the recon range and the acquisition
 * count.
 */
using System.Collections.Generic;
using LanbeFen.MainParamCtrls.Data;

namespace LanbeFen.NovelCTParamCtrls.DataBase
{
    /// <summary>
    /// The scan (cluster) settings of one CT protocol; saved with the protocol as XML and copied
    /// through JSON, and the base of the per-type scan data the panels show.
    /// </summary>
    public class NovelCTClusterDataBase : NovelCTDataBase
    {
        /// <summary>
        /// Backing fields, each written only by its own setter, so no change to a field skips the
        /// notification.
        /// </summary>
        private uint kv;
        private uint ma;
        private float collimatorOpening;
        private uint bowtieFilter;
        private uint topoStartAngle;
        private int startMode;
        private uint scanDirection;
        private float scanSpeed;
        private float scanTime;
        private float tablePosition;
        private float feed;
        /// <summary>
        /// Replaced only as a whole through Feeds; adding to or removing from the list raises no
        /// PropertyChanged, so neither the panel nor the protocol hears of it.
        /// </summary>
        private List<NovelValue> feeds;
        private uint numberOfAcquisitions;
        private float tiltAngle;
        private float pitch;
        private float scanDistance;
        private float topoTableSpeed;
        private float clusterDelay;
        private int intershotDelay;
        /// <summary>
        /// These int settings have no range or meaning in this class; any int is stored.
        /// </summary>
        private int vAFCountThreshold;
        private int fullAcquisition;
        private int gate;
        private int injector;
        private int maModulation;
        private int bolusMonitorScan;
        private uint autovoice;
        private uint autovoiceDelay;
        private string prescanRecording;
        private string postscanRecording;

        /// <summary>
        /// Tube voltage, kV.
        /// </summary>
        public uint Kv
        {
            get { return this.kv; }
            set
            {
                this.kv = value;
                // The name must match the property, because OnDataCopyChanged calls GetProperty
                // with it. A wrong name leaves the protocol's value unchanged without an error.
                this.OnPropertyChanged("Kv");
            }
        }

        /// <summary>
        /// Tube current, mA.
        /// </summary>
        public uint Ma
        {
            get { return this.ma; }
            set
            {
                this.ma = value;
                this.OnPropertyChanged("Ma");
            }
        }

        /// <summary>
        /// Collimator opening, mm (1.25, 5, 10 or 20).
        /// </summary>
        public float CollimatorOpening
        {
            get { return this.collimatorOpening; }
            set
            {
                // In CalcScanPosition, an opening equal to the slice thickness removes a
                // half-slice margin. For axial this applies only when both are 10 mm; for helical
                // the recon end then sits at TablePosition itself.
                this.collimatorOpening = value;
                this.OnPropertyChanged("CollimatorOpening");
            }
        }

        public uint BowtieFilter
        {
            get { return this.bowtieFilter; }
            set
            {
                this.bowtieFilter = value;
                this.OnPropertyChanged("BowtieFilter");
            }
        }

        public uint TopoStartAngle
        {
            get { return this.topoStartAngle; }
            set
            {
                this.topoStartAngle = value;
                this.OnPropertyChanged("TopoStartAngle");
            }
        }

        public int StartMode
        {
            get { return this.startMode; }
            set
            {
                this.startMode = value;
                this.OnPropertyChanged("StartMode");
            }
        }

        /// <summary>
        /// 0 scans from low to high table positions, any other value from high to low.
        /// </summary>
        public uint ScanDirection
        {
            get { return this.scanDirection; }
            set
            {
                this.scanDirection = value;
                this.OnPropertyChanged("ScanDirection");
            }
        }

        public float ScanSpeed
        {
            get { return this.scanSpeed; }
            set
            {
                this.scanSpeed = value;
                this.OnPropertyChanged("ScanSpeed");
            }
        }

        public float ScanTime
        {
            get { return this.scanTime; }
            set
            {
                this.scanTime = value;
                this.OnPropertyChanged("ScanTime");
            }
        }

        /// <summary>
        /// Table position, mm.
        /// </summary>
        public float TablePosition
        {
            get { return this.tablePosition; }
            set
            {
                // Anchor of the recon range in CalcScanPosition. With 100 mm here, a 40 mm recon
                // length and a 5 mm slice over a 20 mm opening, axial gives 57.5 to 102.5 and
                // helical gives 62.5 to 102.5.
                this.tablePosition = value;
                // A change here does not recompute the recon range by itself; CalcScanPosition
                // reads it when it runs.
                this.OnPropertyChanged("TablePosition");
            }
        }

        /// <summary>
        /// Table feed per acquisition, mm.
        /// </summary>
        public float Feed
        {
            get { return this.feed; }
            set
            {
                // For axial protocols, CalcNumberOfAcquisition divides the recon length by this; 0
                // or less skips that step, keeping NumberOfAcquisitions as it was.
                this.feed = value;
                this.OnPropertyChanged("Feed");
            }
        }

        /// <summary>
        /// The feeds offered for the collimator opening.
        /// </summary>
        public List<NovelValue> Feeds
        {
            get { return this.feeds; }
            set
            {
                // Raises Feeds, not Feed: a new list leaves the chosen Feed as it is, even if the
                // list no longer contains it.
                this.feeds = value;
                this.OnPropertyChanged("Feeds");
            }
        }

        public uint NumberOfAcquisitions
        {
            get { return this.numberOfAcquisitions; }
            set
            {
                // For axial, CalcNumberOfAcquisition writes ceiling(ReconLength / Feed), at least
                // 1, both here and on the axial copy. For example, 45 mm over a 20 mm feed gives
                // 2.25, so 3, and a recon length of 0 gives 1.
                this.numberOfAcquisitions = value;
                this.OnPropertyChanged("NumberOfAcquisitions");
            }
        }

        public float TiltAngle
        {
            get { return this.tiltAngle; }
            set
            {
                this.tiltAngle = value;
                this.OnPropertyChanged("TiltAngle");
            }
        }

        public float Pitch
        {
            get { return this.pitch; }
            set
            {
                this.pitch = value;
                this.OnPropertyChanged("Pitch");
            }
        }

        /// <summary>
        /// Scout scan length, mm.
        /// </summary>
        public float ScanDistance
        {
            get { return this.scanDistance; }
            // Not read by the recon range computation, which handles axial and helical only; it is
            // stored and notified like the rest.
            set
            {
                this.scanDistance = value;
                this.OnPropertyChanged("ScanDistance");
            }
        }

        public float TopoTableSpeed
        {
            get { return this.topoTableSpeed; }
            set
            {
                this.topoTableSpeed = value;
                this.OnPropertyChanged("TopoTableSpeed");
            }
        }

        public float ClusterDelay
        {
            get { return this.clusterDelay; }
            set
            {
                this.clusterDelay = value;
                this.OnPropertyChanged("ClusterDelay");
            }
        }

        public int IntershotDelay
        {
            get { return this.intershotDelay; }
            set
            {
                this.intershotDelay = value;
                this.OnPropertyChanged("IntershotDelay");
            }
        }

        public int VAFCountThreshold
        {
            get { return this.vAFCountThreshold; }
            set
            {
                this.vAFCountThreshold = value;
                this.OnPropertyChanged("VAFCountThreshold");
            }
        }

        public int FullAcquisition
        {
            get { return this.fullAcquisition; }
            set
            {
                this.fullAcquisition = value;
                this.OnPropertyChanged("FullAcquisition");
            }
        }

        public int Gate
        {
            get { return this.gate; }
            set
            {
                this.gate = value;
                this.OnPropertyChanged("Gate");
            }
        }

        public int Injector
        {
            get { return this.injector; }
            set
            {
                this.injector = value;
                this.OnPropertyChanged("Injector");
            }
        }

        public int MaModulation
        {
            get { return this.maModulation; }
            set
            {
                this.maModulation = value;
                this.OnPropertyChanged("MaModulation");
            }
        }

        public int BolusMonitorScan
        {
            get { return this.bolusMonitorScan; }
            set
            {
                this.bolusMonitorScan = value;
                this.OnPropertyChanged("BolusMonitorScan");
            }
        }

        /// <summary>
        /// 1 when a pre- or post-scan recording is set.
        /// </summary>
        public uint Autovoice
        {
            get { return this.autovoice; }
            set
            {
                this.autovoice = value;
                this.OnPropertyChanged("Autovoice");
            }
        }

        public uint AutovoiceDelay
        {
            get { return this.autovoiceDelay; }
            set
            {
                this.autovoiceDelay = value;
                this.OnPropertyChanged("AutovoiceDelay");
            }
        }

        /// <summary>
        /// Stored as given, null and empty included; setting either recording does not change
        /// Autovoice here, which is set on its own.
        /// </summary>
        public string PrescanRecording
        {
            get { return this.prescanRecording; }
            set
            {
                this.prescanRecording = value;
                this.OnPropertyChanged("PrescanRecording");
            }
        }

        public string PostscanRecording
        {
            get { return this.postscanRecording; }
            set
            {
                this.postscanRecording = value;
                this.OnPropertyChanged("PostscanRecording");
            }
        }
    }
}
