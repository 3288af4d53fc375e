/*
 * Moves CT scan and reconstruction parameters between three forms: a NovelCTScanParam structure,
 * the axial and helical protocol data models that the view displays, and a GarsaRixs protocol's
 * ClusterData and ReconData. The Set methods copy from the structure into the models,
 * GetHelicalParams copies back the other way, and the Update methods load a protocol into the
 * models and record which protocol data they came from. The scope methods create, remove and move
 * scan ranges on the CT panel's scout controller and on both scout controllers of each SPECT panel
 * below EnergySetCount. Before drawing, positions are put in ascending order.
 * UpdateCTScanScopePosition writes them back ordered by scan direction and rounded to one decimal,
 * then mirrors them into the selected protocol's recon model. Defining DEBUG here keeps the
 * Debug.WriteLine traces in this file compiled in every build configuration.
 */
#define DEBUG

using NovelLogManagement;
using NovelSPECTAcqDefine;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using System.Collections.ObjectModel;
using NovelSPECTScanGeneralControl;

namespace LanbeFen.NovelCTParamCtrls.ViewModels
{
    public partial class GarsaRixViewModel : BaseViewModel
    {
        //绘制定位像上的select  List
        public ObservableCollection<GarsaRixs> NoTOPOProtocols { get; set; }

        /// <summary>
        /// Must be assigned before SetAxialParams or UpdateAxialParams runs, because both write
        /// into it without a null check.
        /// </summary>
        public NovelAxialProtocolData AxialProtocolData { get; set; }

        public NovelAxialReconProtoData AxialReconProtoData { get; set; }

        public NovelHelicalProtocolData HelicalProtocolData { get; set; }

        public NovelHelicalReconProtoData HelicalReconProtoData { get; set; }

        /// <summary>
        /// Set by UpdateAxialParams and UpdateHelicalParams to the ClusterData of the protocol they
        /// last loaded. ReconDataSource is set the same way from ReconData.
        /// </summary>
        public NovelCTClusterDataBase ClusterDataSource { get; set; }

        public NovelCTReconDataBase ReconDataSource { get; set; }

