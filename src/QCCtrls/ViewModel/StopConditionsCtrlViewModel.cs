/*
 * Bindable models for a list of stop conditions, each row holding Frames, FrameTime and PhaseTime
 * values as strings. Every setter stores its value and then calls RaisePropertyChanged from
 * ViewModuleBase with the property's name, so bound controls refresh. The view model exposes the
 * rows as an ObservableCollection, and replacing that collection is announced the same way.
 */
using LanbeFen.QCCtrls.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.QCCtrls.ViewModel
{
    public class StopConditionsCtrlModel : ViewModuleBase
    {

        private string _frames;
        private string _frametime;
        private string _phasetime;

        public string Frames
        {
            get
            {
                return this._frames;
            }
            set
            {
                this._frames = value;
                RaisePropertyChanged("Frames");
            }
        }
        public string FrameTime
        {
            get
            {
                return this._frametime;
            }
            set
            {
                this._frametime = value;
                RaisePropertyChanged("FrameTime");
            }
        }
        public string PhaseTime
        {
            get
            {
                return this._phasetime;
            }
            set
            {
                this._phasetime = value;
                RaisePropertyChanged("PhaseTime");
            }
        }

    }

    public class StopConditionsCtrlViewModel : ViewModuleBase
    {
        private System.Collections.ObjectModel.ObservableCollection<StopConditionsCtrlModel> _source;
        public System.Collections.ObjectModel.ObservableCollection<StopConditionsCtrlModel> StopConditionList
        {
            get
            {

                return this._source;
            }
            set
            {
                // Items added to or removed from the collection are reported by the collection
                // itself; this notification covers only swapping in a new collection.
                this._source = value;
                RaisePropertyChanged("StopConditionList");
            }
        }
    }
}
