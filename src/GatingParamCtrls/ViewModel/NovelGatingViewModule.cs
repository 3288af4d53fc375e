/*
 * Holds the gated-acquisition values as bindable properties. Each setter stores the new value and
 * raises a change notification through the base class only when the value differs, so repeated
 * assignments of the same value do not refresh bindings. GetInstance reaches one shared instance
 * and creates it on first use, but the constructor also stores itself as that instance, so the
 * most recently constructed object replaces any earlier one. GetEnumDesc is a static helper that
 * turns an enum value into its Description text.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using LanbeFen.QCCtrls.ViewModel;

namespace LanbeFen.GatingParamCtrls.ViewModel
{
    public class NovelGatingViewModule : ViewModuleBase
    {

        /// <summary>
        /// The shared instance, assigned both by GetInstance and by every constructor call.
        /// </summary>
        private static NovelGatingViewModule _instance = null;
        private double _nImagesPerCycle;
        private int _nMsPerImage;
        private int _AvgHrNum;
        private int _ErrorRange;
        private int _PeakTrack;
        private int _HeartRate;
        private int _PVCDelete;
        private int _PVCValue;

        /// <summary>
        /// An instance is created only if none exists yet; after an explicit new, this returns that
        /// newer object instead.
        /// </summary>
        public static NovelGatingViewModule GetInstance()
        {
            if (_instance == null)
            {
                _instance = new NovelGatingViewModule();
            }
            return _instance;
        }

        /// <summary>
        /// 每个周期图像数
        /// </summary>
        public double nImagesPerCycle
        {
            get
            {
                return _nImagesPerCycle;
            }
            set
            {
                if (this._nImagesPerCycle != value)
                {
                    this._nImagesPerCycle = value;
                    // The name string must match the property name exactly, or bound controls do
                    // not pick up the change; the same holds for each setter below.
                    this.RaisePropertyChanged("nImagesPerCycle");
                }
            }
        }
        /// <summary>
        ///每图像毫秒
        /// </summary>
        public int nMsPerImage { get { return _nMsPerImage; }
            set
            {
                if (!this._nMsPerImage.Equals(value))
                {
                    this._nMsPerImage = value;
                    this.RaisePropertyChanged("nMsPerImage");
                }
            }
        }

        public int AvgHrNum {
            get
            {
                return _AvgHrNum;
            }
            set
            {
                if (!this._AvgHrNum.Equals(value))
                {
                    this._AvgHrNum = value;
                    this.RaisePropertyChanged("AvgHrNum");
                }
            }
        }


        public int ErrorRange {
            get
            {
                return _ErrorRange;
            }
            set
            {
                if (!this._ErrorRange.Equals(value))
                {
                    this._ErrorRange = value;
                    this.RaisePropertyChanged("ErrorRange");
                }
            }
        }

        public int PeakTrack
        {
            get
            {
                return _PeakTrack;
            }
            set
            {
                if (!this._PeakTrack.Equals(value))
                {
                    this._PeakTrack = value;
                    this.RaisePropertyChanged("PeakTrack");
                }
            }
        }

        public int HeartRate {
            get
            {
                return _HeartRate;
            }
            set
            {
                if (!this._HeartRate.Equals(value))
                {
                    this._HeartRate = value;
                    this.RaisePropertyChanged("HeartRate");
                }
            }
        }

        public int PVCDelete {
            get
            {
                return _PVCDelete;
            }
            set
            {
                if (!this._PVCDelete.Equals(value))
                {
                    this._PVCDelete = value;
                    this.RaisePropertyChanged("PVCDelete");
                }
            }
        }

        public int PVCValue {
            get
            {
                return _PVCValue;
            }
            set
            {
                if (!this._PVCValue.Equals(value))
                {
                    this._PVCValue = value;
                    this.RaisePropertyChanged("PVCValue");
                }
            }
        }

        public void BandeGatedFrameType()
        {
        }

        public void BandeTimeFramtType()
        {
        }
  
        public NovelGatingViewModule()
        {
            BandeTimeFramtType();
            BandeGatedFrameType();
            _instance = this;
        }

        /// <summary>
        /// Looks up the enum's field under the name ToString gives and returns the first
        /// DescriptionAttribute text; a member with no such attribute, e.g. one named Foo, returns
        /// "Foo".
        /// </summary>
        public static string GetEnumDesc(Enum e)
        {
            FieldInfo EnumInfo = e.GetType().GetField(e.ToString());
            DescriptionAttribute[] EnumAttributes = (DescriptionAttribute[])EnumInfo.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (EnumAttributes.Length > 0)
            {
                return EnumAttributes[0].Description;
            }
            return e.ToString();
        }
    }
}