        /// <summary>
        /// Copies axialScanParam's scan and recon fields into the two axial models. BowtieFilter,
        /// Gate, Injector, Ibc, Demotion and Mar are set to 0, and VAFCountThreshold to 100,
        /// instead of being read from the input. Nothing is validated, so the method always returns
        /// true.
        /// </summary>
        public bool SetAxialParams(NovelCTScanParam novelCTScanParam)
        {
            #region    扫描参数
            AxialProtocolData.Kv = novelCTScanParam.axialScanParam.ct_AxialScanParam.kv;
            AxialProtocolData.Ma = novelCTScanParam.axialScanParam.ct_AxialScanParam.ma;
            AxialProtocolData.CollimatorOpening = novelCTScanParam.axialScanParam.ct_AxialScanParam.collimatorOpening;
            AxialProtocolData.BowtieFilter = 0;
            AxialProtocolData.ScanDirection = novelCTScanParam.axialScanParam.ct_AxialScanParam.scanDirection;
            AxialProtocolData.ScanSpeed = novelCTScanParam.axialScanParam.ct_AxialScanParam.scanSpeed;
            AxialProtocolData.TablePosition = novelCTScanParam.axialScanParam.ct_AxialScanParam.tablePosition;
            AxialProtocolData.Feed = novelCTScanParam.axialScanParam.ct_AxialScanParam.feed;
            AxialProtocolData.NumberOfAcquisitions = novelCTScanParam.axialScanParam.ct_AxialScanParam.numberOfAcquisitions;
            AxialProtocolData.TiltAngle = novelCTScanParam.axialScanParam.ct_AxialScanParam.tiltAngle;
            AxialProtocolData.StartMode = novelCTScanParam.axialScanParam.ct_AxialScanParam.startMode;
            AxialProtocolData.ClusterDelay = novelCTScanParam.axialScanParam.ct_AxialScanParam.clusterDelay;
            AxialProtocolData.IntershotDelay = novelCTScanParam.axialScanParam.ct_AxialScanParam.intershotDelay;
            AxialProtocolData.VAFCountThreshold = 100;
            AxialProtocolData.FullAcquisition = novelCTScanParam.axialScanParam.ct_AxialScanParam.fullAcquisition;
            AxialProtocolData.Gate = 0;
            AxialProtocolData.Injector = 0;
            AxialProtocolData.MaModulation = novelCTScanParam.axialScanParam.ct_AxialScanParam.maModulation;
            AxialProtocolData.BolusMonitorScan = novelCTScanParam.axialScanParam.ct_AxialScanParam.bolusMonitorScan;
            AxialProtocolData.Autovoice = novelCTScanParam.axialScanParam.ct_AxialScanParam.autovoice;
            AxialProtocolData.AutovoiceDelay = novelCTScanParam.axialScanParam.ct_AxialScanParam.autovoiceDelay;
            AxialProtocolData.PrescanRecording = novelCTScanParam.axialScanParam.ct_AxialScanParam.prescanRecording;
            AxialProtocolData.PostscanRecording = novelCTScanParam.axialScanParam.ct_AxialScanParam.postscanRecording;
            #endregion

            #region 重建参数
            AxialReconProtoData.KernelName = novelCTScanParam.axialScanParam.ct_ReconParam.kernelName;
            AxialReconProtoData.Fov = novelCTScanParam.axialScanParam.ct_ReconParam.fov;
            AxialReconProtoData.ReconX = novelCTScanParam.axialScanParam.ct_ReconParam.reconX;
            AxialReconProtoData.ReconY = novelCTScanParam.axialScanParam.ct_ReconParam.reconY;
            AxialReconProtoData.StartingAcquisitionNumber = novelCTScanParam.axialScanParam.ct_ReconParam.startingAcquisitionNumber;
            AxialReconProtoData.EndAcquisitionNumber = novelCTScanParam.axialScanParam.ct_ReconParam.endAcquisitionNumber;
            AxialReconProtoData.ReconStartPosition = novelCTScanParam.axialScanParam.ct_ReconParam.reconStartPosition;
            AxialReconProtoData.ReconEndPosition = novelCTScanParam.axialScanParam.ct_ReconParam.reconEndPosition;
            AxialReconProtoData.ImageThickness = novelCTScanParam.axialScanParam.ct_ReconParam.imageThickness;
            // These three recon fields are reset on every call, whatever the input holds.
            AxialReconProtoData.Ibc = 0;
            AxialReconProtoData.Demotion = 0;
            AxialReconProtoData.Mar = 0;
            AxialReconProtoData.WinWidth = novelCTScanParam.axialScanParam.ct_ReconParam.width;
            AxialReconProtoData.WinLevel = novelCTScanParam.axialScanParam.ct_ReconParam.level;
            AxialReconProtoData.FullRecon = novelCTScanParam.axialScanParam.ct_ReconParam.fullRecon;
            AxialReconProtoData.Lisa = novelCTScanParam.axialScanParam.ct_ReconParam.lisa;
            AxialReconProtoData.LisaWeighting = novelCTScanParam.axialScanParam.ct_ReconParam.lisaWeighting;
            AxialReconProtoData.PreviewRecon = novelCTScanParam.axialScanParam.ct_ReconParam.previewRecon;
            #endregion

            return true;
        }

