/*
 * Loads CT or NM protocol lists from a config file under the application base directory, keeps a
 * template list (initProtocols) beside the working list (Protocols), and swaps the scan and recon
 * sub-panels to match the selected protocol. InitCTDefaultData looks up templates in
 * initProtocols, so InitCTProtocol must set initProtocols before calling it. When not in location
 * mode, TOPO entries are taken out of the list and the last one removed is kept in tempTOPO. Six
 * holder objects built in InitCommand report their property changes through OnDataCopyChanged.
 */
using Novel.CommonUtil.Helpers;
using NovelCT;
using NovelSPECTAcqDefine;
using LanbeFen.NovelCTParamCtrls.Command;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.Models;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LanbeFen.NovelCTParamCtrls.ViewModels
{
    public partial class GarsaRixViewModel : BaseViewModel
    {
        /// <summary>
        /// Orders the recon range by ScanDirection: 0 puts the smaller value in ReconStartPosition,
        /// any other value puts the larger one there. Example: start 120, end 30 gives 30→120 for
        /// direction 0 and 120→30 for direction 1.
        /// </summary>
        private void OnChangeScanOrientation()
        {
            if (SelectProtocolItem != null)
            {
                double reconStart = 0;
                double reconEnd = 0;
                // Min and max are taken before either field is written, so the swap works
                // whichever field held the smaller value.
                reconStart = Math.Min(SelectProtocolItem.ReconData.ReconStartPosition, SelectProtocolItem.ReconData.ReconEndPosition );
                reconEnd = Math.Max(SelectProtocolItem.ReconData.ReconStartPosition, SelectProtocolItem.ReconData.ReconEndPosition );

                // This comparison is case-sensitive, unlike ChangeProtocol. Any other type (TOPO,
                // or lower-case names) keeps its recon values unchanged but still reaches the
                // scope update below.
                if (SelectProtocolItem.ProtocolType == "AXIAL")
                {
                    if (SelectProtocolItem.ClusterData.ScanDirection.Equals(0u))
                    {
                        SelectProtocolItem.ReconData.ReconStartPosition = reconStart;
                        SelectProtocolItem.ReconData.ReconEndPosition = reconEnd;
                    }
                    else
                    {
                        SelectProtocolItem.ReconData.ReconStartPosition = reconEnd;
                        SelectProtocolItem.ReconData.ReconEndPosition = reconStart;
                    }
                }
                else if (SelectProtocolItem.ProtocolType == "HELICAL")
                {
                    if (SelectProtocolItem.ClusterData.ScanDirection.Equals(0u))
                    {
                        SelectProtocolItem.ReconData.ReconStartPosition = reconStart;
                        SelectProtocolItem.ReconData.ReconEndPosition = reconEnd;
                    }
                    else
                    {
                        SelectProtocolItem.ReconData.ReconStartPosition = reconEnd;
                        SelectProtocolItem.ReconData.ReconEndPosition = reconStart;
                    }
                }

                // Always gets the ascending pair, whatever the direction.
                UpdateCTScanScopePosition(SelectProtocolItem, reconStart, reconEnd);
            }
        }

        private void InitCommand()
        {
            TopoProtocolData = new NovelTopoProtocolData();
            TopoReconProtoData = new NovelTopoReconProtoData();

            AxialProtocolData = new NovelAxialProtocolData();
            AxialReconProtoData = new NovelAxialReconProtoData();

            HelicalProtocolData = new NovelHelicalProtocolData();
            HelicalReconProtoData = new NovelHelicalReconProtoData();
            // What a sub-panel edits in a holder is brought into the selected protocol.
            foreach (NovelCTDataBase copy in new NovelCTDataBase[] { TopoProtocolData, TopoReconProtoData, AxialProtocolData, AxialReconProtoData, HelicalProtocolData, HelicalReconProtoData })
            {
                copy.PropertyChanged += OnDataCopyChanged;
            }
            // Starts empty. AddProtocol appends to it and RefreshData makes it the displayed list.
            garsaRixs = new ObservableCollection<GarsaRixs>();
            AddCommand = new RelayCommandExc(OnAddProtocolCtrl);
            RemoveCommand = new RelayCommandExc(OnRemoveCtrl);
            InsertCommand = new RelayCommandExc(OnInsertProtocol);
            RefreshProtocolCommand = new RelayCommandExc(OnRefreshProtocol);
            // The two collimator-opening commands run the image-thickness handlers, and the
            // image-thickness command runs the spacing handler. The binding here is what executes.
            ChangeHelicalCollimatorOpeningCommand = new RelayCommandExc(OnChangeHelicalImageThiness);
            ChangeCollimatorOpeningCommand = new RelayCommandExc(OnChangeImageThiness);
            ChangeHelicalImageThicknessCommand = new RelayCommandExc(OnChangeHelicalInterlamellarSpacing);
            ChangeScanSpeedCommand = new RelayCommandExc(OnChangeScanTime);
            ChangeScanOrientationCommand = new RelayCommandExc(OnChangeScanOrientation);
            UpdateCTScopePositionCommand = new RelayCommandExc(UpdateCTScopePosition);
            CalcScanPositionCommand = new RelayCommandExc(CalcScanPosition);
            CalcNumberOfAcqCommand = new RelayCommandExc(CalcNumberOfAcquisition);
            UpdateReconPositionCommand = new RelayCommandExc(UpdateReconPositionByImageThickness);
            ConfirmWarmupCommand = new RelayCommandExc(OnConfirmWarmupCommand);
            CancelWarmupCommand = new RelayCommandExc(OnCancelWarmupCommand);
            TermWarmupCommand = new RelayCommandExc(OnTermWarmupCommand);
        }

        /// <summary>
        /// Stores and returns the same argument, so a caller can set ActivityScanParam and use the
        /// value in one expression.
        /// </summary>
        public T SetActivityScanParam<T>(T scanParam)
        {
            ActivityScanParam = scanParam;
            return scanParam;
        }

        /// <summary>
        /// Only the name is carried over into the new entry. Every other field keeps the
        /// GarsaRixs defaults.
        /// </summary>
        private void AddProtocol(GarsaRixs protocol)
        {
            GarsaRixs item = new GarsaRixs();
            item.ProtocolName = protocol.ProtocolName;
            garsaRixs.Add(item);
            // From here on Protocols is garsaRixs itself, so any previously loaded protocol list
            // is no longer shown.
            RefreshData();
        }

        public void InitCTProtocol(bool bCTLocationModel, NovelCTScanParam cTScanParam = null)
        {
            IsCTLocationModel = bCTLocationModel;
            // Plain string concatenation, so the config value must be a relative name with no
            // leading separator.
            string filePath = AppDomain.CurrentDomain.BaseDirectory + NovelSPECTAcqCTConfig.cTProtocol;
            var kvctProtocols = UpdateProtocolData(filePath);
            initProtocolsSource = InitScanProtocol(kvctProtocols);
            // initProtocols and Protocols come from separate JsonHelper.Convert calls, not a
            // shared reference. Edits are meant to go to Protocols while initProtocols stays the
            // template source for InitCTDefaultData.
            initProtocols = JsonHelper.Convert<ObservableCollection<GarsaRixs>>(initProtocolsSource);
            Protocols = JsonHelper.Convert<ObservableCollection<GarsaRixs>>(initProtocols);
            // With no scan parameter, the full list, TOPO included, is kept regardless of
            // bCTLocationModel.
            if (cTScanParam != null)
            {
                if (cTScanParam.Protocols != null)
                {
                    //不覆盖本地DB已有数据
                    Protocols?.Clear();
                    // Builds a new collection and assigns it to Protocols, so the Clear above only
                    // empties the file-loaded list.
                    InitCTDefaultData(bCTLocationModel, cTScanParam);
                }
                else
                {
                    #region 定位相关，第一个为TOPO的协议需要删除掉
                    if (!bCTLocationModel)/*定位不显示TOPO*/
                    {
                        if (Protocols != null)
                        {
                            for (int i = 0; i < Protocols.Count; i++)
                            {
                                if (Protocols[i].ProtocolType.ToUpper()=="TOPO")
                                {
                                    tempTOPO = Protocols[i];
                                    // Decrementing i makes the next pass re-check the same index,
                                    // which now holds the element after the one removed. Example:
                                    // TOPO at 0 sets i to -1, the loop raises it to 0, and the new
                                    // first item is tested.
                                    Protocols.RemoveAt(i--);
                                }
                            }
                        }
                    }
                    #endregion
                    // Writes the filtered list back into the caller's parameter, so later reads of
                    // cTScanParam.Protocols see it without TOPO when not in location mode.
                    cTScanParam.Protocols = JsonHelper.Convert<ObservableCollection<NovelCTSeriesInfo>>(Protocols);
                }
            }
            // Null when the list is empty. ChangeProtocol treats null as clearing both panels.
            SelectProtocolItem = Protocols?.FirstOrDefault();
        }

        /// <summary>
        /// cTScanParam defaults to null, but the first check reads cTScanParam.Protocols. Callers
        /// must pass a non-null value, as InitCTProtocol does.
        /// </summary>
        private void InitCTDefaultData(bool bCTLocationModel, NovelCTScanParam cTScanParam = null)
        {
            var defaultProtocols = new ObservableCollection<GarsaRixs>();
            if (cTScanParam.Protocols != null)
            {
                foreach (NovelCTSeriesInfo protocol in cTScanParam.Protocols)
                {
                    if (protocol != null && protocol.protocolType != null)
                    {
                        // The template is matched by protocol type ignoring case, and the first
                        // match wins when several share a type.
                        var template = JsonHelper.Convert<GarsaRixs>(initProtocols.Where(p => p.ProtocolType.ToUpper() == protocol.protocolType.ToUpper()).FirstOrDefault());
                        // Entries with a null item or null protocolType were skipped above, so the
                        // result can be shorter than cTScanParam.Protocols.
                        var defaultProtocol = ConvertToGarsaRixs(template, protocol);
                        defaultProtocols.Add(defaultProtocol);
                    }
                }
                #region 定位相关，第一个为TOPO的协议需要删除掉
                if (!bCTLocationModel)/*定位不显示TOPO*/
                {
                    for (int i = 0; i < defaultProtocols.Count; i++)
                    {
                        if (defaultProtocols[i].ProtocolType.ToUpper() == "TOPO")
                        {
                            tempTOPO = defaultProtocols[i];
                            defaultProtocols.RemoveAt(i--);
                        }
                    }
                }
                #endregion
            }
            // If cTScanParam.Protocols was null, Protocols becomes an empty collection.
            Protocols = defaultProtocols;
        }
        /// <summary>
        /// Unlike the CT path, location mode is forced off, TOPO entries are not removed, and
        /// Protocols is the same collection object as initProtocols.
        /// </summary>
        public void InitNMProtocol()
        {
            IsCTLocationModel = false;
            string filePath = AppDomain.CurrentDomain.BaseDirectory + NovelSPECTAcqCTConfig.nMProtocol;
            var kvctProtocols = UpdateProtocolData(filePath);
            initProtocols = InitScanProtocol(kvctProtocols);
            Protocols = initProtocols;
            SelectProtocolItem = Protocols?.FirstOrDefault();
        }
        private void RefreshData()
        {
            Protocols = garsaRixs;
        }

        /// <summary>
        /// 添加控件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctrl"></param>
        /// <param name="tabItem"></param>
        private void AddControl<T>(T ctrl, TabItem tabItem) where T : FrameworkElement
        {
            // The outgoing control's DataContext is cleared before it is replaced, so it stops
            // binding to this view model's data.
            if (tabItem.Content is FrameworkElement content)
            {
                RemoveControl(content);
            }
            tabItem.Content = ctrl;
        }

        /// <summary>
        /// 删除控件
        /// </summary>
        /// <param name="control"></param>
        private void RemoveControl(FrameworkElement control)
        {
            control.DataContext = null;
        }

        /// <summary>
        /// GetTempData runs before the panels are chosen. The type match ignores case. An unknown
        /// type leaves ClusterCtrl and ReconCtrl as they were, while null clears both.
        /// </summary>
        private void ChangeProtocol(GarsaRixs protocol)
        {
            if (protocol != null)
            {
                GetTempData(protocol);
                switch (protocol.ProtocolType.ToUpper())
                {
                    case "TOPO":
                        ClusterCtrl = topoScanProtocol;
                        ReconCtrl = topoReconProtocol;
                        ProtocolData(ClusterCtrl, ReconCtrl, protocol);
                        break;
                    case "AXIAL":
                        ClusterCtrl = axialScanProtocol;
                        ReconCtrl = axialReconProtocol;
                        ProtocolData(ClusterCtrl, ReconCtrl, protocol);
                        break;
                    case "HELICAL":
                        ClusterCtrl = helScanProtocol;
                        ReconCtrl = heliReconProtocol;
                        ProtocolData(ClusterCtrl, ReconCtrl, protocol);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                ClusterCtrl = null;
                ReconCtrl = null;
            }
        }

        public void VerifyTaskState(Action<GarsaRixs> protocolsAction)
        {
            // Only one callback is held; each call replaces the previous one.
            VerifyTaskStateAction = protocolsAction;
        }

        private void SelectProtocolItemChanged(GarsaRixs protocols)
        {
            // A null selection never reaches the callback, so clearing the selection does not
            // trigger verification.
            if (protocols != null)
            {
                VerifyTaskStateAction?.Invoke(protocols);
            }
        }


    }
}
