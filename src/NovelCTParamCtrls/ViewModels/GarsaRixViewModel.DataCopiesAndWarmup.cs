using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using NovelCT;
using NovelLogManagement;
using NovelSCRC;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.Models;
using LanbeFen.NovelCTParamCtrls.Utils;
using LanbeFen.TelneRenParamCtrls.Interface;

namespace LanbeFen.NovelCTParamCtrls.ViewModels
{
    public partial class GarsaRixViewModel : BaseViewModel
    {
        public NovelTopoProtocolData TopoProtocolData { get; set; }

        public NovelTopoReconProtoData TopoReconProtoData { get; set; }

        /// <summary>
        /// True once a protocol has been selected.
        /// </summary>
        public bool IsSelectProtocol
        {
            get => isSelectProtocol;
            set
            {
                isSelectProtocol = value;
                OnPropertyChanged("IsSelectProtocol");
            }
        }

        /// <summary>
        /// The scan panel of the selected protocol's type; null when nothing is selected.
        /// </summary>
        public UserControl ClusterCtrl
        {
            get => clusterCtrl;
            set
            {
                clusterCtrl = value;
                OnPropertyChanged("ClusterCtrl");
            }
        }

        /// <summary>
        /// The recon panel of the selected protocol's type; null when nothing is selected.
        /// </summary>
        public UserControl ReconCtrl
        {
            get => reconCtrl;
            set
            {
                reconCtrl = value;
                OnPropertyChanged("ReconCtrl");
            }
        }

        /// <summary>
        /// Reads a CT protocol file: the XML before its 32-character ID. A missing file gives null,
        /// which leaves the protocol list empty.
        /// </summary>
        private NovelScanProtocol UpdateProtocolData(string filePath)
        {
            if (!File.Exists(filePath))
            {
                NovelLog.WriteLog(Log4NetLevel.Error, NovelLogCategory.NovelMedicalStation, "GarsaRixViewModel", "CT protocol file {0} not found", filePath);
                return null;
            }
            string protocolID = null;
            string xml = NovelXmlHelper.XmlSplit(filePath, Encoding.UTF8, ref protocolID);
            using (StringReader reader = new StringReader(xml))
            {
                return (NovelScanProtocol)new XmlSerializer(typeof(NovelScanProtocol)).Deserialize(reader);
            }
        }

        /// <summary>
        /// The scan and recon data copies that the panels of a protocol type show and the Get
        /// methods read; nulls for another type.
        /// </summary>
        private (NovelCTClusterDataBase Cluster, NovelCTReconDataBase Recon) GetDataCopies(string protocolType)
        {
            switch (protocolType.ToUpper())
            {
                case "TOPO":
                    return (TopoProtocolData, TopoReconProtoData);
                case "AXIAL":
                    return (AxialProtocolData, AxialReconProtoData);
                case "HELICAL":
                    return (HelicalProtocolData, HelicalReconProtoData);
                default:
                    return (null, null);
            }
        }

        /// <summary>
        /// True while the data copies are filled on selection or from SetParams; what that puts into
        /// them is not brought into the protocol.
        /// </summary>
        private bool fillingCopies;

        /// <summary>
        /// Brings a value edited in a sub-panel into the selected protocol: a change of the scan or
        /// recon data copy of its type is set on its ClusterData or ReconData under the same name.
        /// </summary>
        private void OnDataCopyChanged(object sender, PropertyChangedEventArgs e)
        {
            var copies = fillingCopies || SelectProtocolItem == null ? (null, null) : GetDataCopies(SelectProtocolItem.ProtocolType);
            NovelCTDataBase protocolData = sender == copies.Cluster ? SelectProtocolItem.ClusterData : sender == copies.Recon ? SelectProtocolItem.ReconData : null;
            var property = protocolData?.GetType().GetProperty(e.PropertyName);
            property?.SetValue(protocolData, property.GetValue(sender));
        }