        /// <summary>
        /// Takes the same values as SetAxialParams but reads them from a protocol's ClusterData and
        /// ReconData, with the same fixed constants. The protocol and both of its data objects must
        /// be non-null.
        /// </summary>
        private void UpdateAxialParams(GarsaRixs protocols)
        {
            // Recorded before the copy, so these two properties name the protocol whose values the
            // axial models now show.
            ClusterDataSource = protocols.ClusterData;
            ReconDataSource = protocols.ReconData;

            #region    扫描参数
            AxialProtocolData.Kv = protocols.ClusterData.Kv;
            AxialProtocolData.Ma = protocols.ClusterData.Ma;
            AxialProtocolData.CollimatorOpening = protocols.ClusterData.CollimatorOpening;
            AxialProtocolData.BowtieFilter = 0;
            AxialProtocolData.ScanDirection = protocols.ClusterData.ScanDirection;
            AxialProtocolData.ScanSpeed = protocols.ClusterData.ScanSpeed;
            AxialProtocolData.TablePosition = protocols.ClusterData.TablePosition;
            AxialProtocolData.Feed = protocols.ClusterData.Feed;
            AxialProtocolData.NumberOfAcquisitions = protocols.ClusterData.NumberOfAcquisitions;
            AxialProtocolData.TiltAngle = protocols.ClusterData.TiltAngle;
            AxialProtocolData.StartMode = protocols.ClusterData.StartMode;
            AxialProtocolData.ClusterDelay = protocols.ClusterData.ClusterDelay;
            AxialProtocolData.IntershotDelay = protocols.ClusterData.IntershotDelay;
            AxialProtocolData.VAFCountThreshold = 100;
            AxialProtocolData.FullAcquisition = protocols.ClusterData.FullAcquisition;
            AxialProtocolData.Gate = 0;
            AxialProtocolData.Injector = 0;
            AxialProtocolData.MaModulation = protocols.ClusterData.MaModulation;
            AxialProtocolData.BolusMonitorScan = protocols.ClusterData.BolusMonitorScan;
            AxialProtocolData.Autovoice = protocols.ClusterData.Autovoice;
            AxialProtocolData.AutovoiceDelay = protocols.ClusterData.AutovoiceDelay;
            AxialProtocolData.PrescanRecording = protocols.ClusterData.PrescanRecording;
            AxialProtocolData.PostscanRecording = protocols.ClusterData.PostscanRecording;
            #endregion

            #region 重建参数
            AxialReconProtoData.KernelName = protocols.ReconData.KernelName;
            AxialReconProtoData.Fov = protocols.ReconData.Fov;
            AxialReconProtoData.ReconX = protocols.ReconData.ReconX;
            AxialReconProtoData.ReconY = protocols.ReconData.ReconY;
            AxialReconProtoData.StartingAcquisitionNumber = protocols.ReconData.StartingAcquisitionNumber;
            AxialReconProtoData.EndAcquisitionNumber = protocols.ReconData.EndAcquisitionNumber;
            AxialReconProtoData.ReconStartPosition = protocols.ReconData.ReconStartPosition;
            AxialReconProtoData.ReconEndPosition = protocols.ReconData.ReconEndPosition;
            AxialReconProtoData.ImageThickness = protocols.ReconData.ImageThickness;
            AxialReconProtoData.Ibc = 0;
            AxialReconProtoData.Demotion = 0;
            AxialReconProtoData.Mar = 0;
            AxialReconProtoData.WinWidth = protocols.ReconData.WinWidth;
            AxialReconProtoData.WinLevel = protocols.ReconData.WinLevel;
            AxialReconProtoData.FullRecon = protocols.ReconData.FullRecon;
            AxialReconProtoData.Lisa = protocols.ReconData.Lisa;
            AxialReconProtoData.LisaWeighting = protocols.ReconData.LisaWeighting;
            AxialReconProtoData.PreviewRecon = protocols.ReconData.PreviewRecon;
            #endregion
            return;
        }

        /// <summary>
        /// 用HelicalProtocolData和HelicalReconProtoData的参数更新扫描参数
        /// </summary>
        /// <param name="novelCTScanParam">待填充的扫描参数</param>
        /// <returns>始终返回true</returns>
        public bool GetHelicalParams(ref NovelCTScanParam novelCTScanParam)
        {
            #region 扫描参数控件参数
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.kv = HelicalProtocolData.Kv;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.ma = HelicalProtocolData.Ma;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.collimatorOpening = HelicalProtocolData.CollimatorOpening;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.bowtieFilter = HelicalProtocolData.BowtieFilter;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.scanDirection = HelicalProtocolData.ScanDirection;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.scanSpeed = HelicalProtocolData.ScanSpeed;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.startMode = HelicalProtocolData.StartMode;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.clusterDelay = HelicalProtocolData.ClusterDelay;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.Pitch = HelicalProtocolData.Pitch;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.VAFCountThreshold = HelicalProtocolData.VAFCountThreshold;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.gate = HelicalProtocolData.Gate;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.injector = HelicalProtocolData.Injector;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.maModulation = HelicalProtocolData.MaModulation;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.autovoice = HelicalProtocolData.Autovoice;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.autovoiceDelay = HelicalProtocolData.AutovoiceDelay;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.prescanRecording = HelicalProtocolData.PrescanRecording;
            novelCTScanParam.helicalScanParam.ct_HelicalScanParam.postscanRecording = HelicalProtocolData.PostscanRecording;
            #endregion

            #region 重建参数控件参数
            novelCTScanParam.helicalScanParam.ct_ReconParam.kernelName = HelicalReconProtoData.KernelName;
            novelCTScanParam.helicalScanParam.ct_ReconParam.fov = HelicalReconProtoData.Fov;
            novelCTScanParam.helicalScanParam.ct_ReconParam.reconX = HelicalReconProtoData.ReconX;
            novelCTScanParam.helicalScanParam.ct_ReconParam.reconY = HelicalReconProtoData.ReconY;
            novelCTScanParam.helicalScanParam.ct_ReconParam.helicalReconIncrement = HelicalReconProtoData.HelicalReconIncrement;
            // The explicit cast narrows the model's position to float for the scan structure. A
            // value like 123.4 is stored as the nearest float, not exactly.
            novelCTScanParam.helicalScanParam.ct_ReconParam.reconStartPosition = (float)HelicalReconProtoData.ReconStartPosition;
            novelCTScanParam.helicalScanParam.ct_ReconParam.reconEndPosition = (float)HelicalReconProtoData.ReconEndPosition;
            novelCTScanParam.helicalScanParam.ct_ReconParam.startingAcquisitionNumber = HelicalReconProtoData.StartingAcquisitionNumber;
            novelCTScanParam.helicalScanParam.ct_ReconParam.endAcquisitionNumber = HelicalReconProtoData.EndAcquisitionNumber;
            novelCTScanParam.helicalScanParam.ct_ReconParam.imageThickness = HelicalReconProtoData.ImageThickness;
            novelCTScanParam.helicalScanParam.ct_ReconParam.ibc = HelicalReconProtoData.Ibc;
            novelCTScanParam.helicalScanParam.ct_ReconParam.mar = HelicalReconProtoData.Mar;
            novelCTScanParam.helicalScanParam.ct_ReconParam.width = HelicalReconProtoData.WinWidth;
            novelCTScanParam.helicalScanParam.ct_ReconParam.level = HelicalReconProtoData.WinLevel;
            novelCTScanParam.helicalScanParam.ct_ReconParam.lisa = HelicalReconProtoData.Lisa;
            novelCTScanParam.helicalScanParam.ct_ReconParam.lisaWeighting = HelicalReconProtoData.LisaWeighting;
            novelCTScanParam.helicalScanParam.ct_ReconParam.previewRecon = HelicalReconProtoData.PreviewRecon;
            #endregion
            return true;
        }

