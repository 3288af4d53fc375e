/*
 * Holds one parameter type for binding: its group ID, name, enabled flag, text value and the
 * selected protocol item. Each setter stores the new value and then raises OnPropertyChanged with
 * the property's name, so any bound view re-reads it. No setter compares the old and new values,
 * so assigning the same value still raises a notification.
 */
using LanbeFen.NovelCTParamCtrls.Models;
using LanbeFen.NovelCTParamCtrls.ViewModels;

namespace LanbeFen.NovelCTParamCtrls.Models
{
    public class NovelCTParameterType : BaseViewModel
    {
        private int groupID;
        private string typeName;
        private GarsaRixs selectProtocolItem;
        private bool isTypeEnabled;
        private string typeValue;

        public GarsaRixs SelectProtocolItem
        {
            get 
            { 
                return selectProtocolItem; 
            }
            set 
            { 
                selectProtocolItem = value;
                // The string must match the property name exactly. If the property is renamed and
                // this string is not, bindings to it stop refreshing.
                OnPropertyChanged("SelectProtocolItem");
            }
        }

        public string TypeName
        {
            get { return typeName; }
            set 
            { 
                typeName = value;
                OnPropertyChanged("TypeName");
            }
        }
        public bool IsTypeEnabled
        {
            get { return isTypeEnabled; }
            set 
            { 
                isTypeEnabled = value;
                OnPropertyChanged("IsTypeEnabled");
            }
        }
        public int GroupID {
            get { return groupID; } 
            set 
            {
                groupID = value;
                OnPropertyChanged("GroupID");
            } 
        }
        public string TypeValue
        {
            get { return typeValue; }
            set
            {
                typeValue = value;
                OnPropertyChanged("TypeValue");
            }
        }

    }
}
