/*
 * Base for view models: derived classes call RaisePropertyChanged with a property name so bound
 * views learn that value changed.
 */
using System.ComponentModel;

namespace LanbeFen.QCCtrls.ViewModel
{
    public class ViewModuleBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName)
        {
            // The local copy keeps an unsubscribe between check and call from causing a null
            // invocation.
            var handlerEvent = this.PropertyChanged;
            if (handlerEvent != null)
            {
                handlerEvent(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