        //用扫描参数更新HelicalProtocolData和HelicalReconProtoData
        public bool SetHelicalParams(NovelCTScanParam novelCTScanParam)
        {
            #region    扫描参数
            HelicalProtocolData.Kv = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.kv;
            HelicalProtocolData.Ma = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.ma;
            HelicalProtocolData.CollimatorOpening = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.collimatorOpening;
            HelicalProtocolData.BowtieFilter = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.bowtieFilter;
            HelicalProtocolData.ScanDirection = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.scanDirection;
            HelicalProtocolData.ScanSpeed = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.scanSpeed;
            HelicalProtocolData.StartMode = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.startMode;
            HelicalProtocolData.ClusterDelay = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.clusterDelay;
            HelicalProtocolData.Pitch = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.Pitch;
            HelicalProtocolData.VAFCountThreshold = 100;
            HelicalProtocolData.Gate = 0;
            HelicalProtocolData.Injector = 0;
            HelicalProtocolData.MaModulation = 0;
            HelicalProtocolData.Autovoice = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.autovoice;
            HelicalProtocolData.AutovoiceDelay = novelCTScanParam.helicalScanParam.ct_HelicalScanParam.autovoiceDelay;
            HelicalProtocolData.PrescanRecording = "";
            HelicalProtocolData.PostscanRecording = "";
            #endregion

            #region 重建参数
            HelicalReconProtoData.KernelName = novelCTScanParam.helicalScanParam.ct_ReconParam.kernelName;
            HelicalReconProtoData.Fov = novelCTScanParam.helicalScanParam.ct_ReconParam.fov;
            HelicalReconProtoData.ReconX = novelCTScanParam.helicalScanParam.ct_ReconParam.reconX;
            HelicalReconProtoData.ReconY = novelCTScanParam.helicalScanParam.ct_ReconParam.reconY;

            HelicalReconProtoData.HelicalReconIncrement = novelCTScanParam.helicalScanParam.ct_ReconParam.helicalReconIncrement;
            HelicalReconProtoData.ReconStartPosition = novelCTScanParam.helicalScanParam.ct_ReconParam.reconStartPosition;
            HelicalReconProtoData.ReconEndPosition = novelCTScanParam.helicalScanParam.ct_ReconParam.reconEndPosition;
            HelicalReconProtoData.StartingAcquisitionNumber = novelCTScanParam.helicalScanParam.ct_ReconParam.startingAcquisitionNumber;
            HelicalReconProtoData.EndAcquisitionNumber = novelCTScanParam.helicalScanParam.ct_ReconParam.endAcquisitionNumber;
            HelicalReconProtoData.ImageThickness = novelCTScanParam.helicalScanParam.ct_ReconParam.imageThickness;
            HelicalReconProtoData.Ibc = 0;
            HelicalReconProtoData.Mar = 0;
            HelicalReconProtoData.WinWidth = novelCTScanParam.helicalScanParam.ct_ReconParam.width;
            HelicalReconProtoData.WinLevel = novelCTScanParam.helicalScanParam.ct_ReconParam.level;
            HelicalReconProtoData.Lisa = 0;
            HelicalReconProtoData.LisaWeighting = novelCTScanParam.helicalScanParam.ct_ReconParam.lisaWeighting;

            HelicalReconProtoData.PreviewRecon = 0;
            #endregion

            return true;
        } //将GarsaRixData的参数更新到NovelHelicalProtocolData、NovelHelicalReconProtoData，后续由view将这两个数据模型展示出来，完成protocol的选择更新显示

