/*
 * Holds the reconstruction settings of one CT series as notifying properties, each setter storing
 * the value and raising PropertyChanged under the property's name with no check. The per-type
 * recon copies derive from it, and the view model copies each of their changes onto the selected
 * protocol's ReconData by that name. The view model reads ReconStartPosition, ReconEndPosition,
 * ReconLength and ImageThickness to place the recon range and its markers. It keeps the range and
 * thickness found at selection.
 */
using System.Collections.Generic;
using LanbeFen.MainParamCtrls.Data;

namespace LanbeFen.NovelCTParamCtrls.DataBase
{
    /// <summary>
    /// The reconstruction settings of one CT protocol; saved with the protocol as XML and copied
    /// through JSON, and the base of the per-type recon data the panels show.
    /// </summary>
    public class NovelCTReconDataBase : NovelCTDataBase
    {
        /// <summary>
        /// Backing fields, each written only by its own setter.
        /// </summary>
        private string imageSeriesID;
        private string kernelName;
        /// <summary>
        /// double, while the table position and recon length they are computed from are float.
        /// </summary>
        private double reconStartPosition;
        private double reconEndPosition;
        private float reconLength;
        /// <summary>
        /// Sets the half-slice margin in CalcScanPosition: 5 mm gives 2.5 mm, and 10 mm over a 10
        /// mm axial opening gives none.
        /// </summary>
        private float imageThickness;
        private List<NovelValue> axialScanThickness;
        private List<NovelValue> helicalScanThickness;
        private List<NovelValue> interlamellarSpacings;
        private float helicalReconIncrement;
        private int fov;
        private float reconX;
        private float reconY;
        private uint startingAcquisitionNumber;
        private uint endAcquisitionNumber;
        private int winWidth;
        private int winLevel;
        private uint ibc;
        private uint demotion;
        private uint mar;
        private int fullRecon;
        private uint lisa;
        private uint lisaWeighting;
        private int previewRecon;

        public string ImageSeriesID
        {
            get { return this.imageSeriesID; }
            set
            {
                this.imageSeriesID = value;
                this.OnPropertyChanged("ImageSeriesID");
            }
        }

        public string KernelName
        {
            get { return this.kernelName; }
            set
            {
                this.kernelName = value;
                this.OnPropertyChanged("KernelName");
            }
        }

        /// <summary>
        /// Recon start, mm; above the end when the scan runs from high to low.
        /// </summary>
        public double ReconStartPosition
        {
            get { return this.reconStartPosition; }
            set
            {
                // Either order is accepted: UpdateCTScopePosition takes the smaller of start and
                // end as the marker start, so 120 and 80 place the markers from 80 to 120.
                this.reconStartPosition = value;
                this.OnPropertyChanged("ReconStartPosition");
            }
        }

        public double ReconEndPosition
        {
            get { return this.reconEndPosition; }
            set
            {
                // GetTempData keeps this value and the start, as found at selection, in tempEnd
                // and tempStart.
                this.reconEndPosition = value;
                this.OnPropertyChanged("ReconEndPosition");
            }
        }

        public float ReconLength
        {
            get { return this.reconLength; }
            set
            {
                // The distance the range spans: CalcScanPosition puts the start this far below the
                // table position, and for axial CalcNumberOfAcquisition divides it by Feed.
                this.reconLength = value;
                this.OnPropertyChanged("ReconLength");
            }
        }

        /// <summary>
        /// Slice thickness, mm.
        /// </summary>
        public float ImageThickness
        {
            get { return this.imageThickness; }
            set
            {
                // UpdateReconPositionByImageThickness catches a change by an exact comparison with
                // the last thickness it saw, then recomputes the recon range. Setting the same
                // value again does nothing there.
                this.imageThickness = value;
                this.OnPropertyChanged("ImageThickness");
            }
        }

        /// <summary>
        /// The axial slice thicknesses offered for the collimator opening.
        /// </summary>
        public List<NovelValue> AxialScanThickness
        {
            get { return this.axialScanThickness; }
            set
            {
                // Replacing the list raises AxialScanThickness; changing its items raises nothing,
                // and ImageThickness is not adjusted to fit the new list.
                this.axialScanThickness = value;
                this.OnPropertyChanged("AxialScanThickness");
            }
        }

