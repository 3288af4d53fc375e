/*
 * Holds the CT tick and the CT protocol as properties that raise a change notice on each set, and
 * copies them to and from the tomo stop criteria. The other criteria types are served through a
 * bare pair of values that the caller moves in and out of its own fields. Every Get and Set here
 * returns true.
 */
namespace LanbeFen.MainParamCtrls.Models
{
    using NovelSPECTAcqDefine;

    /// <summary>
    /// The CT section: whether a CT scan is added, and its protocol.
    /// </summary>
    public class AcqCTSetModel : BaseViewModel
    {
        private bool cTEnable;
        private string cTProtocol;

        public bool CTEnable
        {
            get { return this.cTEnable; }

            set { this.cTEnable = value; this.OnPropertyChanged("CTEnable"); }
        }

        /// <summary>
        /// Value of the chosen protocol, from NovelAcqData.CTProtocols.
        /// </summary>
        public string CTProtocol
        {
            get { return this.cTProtocol; }

            set { this.cTProtocol = value; this.OnPropertyChanged("CTProtocol"); }
        }

        /// <summary>
        /// Writes into the criteria the caller passes; a null CTProtocol is written as it is.
        /// </summary>
        public bool GetParams(ref NovelTomoScanStopCriteria tomoScanStopCriteria)
        {
            tomoScanStopCriteria.bCTEnable = this.CTEnable;
            tomoScanStopCriteria.strCTProtocol = this.CTProtocol;
            return true;
        }

        /// <summary>
        /// The gated tomo criteria is handled in its tomo form, so both criteria types share one
        /// mapping of the CT fields.
        /// </summary>
        public bool GetParams(ref NovelGatedTomoScanStopCriteria gatedTomoScanStopCriteria)
        {
            NovelTomoScanStopCriteria tomoScanStopCriteria = gatedTomoScanStopCriteria;
            return this.GetParams(ref tomoScanStopCriteria);
        }

        public bool SetParams(NovelTomoScanStopCriteria tomoScanStopCriteria)
        {
            this.CTEnable = tomoScanStopCriteria.bCTEnable;
            this.CTProtocol = tomoScanStopCriteria.strCTProtocol;
            return true;
        }

        /// <summary>
        /// The CT tick and protocol fields of the whole-body and dynamic criteria.
        /// </summary>
        public bool GetParams(ref bool bCTEnable, ref string strCTProtocol)
        {
            bCTEnable = this.CTEnable;
            strCTProtocol = this.CTProtocol;
            return true;
        }

        public bool SetParams(bool bCTEnable, string strCTProtocol)
        {
            this.CTEnable = bCTEnable;
            this.CTProtocol = strCTProtocol;
            return true;
        }
    }
}