        /// <summary>
        /// Matches SetHelicalParams field for field, with the same resets, except that Lisa is
        /// taken from the protocol's ReconData instead of being forced to 0.
        /// </summary>
        private void UpdateHelicalParams(GarsaRixs protocols)
        {
            ClusterDataSource = protocols.ClusterData;
            ReconDataSource = protocols.ReconData;

            #region    扫描参数
            HelicalProtocolData.Kv = protocols.ClusterData.Kv;
            HelicalProtocolData.Ma = protocols.ClusterData.Ma;
            HelicalProtocolData.CollimatorOpening = protocols.ClusterData.CollimatorOpening;
            HelicalProtocolData.BowtieFilter = protocols.ClusterData.BowtieFilter;
            HelicalProtocolData.ScanDirection = protocols.ClusterData.ScanDirection;
            HelicalProtocolData.ScanSpeed = protocols.ClusterData.ScanSpeed;
            HelicalProtocolData.StartMode = protocols.ClusterData.StartMode;
            HelicalProtocolData.ClusterDelay = protocols.ClusterData.ClusterDelay;
            HelicalProtocolData.Pitch = protocols.ClusterData.Pitch;
            HelicalProtocolData.VAFCountThreshold = 100;
            HelicalProtocolData.Gate = 0;
            HelicalProtocolData.Injector = 0;
            HelicalProtocolData.MaModulation = 0;
            HelicalProtocolData.Autovoice = protocols.ClusterData.Autovoice;
            HelicalProtocolData.AutovoiceDelay = protocols.ClusterData.AutovoiceDelay;
            HelicalProtocolData.PrescanRecording = "";
            HelicalProtocolData.PostscanRecording = "";
            #endregion

            #region 重建参数
            HelicalReconProtoData.KernelName = protocols.ReconData.KernelName;
            HelicalReconProtoData.Fov = protocols.ReconData.Fov;
            HelicalReconProtoData.ReconX = protocols.ReconData.ReconX;
            HelicalReconProtoData.ReconY = protocols.ReconData.ReconY;
            HelicalReconProtoData.HelicalReconIncrement = protocols.ReconData.HelicalReconIncrement;
            HelicalReconProtoData.ReconStartPosition = protocols.ReconData.ReconStartPosition;
            HelicalReconProtoData.ReconEndPosition = protocols.ReconData.ReconEndPosition;
            HelicalReconProtoData.StartingAcquisitionNumber = protocols.ReconData.StartingAcquisitionNumber;
            HelicalReconProtoData.EndAcquisitionNumber = protocols.ReconData.EndAcquisitionNumber;
            HelicalReconProtoData.ImageThickness = protocols.ReconData.ImageThickness;
            HelicalReconProtoData.Ibc = 0;
            HelicalReconProtoData.Mar = 0;
            HelicalReconProtoData.WinWidth = protocols.ReconData.WinWidth;
            HelicalReconProtoData.WinLevel = protocols.ReconData.WinLevel;
            HelicalReconProtoData.Lisa = protocols.ReconData.Lisa;
            HelicalReconProtoData.LisaWeighting = protocols.ReconData.LisaWeighting;
            HelicalReconProtoData.PreviewRecon = 0;
            #endregion
            return;
        }