        /// <summary>
        /// Fills the data copies of the protocol's type from the protocol and hands them to the
        /// type's scan and recon panels.
        /// </summary>
        private void ProtocolData(UserControl clusterCtrl, UserControl reconCtrl, GarsaRixs protocol)
        {
            switch (protocol.ProtocolType.ToUpper())
            {
                case "TOPO":
                    UpdateTOPOParams(protocol);
                    break;
                case "AXIAL":
                    UpdateAxialParams(protocol);
                    break;
                case "HELICAL":
                    UpdateHelicalParams(protocol);
                    break;
            }
            var copies = GetDataCopies(protocol.ProtocolType);
            ITelneRenClusterProtocol clusterProtocol = (ITelneRenClusterProtocol)clusterCtrl;
            clusterProtocol.ClusterDataSource = copies.Cluster;
            clusterProtocol.GetDataSource();
            ITelneRenReconProtocol reconProtocol = (ITelneRenReconProtocol)reconCtrl;
            reconProtocol.ReconDataSource = copies.Recon;
            reconProtocol.GetDataSource();
        }

        /// <summary>
        /// Keeps the protocol's recon range and slice thickness as they were when it was selected.
        /// </summary>
        private void GetTempData(GarsaRixs protocol)
        {
            tempStart = protocol.ReconData.ReconStartPosition;
            tempEnd = protocol.ReconData.ReconEndPosition;
            tempImageThickness = oldImageThickness = protocol.ReconData.ImageThickness;
        }

        /// <summary>
        /// Makes the panels of a protocol type editable while the selected protocol is neither being
        /// scanned nor scanned. Without a type (nothing selected) nothing changes.
        /// </summary>
        private void UpdateUnScanedSate(string protocolType)
        {
            var copies = protocolType == null ? (null, null) : GetDataCopies(protocolType);
            if (copies.Cluster == null || SelectProtocolItem == null)
            {
                return;
            }
            isUnScanned = !SelectProtocolItem.IsScanning && !SelectProtocolItem.IsEndScan;
            copies.Cluster.IsUnScanned = copies.Cluster.IsEnabledCtrl = isUnScanned;
            copies.Recon.IsUnScanned = copies.Recon.IsEnabledCtrl = isUnScanned;
        }

        /// <summary>
        /// Recomputes the selected axial or helical protocol's recon range from its table position,
        /// recon length, slice thickness and collimator opening, with the margins the protocol file
        /// reader uses for scan direction 0, then orders it by the scan direction and moves its
        /// markers.
        /// </summary>
        private void CalcScanPosition()
        {
            string protocolType = SelectProtocolItem?.ProtocolType.ToUpper();
            if (protocolType != "AXIAL" && protocolType != "HELICAL")
            {
                return;
            }
            NovelCTClusterDataBase clusterData = SelectProtocolItem.ClusterData;
            NovelCTReconDataBase reconData = SelectProtocolItem.ReconData;
            double halfSlice = reconData.ImageThickness / 2;
            double start;
            double end;
            if (protocolType == "AXIAL")
            {
                // A 10 mm slice over a 10 mm opening has no half-slice margin.
                if (reconData.ImageThickness == 10 && clusterData.CollimatorOpening == reconData.ImageThickness)
                {
                    halfSlice = 0;
                }
                start = clusterData.TablePosition - reconData.ReconLength - halfSlice;
                end = clusterData.TablePosition + halfSlice;
            }
            else
            {
                start = clusterData.TablePosition - reconData.ReconLength + halfSlice;
                end = clusterData.CollimatorOpening == reconData.ImageThickness ? clusterData.TablePosition : clusterData.TablePosition + halfSlice;
            }
            UpdateCTScanScopePosition(SelectProtocolItem, start, end);
            UpdateCTScopePosition();
        }

        /// <summary>
        /// Sets the selected axial protocol's number of acquisitions to the feeds its recon length
        /// needs. A feed of 0 (every acquisition at one table position) leaves it as it is.
        /// </summary>
        private void CalcNumberOfAcquisition()
        {
            if (SelectProtocolItem?.ProtocolType.ToUpper() != "AXIAL" || SelectProtocolItem.ClusterData.Feed <= 0)
            {
                return;
            }
            SelectProtocolItem.ClusterData.NumberOfAcquisitions = (uint)Math.Max(1, Math.Ceiling(SelectProtocolItem.ReconData.ReconLength / SelectProtocolItem.ClusterData.Feed));
            AxialProtocolData.NumberOfAcquisitions = SelectProtocolItem.ClusterData.NumberOfAcquisitions;
        }

