/*
 * A dialog view model for inserting a new protocol item based on an existing one. The protocol
 * constructor takes a converted clone of the given protocol, gives it a new ID and clears its scan
 * flags. It then fills two option lists whose enabled states depend on whether the source is a
 * localizer (TOPO) protocol. Choosing a scan type rewrites the clone's name, title and type and
 * attaches the clone to the chosen item. Insert hands that item to the callback registered through
 * SelectItem and closes the active insert window.
 */
using Novel.CommonUtil.Helpers;
using LanbeFen.NovelCTParamCtrls.Command;
using LanbeFen.NovelCTParamCtrls.Models;
using LanbeFen.NovelCTParamCtrls.Views;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace LanbeFen.NovelCTParamCtrls.ViewModels
{
    /// <summary>
    /// Insert protocol
    /// </summary>
   public class NovelCTInsertProtocolViewModel : BaseViewModel
    {
        /// <summary>
        /// With this constructor alone no protocol is held and LoadData is not run, so both lists
        /// stay empty and UpdateProtocolInfo does nothing.
        /// </summary>
        public NovelCTInsertProtocolViewModel()
        {
            InsertCommand = new RelayCommandExc(OnInsertProtocol);
            CancelCommand = new RelayCommandExc(OnCancelProtocol);
            this.scanType = new ObservableCollection<NovelCTParameterType>();
            this.protocolType = new ObservableCollection<NovelCTParameterType>();
        }

        public NovelCTInsertProtocolViewModel(GarsaRixs protocol) : this()
        {
            // This changes the caller's own protocol; every later edit goes to selectProtocolItem
            // instead.
            protocol.IsPopOpen = false;
            this.selectProtocolItem = JsonHelper.Convert<GarsaRixs>(protocol.Clone());
            // The "N" format gives 32 hex digits with no hyphens, so the inserted item never
            // shares the source's ID.
            this.selectProtocolItem.ProtocolID = Guid.NewGuid().ToString("N");
            this.selectProtocolItem.IsScanning = this.selectProtocolItem.IsEndScan = false;

            this.scanType = new ObservableCollection<NovelCTParameterType>();
            this.protocolType = new ObservableCollection<NovelCTParameterType>();

            // This must be set before LoadData, which reads IsLocalizer to enable or disable
            // options. The match ignores case and accepts substrings, so "topo" or "TOPO_X" both
            // count. A null ProtocolType would throw here.
            IsLocalizer = protocol.ProtocolType.ToUpper().Contains("TOPO");
            LoadData();
        }

        private GarsaRixs selectProtocolItem;
        private ObservableCollection<NovelCTParameterType> scanType;
        private ObservableCollection<NovelCTParameterType> protocolType;
        private bool isScanTypeSelected;
        private bool isProtocolTypeSelected;
        private bool isScanTypeEnabled;
        private bool isProtocolTypeEnabled;
        private bool isSelectItem;
        private bool isLocalizer;

        private NovelCTParameterType selectTypeItem;
        private NovelCTParameterType selectProtocolTypeItem;
        public Action<NovelCTParameterType> SelectedProtocol;


        /// <summary>
        /// Selected item
        /// </summary>
        public bool IsSelectItem
        {
            get => this.isSelectItem;
            set
            {
                this.isSelectItem = value;
            }
        }

        public NovelCTParameterType SelectTypeItem
        {
            get => selectTypeItem;
            set
            {
                // IsSelectItem becomes true even when value is null; in that case
                // UpdateProtocolInfo leaves the protocol untouched.
                selectTypeItem = value;
                IsSelectItem = true;
                UpdateProtocolInfo(this.selectProtocolItem);
            }
        }

        /// <summary>
        /// 更新协议信息
        /// </summary>
        /// <param name="protocol"></param>
        private void UpdateProtocolInfo(GarsaRixs protocol)
        {
            if (protocol != null && this.SelectTypeItem != null)
            {
                // The fields are rewritten only when the type differs from the current name. For
                // example, choosing CLUSTER on a protocol named "HELICAL" sets the name,
                // ProtocolType and ClusterData.ScanType to "CLUSTER" and the title to that item's
                // TypeName.
                if (this.selectTypeItem.TypeValue != protocol.ProtocolName)
                {
                    protocol.ProtocolName = this.SelectTypeItem.TypeValue;
                    protocol.ProtocolTitle = this.SelectTypeItem.TypeName;
                    protocol.ClusterData.ScanType = protocol.ProtocolType = this.SelectTypeItem.TypeValue;
                }

                // The item is linked to the protocol in both branches, so the item given to the
                // insert callback always carries the edited protocol.
                this.selectTypeItem.SelectProtocolItem = protocol;
            }
        }

        /// <summary>
        /// 被选择重建类型
        /// </summary>
        public NovelCTParameterType SelectProtocolTypeItem
        {
            get => this.selectProtocolTypeItem;
            set
            {
                this.selectProtocolTypeItem = value;
                this.OnPropertyChanged("SelectProtocolTypeItem");
            }
        }

        /// <summary>
        /// 是否已选中
        /// </summary>
        public bool IsScanTypeSelected
        {
            get => this.isScanTypeSelected;
            set
            {
                this.isScanTypeSelected = value;
            }
        }

        /// <summary>
        /// 是否已选中
        /// </summary>
        public bool IsProtocolTypeSelected
        {
            get => this.isProtocolTypeSelected;
            set
            {
                this.isProtocolTypeSelected = value;
            }
        }

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsScanTypeEnabled
        {
            get => this.isScanTypeEnabled;
            set
            {
                this.isScanTypeEnabled = value;
            }
        }

        /// <summary>
        ///  是否可用
        /// </summary>
        public bool IsProtocolTypeEnabled
        {
            get => this.isProtocolTypeEnabled;
            set
            {
                this.isProtocolTypeEnabled = value;
            }
        }

        public bool IsLocalizer
        {
            get { return isLocalizer; }
            set { isLocalizer = value; OnPropertyChanged(nameof(IsLocalizer)); }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<NovelCTParameterType> ScanTypeDataSource
        {
            get => this.scanType;
            set
            {
                this.scanType = value;
            }
        }

        /// <summary>
        /// 数据源
        /// </summary>
        public ObservableCollection<NovelCTParameterType> ProtocolTypeDataSource
        {
            get => this.protocolType;
            set
            {
                this.protocolType = value;
            }
        }

        /// <summary>
        /// 插入命令
        /// </summary>
        public ICommand InsertCommand { get; set; }

        /// <summary>
        /// 取消命令
        /// </summary>
        public ICommand CancelCommand { get; set; }
        /// <summary>
        /// 选择协议
        /// </summary>
        /// <param name="action"></param>
        public void SelectItem(Action<NovelCTParameterType> action)
        {
            // This must be called before Insert can do anything; a later call replaces the earlier
            // callback.
            this.SelectedProtocol = action;
        }
        /// <summary>
        /// 插入
        /// </summary>
        private void OnInsertProtocol()
        {
            // With no callback or no selection, the command does nothing and the window stays
            // open.
            if (this.SelectedProtocol != null && this.SelectTypeItem != null)
            {
                this.SelectedProtocol(this.SelectTypeItem);
                this.CloseWindow();
            }
        }

        /// <summary>
        /// 取消
        /// </summary>
        private void OnCancelProtocol()
        {
            this.CloseWindow();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="window"></param>
        private void CloseWindow(Window window)
        {
            if (window != null)
            {
                window.Close();
            }
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        private void CloseWindow()
        {
            // Only the first active window is considered. If some other window has focus, nothing
            // is closed.
            Window window = Application.Current.Windows.OfType<Window>().FirstOrDefault(item=>item.IsActive);
            if (window != null && window is NovelCTInsertProtocol win)
            {
                window.Close();
            }
        }

        /// <summary>
        /// 加载数据源
        /// </summary>
        private void LoadData()
        {
            // For a localizer source, RECON, AXIAL and HELICAL are disabled and TOPO is enabled.
            // For any other source the reverse applies. CLUSTER and TXT are always enabled.
            var reconType = new NovelCTParameterType() { TypeName = "重建", TypeValue = "RECON", IsTypeEnabled = !IsLocalizer };
            var clusterType = new NovelCTParameterType() { TypeName = "扫描系列", TypeValue = "CLUSTER", IsTypeEnabled = true };
            var txtType = new NovelCTParameterType() { TypeName = "文本项目", TypeValue = "TXT", IsTypeEnabled = true };

            // Items are appended to the existing collections, so each call adds three more entries
            // to each list.
            this.scanType.Add(reconType);
            this.scanType.Add(clusterType);
            this.scanType.Add(txtType);

            ScanTypeDataSource = this.scanType;

            var axialType = new NovelCTParameterType() { TypeName = "轴扫", TypeValue = "AXIAL", IsTypeEnabled = !IsLocalizer };
            var helicalType = new NovelCTParameterType() { TypeName = "螺旋扫描", TypeValue = "HELICAL", IsTypeEnabled = !IsLocalizer };
            var topoType = new NovelCTParameterType() { TypeName = "定位扫描", TypeValue = "TOPO", IsTypeEnabled = IsLocalizer };
            this.protocolType.Add(axialType);
            this.protocolType.Add(helicalType);
            this.protocolType.Add(topoType);
            ProtocolTypeDataSource = this.protocolType;
        }
    }
}