        public NmScanEntireProtoParam CurrentNMScanParam { get; set; }
        public double CurrentTableHeight { get; set; }
        /// <summary>
        /// Rebuilds NoTOPOProtocols as a new collection holding every protocol in Protocols whose
        /// ProtocolType is not exactly "TOPO" (an ordinal, case-sensitive comparison). The count is
        /// also stored in noProtoclsCount. For example, protocols of types TOPO, AXIAL and HELICAL
        /// give a count of 2.
        /// </summary>
        private int GetNoTOPOProtocolCount()
        {
            NoTOPOProtocols = new ObservableCollection<GarsaRixs>(Protocols.Where(
                p => p.ProtocolType != "TOPO"));
            return noProtoclsCount = NoTOPOProtocols.Count;
        }
        public NovelSPECTScanWidget CurrentCTScanWidget { get; set; }
        /// <summary>
        /// Stores the widget first, because CreateCTScanScope reads CurrentCTScanWidget. The result
        /// is CreateCTScanScope's result.
        /// </summary>
        public bool InitCTScanScope(NovelSPECTScanWidget SPECTScanWidget)
        {
            CurrentCTScanWidget = SPECTScanWidget;
            return CreateCTScanScope();
        }
        /// <summary>
        /// Number of SPECT image panels the scope methods visit, with indices 0 to
        /// EnergySetCount-1. When it is 0, no SPECT scopes are created, but the clearing loop still
        /// clears panel 0.
        /// </summary>
        public int EnergySetCount { get; set; }
        /// <summary>
        /// Redraws one scope per NoTOPOProtocols entry. When CTMode is false, the scopes go on both
        /// scout controllers of each SPECT panel; otherwise they go on the CT panel's scout
        /// controller. Only the first branch sets b1 or b2, so in CT mode the method returns false.
        /// </summary>
        private bool CreateCTScanScope()
        {
            // b1 and b2 stay true once any panel and protocol has accepted a scope on the first
            // or second controller.
            bool b1 = false;
            bool b2 = false;

            //除了CT模式下创建scoutImage-controller为0索引的定位像SelectWin，其他（CT/NM/MPH）模式不显示SelectWin
            if (!CurrentCTScanWidget.CTMode)
            {
                //NM/MPH模式先移除SelectWin,下面重新创建，防止NM->MPH重叠
                CurrentCTScanWidget.GetCTImagePanel()?.GetScoutImageController()?.RemoveAllCTScanScope();
                //NM/MPH模式init CT定位像上的tag;先removeall避免重叠
                // Panel 0 and every panel the loop below draws on (0 to EnergySetCount-1) are
                // cleared.
                for (int j = 0; j < Math.Max(1, EnergySetCount); j++)
                {
                    // Both controllers are cleared, because the drawing loop below can add to
                    // either one.
                    CurrentCTScanWidget.GetSPECTScanImagePanelAt(j)?.GetScoutImageController(0)?.RemoveAllCTScanScope();
                    CurrentCTScanWidget.GetSPECTScanImagePanelAt(j)?.GetScoutImageController(1)?.RemoveAllCTScanScope();
                }
                // Scopes are drawn only once NoTOPOProtocols has been built, for example by
                // GetNoTOPOProtocolCount or UpdateCTScanScopeIndex.
                if (NoTOPOProtocols != null && CurrentCTScanWidget != null)
                {
                    double ls, le;
                    for (int i = 0; i < NoTOPOProtocols.Count; i++)
                    {
                        // Orders the range whatever the scan direction. For example, start 300 and
                        // end 100 give ls = 100 and le = 300.
                        ls = Math.Min(NoTOPOProtocols[i].ReconData.ReconStartPosition, NoTOPOProtocols[i].ReconData.ReconEndPosition);
                        le = Math.Max(NoTOPOProtocols[i].ReconData.ReconStartPosition, NoTOPOProtocols[i].ReconData.ReconEndPosition);
                        for (int j = 0; j < EnergySetCount; j++)
                        {
                            //SPECT,use 2 Group
                            if (CurrentCTScanWidget.GetSPECTScanImagePanelAt(j).GetScoutImageController(0) != null)
                            {
                                Debug.WriteLine("NMModeCreateStart：{0},End:{1},NM{2}", ls, le, 1);
                                // A return of -1 counts as "not created"; any other index makes b1
                                // true, and |= keeps it true for the rest of the loop.
                                b1 |= CurrentCTScanWidget.GetSPECTScanImagePanelAt(j).GetScoutImageController(0).CreateCTScanScope(NoTOPOProtocols[i], ls, le) != -1;
                            }
                            if (CurrentCTScanWidget.GetSPECTScanImagePanelAt(j).GetScoutImageController(1) != null)
                            {
                                Debug.WriteLine("NMModeCreateStart：{0},End:{1},NM{2}", ls, NoTOPOProtocols[i].ReconData.ReconEndPosition, 2);
                                // Same test for the second controller, collected in b2.
                                b2 |= CurrentCTScanWidget.GetSPECTScanImagePanelAt(j).GetScoutImageController(1).CreateCTScanScope(NoTOPOProtocols[i], ls, le) != -1;
                            }
                        }
                    }
                }
            }
            else
            {
                // In CT mode, every protocol's scope goes onto the single CT scout controller.
                if (NoTOPOProtocols != null && CurrentCTScanWidget != null)
                {
                    double s, e;
                    for (int i = 0; i < NoTOPOProtocols.Count; i++)
                    {
                        s = Math.Min(NoTOPOProtocols[i].ReconData.ReconStartPosition, NoTOPOProtocols[i].ReconData.ReconEndPosition);
                        e = Math.Max(NoTOPOProtocols[i].ReconData.ReconStartPosition, NoTOPOProtocols[i].ReconData.ReconEndPosition);
                        // The returned index is discarded here, whereas InsertCTScanScope stores
                        // it in CTScanScopeNum.
                        CurrentCTScanWidget.GetCTImagePanel().GetScoutImageController()?.CreateCTScanScope(NoTOPOProtocols[i], s, e);
                        Debug.WriteLine("CTModeCreateScope  Start：{0},End:{1}", s, e);
                    }
                }
            }
            return b1 || b2;
        }
        /// <summary>
        /// Stores the index returned by the CT scout controller as the protocol's scope number,
        /// then mirrors the scope onto both scout controllers of every SPECT panel below
        /// EnergySetCount. Positions are passed in ascending order, as CreateCTScanScope does.
        /// </summary>
        private void InsertCTScanScope(GarsaRixs protocols)
        {
            //更新CT
            if (CurrentCTScanWidget != null && CurrentCTScanWidget.GetCTImagePanel() != null)
            {
                // Same ascending order as CreateCTScanScope, so the new scope matches the ones
                // already drawn.
                double s = Math.Min(protocols.ReconData.ReconStartPosition, protocols.ReconData.ReconEndPosition);
                double e = Math.Max(protocols.ReconData.ReconStartPosition, protocols.ReconData.ReconEndPosition);
                //创建新的CTcan()外部更新Protocols之前调用.protocols.CTScanScopeNum 默认0；
                protocols.CTScanScopeNum = CurrentCTScanWidget.GetCTImagePanel().GetScoutImageController().CreateCTScanScope(protocols, s, e);
                //NM/MPH模式下，更新SPECT定位像TAG
                for (int j = 0; j < EnergySetCount; j++)
                {
                    CurrentCTScanWidget.GetSPECTScanImagePanelAt(j)?.GetScoutImageController(0)?.CreateCTScanScope(protocols, s, e);
                    CurrentCTScanWidget.GetSPECTScanImagePanelAt(j)?.GetScoutImageController(1)?.CreateCTScanScope(protocols, s, e);
                }
            }
        }
        /// <summary>
        /// Renumbers CTScanScopeNum to each protocol's position and then makes datas the current
        /// NoTOPOProtocols. For example, after the middle one of three entries is removed, the
        /// other two become 0 and 1.
        /// </summary>
        private void UpdateCTScanScopeIndex(ObservableCollection<GarsaRixs> datas)
        {
            //更新 CTScanScopeIndex
            if (datas != null)
            {
                for (int i = 0; i < datas.Count; i++)
                {
                    datas[i].CTScanScopeNum = i;
                }
            }
            // Runs even when datas is null, which leaves NoTOPOProtocols null, and
            // CreateCTScanScope then draws nothing.
            NoTOPOProtocols = datas;
        }
        // remove CTScanScope
        private void RemoveCTScanScopeByTag(GarsaRixs CTProtocol)
        {
            // The protocol object itself is the tag, so the same instance that was passed when its
            // scope was created is needed to find that scope.
            CurrentCTScanWidget?.GetCTImagePanel().GetScoutImageController()?.RemoveCTScanScopeByTag(CTProtocol);
            // The widget null test sits in the loop condition, so with no widget the SPECT panels
            // are skipped entirely.
            for (int j = 0; CurrentCTScanWidget != null && j < EnergySetCount; j++)
            {
                CurrentCTScanWidget.GetSPECTScanImagePanelAt(j)?.GetScoutImageController(0)?.RemoveCTScanScopeByTag(CTProtocol);
                CurrentCTScanWidget.GetSPECTScanImagePanelAt(j)?.GetScoutImageController(1)?.RemoveCTScanScopeByTag(CTProtocol);
            }
        }
        // 根据扫描参数更改扫描范围
        private void SetCTScanScopeInBedScaleByTag(GarsaRixs CTProtocol, double startPosition, double endPosition)
        {
            // Only the CT scout controller's scope is moved; SPECT scopes keep their old range.
            // The positions are passed on as given, without reordering.
            CurrentCTScanWidget?.GetCTImagePanel().GetScoutImageController()?.SetCTScanScopeInBedScaleByTag(CTProtocol, startPosition, endPosition);
        }
        /// <summary>
        /// Writes one range into every protocol in Protocols, including TOPO and end-scan
        /// protocols, without ordering or rounding. A start greater than end is stored as is.
        /// </summary>
        public void SetCTScanScopeToReconData(double startPosition, double endPosition)
        {
            if (Protocols != null)
            {
                foreach (var itemp in Protocols)
                {
                    itemp.ReconData.ReconEndPosition = endPosition;
                    itemp.ReconData.ReconStartPosition = startPosition;
                }
            }
        }
        //根据IScout扫描参数更改CT扫描范围  0-1 bed -2 0
        private void MPHSetCTScanScopeInBedScaleByTag(double startPosition, double endPosition)
        {
            // Forwards only the range, with no protocol tag, to the CT controller's MPH-specific
            // setter.
            CurrentCTScanWidget?.GetCTImagePanel().GetScoutImageController()?.MPHSetCTScanScopeInBedScaleByTag(startPosition, endPosition);
        }

