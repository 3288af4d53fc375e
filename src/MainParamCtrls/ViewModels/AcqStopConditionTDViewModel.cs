using System.Collections.ObjectModel;
using LanbeFen.MainParamCtrls.Models;

namespace LanbeFen.MainParamCtrls.ViewModels
{
    /// <summary>
    /// The dynamic stop condition: the phase table's rows and their conversion.
    /// </summary>
    public class AcqStopConditionTDViewModel : BaseViewModel
    {
        private ObservableCollection<AcqStopConditionTDModel> dataSource;

        public AcqStopConditionTDViewModel()
        {
            this.AcqStopCondition = new AcqStopConditionTDListModel();
            this.DataSource = this.AcqStopCondition.GetData();
        }

        public AcqStopConditionTDListModel AcqStopCondition { get; private set; }

        /// <summary>
        /// The rows the phase table shows and edits.
        /// </summary>
        public ObservableCollection<AcqStopConditionTDModel> DataSource
        {
            get { return this.dataSource; }

            set { this.dataSource = value; this.OnPropertyChanged("DataSource"); }
        }
    }
}