        /// <summary>
        /// When the slice thickness chosen in the recon panel changed, recomputes the recon range,
        /// whose half-slice margins depend on it.
        /// </summary>
        private void UpdateReconPositionByImageThickness()
        {
            NovelCTReconDataBase reconCopy = SelectProtocolItem == null ? null : GetDataCopies(SelectProtocolItem.ProtocolType).Recon;
            if (reconCopy == null)
            {
                return;
            }
            newImageThickness = reconCopy.ImageThickness;
            if (newImageThickness != oldImageThickness)
            {
                oldImageThickness = newImageThickness;
                CalcScanPosition();
            }
        }

        /// <summary>
        /// Moves the selected protocol's markers on the CT scout and the SPECT scouts to the recon
        /// range shown in the recon panel.
        /// </summary>
        private void UpdateCTScopePosition()
        {
            NovelCTReconDataBase reconCopy = SelectProtocolItem == null ? null : GetDataCopies(SelectProtocolItem.ProtocolType).Recon;
            if (reconCopy == null || SelectProtocolItem.ProtocolType.ToUpper() == "TOPO")
            {
                return;
            }
            double start = Math.Min(reconCopy.ReconStartPosition, reconCopy.ReconEndPosition);
            double end = Math.Max(reconCopy.ReconStartPosition, reconCopy.ReconEndPosition);
            SetCTScanScopeInBedScaleByTag(SelectProtocolItem, start, end);
            for (int j = 0; CurrentCTScanWidget != null && j < EnergySetCount; j++)
            {
                CurrentCTScanWidget.GetSPECTScanImagePanelAt(j)?.GetScoutImageController(0)?.SetCTScanScopeInBedScaleByTag(SelectProtocolItem, start, end);
                CurrentCTScanWidget.GetSPECTScanImagePanelAt(j)?.GetScoutImageController(1)?.SetCTScanScopeInBedScaleByTag(SelectProtocolItem, start, end);
            }
        }

        /// <summary>
        /// Connects the CT scanner's controller and follows its heat-storage reports. A connected
        /// scanner first offers the tube warm-up.
        /// </summary>
        private void InitCTSCRC()
        {
            novelSCRC = new NovelSCRCImpl();
            novelSCRC.EvHeatStorageChanged += OnHeatStorage;
            connectResult = novelSCRC.Connect();
            IsShowWarmupNotice = connectResult == 0;
        }

        /// <summary>
        /// Shows the tube's heat storage; a warm-up that has ended closes the notice.
        /// </summary>
        private void OnHeatStorage(EvHeatStorage heatStorage)
        {
            HeatStorageInfo = heatStorage;
            WarmupHeatStorage = heatStorage.heatStorage.ToString("0") + "%";
            if (heatStorage.state != NovelSCRCState.WarmingUp)
            {
                IsTermWarmup = false;
                IsWarmupEnable = true;
                IsCTUnScaning = true;
                TermWarmupVisibility = Visibility.Hidden;
                CancelWarmupVisibility = Visibility.Visible;
                IsShowWarmupNotice = false;
            }
        }

        /// <summary>
        /// Starts the warm-up: no CT scan until it ends, terminate takes the place of cancel.
        /// </summary>
        private void OnConfirmWarmupCommand()
        {
            if (novelSCRC.StartWarmup() == 0)
            {
                IsWarmupEnable = false;
                IsCTUnScaning = false;
                IsTermWarmup = true;
                IsShowWarmHeatStorge = true;
                TermWarmupVisibility = Visibility.Visible;
                CancelWarmupVisibility = Visibility.Hidden;
            }
        }

        private void OnCancelWarmupCommand()
        {
            IsShowWarmupNotice = false;
        }

        /// <summary>
        /// Stops the warm-up; the controller's report of it ends the warm-up state.
        /// </summary>
        private void OnTermWarmupCommand()
        {
            novelSCRC.StopWarmup();
        }
    }
}
