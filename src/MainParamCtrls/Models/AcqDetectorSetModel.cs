/*
 * Keeps the detector ticks, the energy session and the matrix as properties and maps them to and
 * from NovelDetectorImaging. Reading writes both detector flags onto entries it finds in the
 * detector list by index, adding an entry when one is missing. Loading copies flags back only from
 * the entries the list holds. The matrix moves as one "X*Y" string, split on read and joined on
 * load.
 */
namespace LanbeFen.MainParamCtrls.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using LanbeFen.MainParamCtrls.Data;
    using NovelSPECTAcqDefine;

    /// <summary>
    /// The detector section: which of the two detectors acquire, the energy session and the
    /// acquisition matrix.
    /// </summary>
    public class AcqDetectorSetModel : BaseViewModel
    {
        /// <summary>
        /// Both detectors start ticked, so loading parameters whose list lacks an entry for a
        /// detector leaves that detector on.
        /// </summary>
        private bool detector1 = true;
        private bool detector2 = true;
        private Visibility detectorVisiblity;
        private string energyPreset;
        private ObservableCollection<NovelSPECTAcqConfigItem> energySessionsSource;
        private List<NovelValue> matrixSource;
        private string matrix;

        public bool Detector1
        {
            get { return this.detector1; }

            set { this.detector1 = value; this.OnPropertyChanged("Detector1"); }
        }

        public bool Detector2
        {
            get { return this.detector2; }

            set { this.detector2 = value; this.OnPropertyChanged("Detector2"); }
        }

        public Visibility DetectorVisiblity
        {
            get { return this.detectorVisiblity; }

            set { this.detectorVisiblity = value; this.OnPropertyChanged("DetectorVisiblity"); }
        }

        /// <summary>
        /// Name of the chosen energy session.
        /// </summary>
        public string EnergyPreset
        {
            get { return this.energyPreset; }

            set { this.energyPreset = value; this.OnPropertyChanged("EnergyPreset"); }
        }

        public ObservableCollection<NovelSPECTAcqConfigItem> EnergySessionsSource
        {
            get { return this.energySessionsSource; }

            set { this.energySessionsSource = value; this.OnPropertyChanged("EnergySessionsSource"); }
        }

        public List<NovelValue> MatrixSource
        {
            get { return this.matrixSource; }

            set { this.matrixSource = value; this.OnPropertyChanged("MatrixSource"); }
        }

        /// <summary>
        /// The chosen matrix as "X*Y".
        /// </summary>
        public string Matrix
        {
            get { return this.matrix; }

            set { this.matrix = value; this.OnPropertyChanged("Matrix"); }
        }

        /// <summary>
        /// Writes the energy session, the matrix and the use of both detectors, adding the
        /// detector entries the list does not hold yet.
        /// </summary>
        public bool GetParams(ref NovelDetectorImaging detectorImageParam)
        {
            detectorImageParam.strEnergySession = this.EnergyPreset;
            // The detector count is written as 2 whatever the ticks are; the ticks only set
            // bDetectorUsed on each entry.
            detectorImageParam.nDetectorNumber = 2;
            this.DetectorInfo(detectorImageParam, NovelDetectorImaging.NovelDetectorIndex.NDI_First_Detector).bDetectorUsed = this.Detector1;
            this.DetectorInfo(detectorImageParam, NovelDetectorImaging.NovelDetectorIndex.NDI_Second_Detector).bDetectorUsed = this.Detector2;

            // A null Matrix is treated as "", so a missing or single-part value keeps the existing
            // nMatrixX and nMatrixY. For example "128*64" splits into 128 and 64. A part that is
            // not an integer, such as "12.5", makes Convert.ToInt32 throw.
            string[] size = (this.Matrix ?? "").Split('*');
            if (size.Length == 2)
            {
                detectorImageParam.nMatrixX = Convert.ToInt32(size[0]);
                detectorImageParam.nMatrixY = Convert.ToInt32(size[1]);
            }
            return true;
        }

        public bool SetParams(NovelDetectorImaging detectorImageParam)
        {
            this.EnergyPreset = detectorImageParam.strEnergySession;
            // This joins the values in the same form GetParams splits, for example 64 and 64 give
            // "64*64".
            this.Matrix = detectorImageParam.nMatrixX + "*" + detectorImageParam.nMatrixY;
            // Entries with any other index are ignored, and if one index appears twice, the later
            // entry's flag is the one kept.
            foreach (NovelDetectorImaging.NovelSingleDetectorInfo info in detectorImageParam.vecSingleDetectorInfo)
            {
                if (info.eDetectorIndex == NovelDetectorImaging.NovelDetectorIndex.NDI_First_Detector)
                {
                    this.Detector1 = info.bDetectorUsed;
                }
                else if (info.eDetectorIndex == NovelDetectorImaging.NovelDetectorIndex.NDI_Second_Detector)
                {
                    this.Detector2 = info.bDetectorUsed;
                }
            }
            return true;
        }

        private NovelDetectorImaging.NovelSingleDetectorInfo DetectorInfo(NovelDetectorImaging detectorImageParam, NovelDetectorImaging.NovelDetectorIndex index)
        {
            // List.Find gives the first entry with the index, or null when there is none.
            NovelDetectorImaging.NovelSingleDetectorInfo info = detectorImageParam.vecSingleDetectorInfo.Find(d => d.eDetectorIndex == index);
            if (info == null)
            {
                // The new entry has only its index set and is added to the caller's list, so it
                // stays in the parameters after the call.
                info = new NovelDetectorImaging.NovelSingleDetectorInfo { eDetectorIndex = index };
                detectorImageParam.vecSingleDetectorInfo.Add(info);
            }
            return info;
        }
    }
}