        /// <summary>
        /// The helical slice thicknesses offered for the collimator opening.
        /// </summary>
        public List<NovelValue> HelicalScanThickness
        {
            get { return this.helicalScanThickness; }
            set
            {
                this.helicalScanThickness = value;
                this.OnPropertyChanged("HelicalScanThickness");
            }
        }

        /// <summary>
        /// The helical slice spacings offered for the slice thickness.
        /// </summary>
        public List<NovelValue> InterlamellarSpacings
        {
            get { return this.interlamellarSpacings; }
            set
            {
                // Like the thickness lists, replaced as a whole; HelicalReconIncrement is not
                // changed with it.
                this.interlamellarSpacings = value;
                this.OnPropertyChanged("InterlamellarSpacings");
            }
        }

        public float HelicalReconIncrement
        {
            get { return this.helicalReconIncrement; }
            set
            {
                this.helicalReconIncrement = value;
                this.OnPropertyChanged("HelicalReconIncrement");
            }
        }

        /// <summary>
        /// Field of view, mm.
        /// </summary>
        public int Fov
        {
            get { return this.fov; }
            set
            {
                this.fov = value;
                this.OnPropertyChanged("Fov");
            }
        }

        public float ReconX
        {
            get { return this.reconX; }
            set
            {
                this.reconX = value;
                this.OnPropertyChanged("ReconX");
            }
        }

        public float ReconY
        {
            get { return this.reconY; }
            set
            {
                this.reconY = value;
                this.OnPropertyChanged("ReconY");
            }
        }

        /// <summary>
        /// uint, so 0 is the lowest value; nothing here keeps it at or below EndAcquisitionNumber.
        /// </summary>
        public uint StartingAcquisitionNumber
        {
            get { return this.startingAcquisitionNumber; }
            set
            {
                this.startingAcquisitionNumber = value;
                this.OnPropertyChanged("StartingAcquisitionNumber");
            }
        }

        public uint EndAcquisitionNumber
        {
            get { return this.endAcquisitionNumber; }
            set
            {
                this.endAcquisitionNumber = value;
                this.OnPropertyChanged("EndAcquisitionNumber");
            }
        }

        public int WinWidth
        {
            get { return this.winWidth; }
            set
            {
                this.winWidth = value;
                this.OnPropertyChanged("WinWidth");
            }
        }

        public int WinLevel
        {
            get { return this.winLevel; }
            set
            {
                this.winLevel = value;
                this.OnPropertyChanged("WinLevel");
            }
        }

        /// <summary>
        /// These uint and int settings are stored and notified only; this class gives them no range
        /// or meaning.
        /// </summary>
        public uint Ibc
        {
            get { return this.ibc; }
            set
            {
                this.ibc = value;
                this.OnPropertyChanged("Ibc");
            }
        }

        public uint Demotion
        {
            get { return this.demotion; }
            set
            {
                this.demotion = value;
                this.OnPropertyChanged("Demotion");
            }
        }

        public uint Mar
        {
            get { return this.mar; }
            set
            {
                this.mar = value;
                this.OnPropertyChanged("Mar");
            }
        }

        public int FullRecon
        {
            get { return this.fullRecon; }
            set
            {
                this.fullRecon = value;
                this.OnPropertyChanged("FullRecon");
            }
        }

        public uint Lisa
        {
            get { return this.lisa; }
            set
            {
                this.lisa = value;
                this.OnPropertyChanged("Lisa");
            }
        }

        public uint LisaWeighting
        {
            get { return this.lisaWeighting; }
            set
            {
                this.lisaWeighting = value;
                this.OnPropertyChanged("LisaWeighting");
            }
        }

        public int PreviewRecon
        {
            get { return this.previewRecon; }
            set
            {
                // An int setting like FullRecon; any value is stored.
                this.previewRecon = value;
                this.OnPropertyChanged("PreviewRecon");
            }
        }
    }
}