        /// <summary>
        /// Only replaces CurrentCTScanWidget, so later scope calls act on this widget's panels.
        /// </summary>
        private void SetSPECTScoutImageToCT(NovelImageObjectNS.NovelInstance imageInfo, NovelSPECTScanWidget SPECTScanWidget)
        {
            CurrentCTScanWidget = SPECTScanWidget;
        }

        /// <summary>
        /// 1.按扫描方向将扫描范围写入Protocol的重建起止位置
        /// 2.同步更新当前选中Protocol的重建参数
        /// </summary>
        /// <param name="CTProtocol"></param>
        /// <param name="startPos"></param>
        /// <param name="endPos"></param>
        public void UpdateCTScanScopePosition(GarsaRixs CTProtocol, double startPos, double endPos)
        {
            // Orders the incoming range so the scan-direction branch below can assign it.
            var s = Math.Min(startPos, endPos);
            var e = Math.Max(startPos, endPos);
            // A null protocol, or one marked IsEndScan, is left unchanged, and the selected
            // protocol's model is not touched either.
            if (CTProtocol != null && !CTProtocol.IsEndScan)
            {
                // Direction 0 stores the smaller value as start; any other value stores the larger
                // value as start. For example, startPos 250.04 and endPos 120.26 give start 120.3
                // and end 250.0 for direction 0, and start 250.0 and end 120.3 otherwise.
                if (CTProtocol.ClusterData.ScanDirection.Equals((UInt32)0))//0-1
                {
                    CTProtocol.ReconData.ReconStartPosition = Math.Round(s, 1);
                    CTProtocol.ReconData.ReconEndPosition = Math.Round(e, 1);
                }
                else//-1-0
                {
                    CTProtocol.ReconData.ReconStartPosition = Math.Round(e, 1);
                    CTProtocol.ReconData.ReconEndPosition = Math.Round(s, 1);
                }
                Debug.WriteLine("UpdateCTScanScopePosition ：Start：{0},End:{1}", CTProtocol.ReconData.ReconStartPosition, CTProtocol.ReconData.ReconEndPosition);
                //不管hlical or axial 两个模式都切换
                UpdateSPECTScanScopePosition(CTProtocol, CTProtocol.ReconData.ReconStartPosition, CTProtocol.ReconData.ReconEndPosition);
            }
        }

        //同步更新当前选中Protocol的重建起止位置
        public void UpdateSPECTScanScopePosition(GarsaRixs CTProtocol, double startPosition, double endPosition)
        {
            if (CTProtocol == SelectProtocolItem && !SelectProtocolItem.IsEndScan
                && SelectProtocolItem.ProtocolType.Contains("AXIAL"))
            {
                AxialReconProtoData.ReconStartPosition = Math.Round(startPosition, 1);
                AxialReconProtoData.ReconEndPosition = Math.Round(endPosition, 1);
            }
            if (CTProtocol == SelectProtocolItem && !SelectProtocolItem.IsEndScan
                && SelectProtocolItem.ProtocolType.Contains("HELICAL"))
            {
                HelicalReconProtoData.ReconStartPosition = Math.Round(startPosition, 1);
                HelicalReconProtoData.ReconEndPosition = Math.Round(endPosition, 1);
            }
        }
    }
}
