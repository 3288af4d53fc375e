/*
 * Moves CT scan parameters between the acquisition-side NovelCTScanParam and the view model's
 * protocol data, in both directions. SetProtocolParams writes the preset protocols in
 * initProtocols into a scan parameter, one section per protocol type. SetParams goes the other
 * way: it loads the scout values into the Topo data copies, runs the axial and helical loaders,
 * and adds incoming series to Protocols as GarsaRixs sessions built on the matching preset.
 * ConvertToGarsaRixs lays a series' cluster and recon values over such a preset. The Get methods
 * write the view model's data copies back out into a scan parameter, and fillingCopies is raised
 * only while SetParams runs the three section loaders.
 */
using Newtonsoft.Json;
using Novel.CommonUtil.Helpers;
using NovelLogManagement;
using NovelSPECTAcqDefine;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.Models;
using System;
using System.Linq;
using System.Xml.Serialization; 

namespace LanbeFen.NovelCTParamCtrls.ViewModels
{
    public partial class GarsaRixViewModel : BaseViewModel
    {
        /// <summary>
        /// Copies each preset in initProtocols into the matching section of scanParam: scout, axial
        /// or helical, each with its recon parameters. Returns false without touching scanParam
        /// when initProtocols is null, and true otherwise, even when no preset type matched.
        /// </summary>
        public bool SetProtocolParams(ref NovelCTScanParam scanParam)
        {
            if (initProtocols == null)
            {
                // Nothing is written to scanParam here, so the caller keeps whatever values it
                // already held.
                return false;
            }
            // If two presets share a type, the later one in the list overwrites the values the
            // earlier one set.
            foreach (var protocol in initProtocols)
            {
                // Types are compared upper-cased, so "Topo" and "TOPO" reach the same case, and
                // any other type is skipped. ProtocolType must be non-null for each preset,
                // because ToUpper is called on it directly.
                switch (protocol.ProtocolType.ToUpper())
                {
                    case "TOPO":
                        // The scout section takes only the tube, filter, angle, table, gating and
                        // voice fields. Collimator, feed, pitch and delay values are not copied
                        // for a scout.
                        scanParam.scoutParam.ct_ScoutParam.kv = protocol.ClusterData.Kv;
                        scanParam.scoutParam.ct_ScoutParam.ma = protocol.ClusterData.Ma;
                        scanParam.scoutParam.ct_ScoutParam.bowtieFilter = protocol.ClusterData.BowtieFilter;
                        scanParam.scoutParam.ct_ScoutParam.topoStartAngle = protocol.ClusterData.TopoStartAngle;
                        scanParam.scoutParam.ct_ScoutParam.scanDirection = protocol.ClusterData.ScanDirection;
                        // Scout scan length is held in ClusterData's ScanDistance, which the scan
                        // panel edits.
                        scanParam.scoutParam.ct_ScoutParam.scanLength = protocol.ClusterData.ScanDistance;
                        scanParam.scoutParam.ct_ScoutParam.startMode = protocol.ClusterData.StartMode;
                        scanParam.scoutParam.ct_ScoutParam.topoTableSpeed = protocol.ClusterData.TopoTableSpeed;
                        scanParam.scoutParam.ct_ScoutParam.gate = protocol.ClusterData.Gate;
                        // Voice settings and recordings are passed through in all three cases of
                        // this switch.
                        scanParam.scoutParam.ct_ScoutParam.autovoice = protocol.ClusterData.Autovoice;
                        scanParam.scoutParam.ct_ScoutParam.autovoiceDelay = protocol.ClusterData.AutovoiceDelay;
                        // The protocol's pre- and post-scan recordings are copied as they are.
                        scanParam.scoutParam.ct_ScoutParam.prescanRecording
                            = protocol.ClusterData.PrescanRecording;
                        scanParam.scoutParam.ct_ScoutParam.postscanRecording
                            = protocol.ClusterData.PostscanRecording;
                        // Scout recon takes only kernel, recon range and display window. The fov,
                        // reconX/Y and thickness already in scanParam are left as they were.
                        scanParam.scoutParam.ct_ReconParam.kernelName = protocol.ReconData.KernelName;
                        // The recon range gets an explicit float cast on its way into the scan
                        // parameter. ConvertToGarsaRixs and SetTOPOParams assign these positions
                        // back without a cast.
                        scanParam.scoutParam.ct_ReconParam.reconStartPosition = (float)protocol.ReconData.ReconStartPosition;
                        scanParam.scoutParam.ct_ReconParam.reconEndPosition = (float)protocol.ReconData.ReconEndPosition;
                        scanParam.scoutParam.ct_ReconParam.width = protocol.ReconData.WinWidth;
                        scanParam.scoutParam.ct_ReconParam.level = protocol.ReconData.WinLevel;
                        break;
                    case "AXIAL":
                        // The axial section copies tablePosition, feed, number of acquisitions,
                        // tilt, intershot delay, full acquisition and bolus monitoring on top of
                        // the fields it shares with helical. The helical case copies none of
                        // these.
                        scanParam.axialScanParam.ct_AxialScanParam.kv = protocol.ClusterData.Kv;
                        scanParam.axialScanParam.ct_AxialScanParam.ma = protocol.ClusterData.Ma;
                        scanParam.axialScanParam.ct_AxialScanParam.collimatorOpening = protocol.ClusterData.CollimatorOpening;
                        scanParam.axialScanParam.ct_AxialScanParam.bowtieFilter = protocol.ClusterData.BowtieFilter;
                        scanParam.axialScanParam.ct_AxialScanParam.scanDirection = protocol.ClusterData.ScanDirection;
                        scanParam.axialScanParam.ct_AxialScanParam.scanSpeed = protocol.ClusterData.ScanSpeed;
                        scanParam.axialScanParam.ct_AxialScanParam.tablePosition = protocol.ClusterData.TablePosition;
                        scanParam.axialScanParam.ct_AxialScanParam.feed = protocol.ClusterData.Feed;
                        scanParam.axialScanParam.ct_AxialScanParam.numberOfAcquisitions = protocol.ClusterData.NumberOfAcquisitions;
                        scanParam.axialScanParam.ct_AxialScanParam.tiltAngle = protocol.ClusterData.TiltAngle;
                        scanParam.axialScanParam.ct_AxialScanParam.startMode = protocol.ClusterData.StartMode;
                        scanParam.axialScanParam.ct_AxialScanParam.clusterDelay = protocol.ClusterData.ClusterDelay;
                        scanParam.axialScanParam.ct_AxialScanParam.intershotDelay = protocol.ClusterData.IntershotDelay;
                        // VAFCountThreshold is copied for axial and helical scans but not for the
                        // scout.
                        scanParam.axialScanParam.ct_AxialScanParam.VAFCountThreshold = protocol.ClusterData.VAFCountThreshold;
                        scanParam.axialScanParam.ct_AxialScanParam.fullAcquisition = protocol.ClusterData.FullAcquisition;
                        scanParam.axialScanParam.ct_AxialScanParam.gate = protocol.ClusterData.Gate;
                        scanParam.axialScanParam.ct_AxialScanParam.injector = protocol.ClusterData.Injector;
                        scanParam.axialScanParam.ct_AxialScanParam.maModulation = protocol.ClusterData.MaModulation;
                        scanParam.axialScanParam.ct_AxialScanParam.bolusMonitorScan = protocol.ClusterData.BolusMonitorScan;
                        scanParam.axialScanParam.ct_AxialScanParam.autovoice = protocol.ClusterData.Autovoice;
                        scanParam.axialScanParam.ct_AxialScanParam.autovoiceDelay = protocol.ClusterData.AutovoiceDelay;
                        scanParam.axialScanParam.ct_AxialScanParam.prescanRecording = protocol.ClusterData.PrescanRecording;
                        scanParam.axialScanParam.ct_AxialScanParam.postscanRecording = protocol.ClusterData.PostscanRecording;

                        // Axial recon includes demotion and fullRecon but not
                        // helicalReconIncrement, which only the helical case sets.
                        scanParam.axialScanParam.ct_ReconParam.kernelName = protocol.ReconData.KernelName;
                        scanParam.axialScanParam.ct_ReconParam.fov = protocol.ReconData.Fov;
                        scanParam.axialScanParam.ct_ReconParam.reconX = protocol.ReconData.ReconX;
                        scanParam.axialScanParam.ct_ReconParam.reconY = protocol.ReconData.ReconY;
                        scanParam.axialScanParam.ct_ReconParam.reconStartPosition = (float)protocol.ReconData.ReconStartPosition;
                        scanParam.axialScanParam.ct_ReconParam.reconEndPosition = (float)protocol.ReconData.ReconEndPosition;
                        scanParam.axialScanParam.ct_ReconParam.startingAcquisitionNumber = protocol.ReconData.StartingAcquisitionNumber;
                        scanParam.axialScanParam.ct_ReconParam.endAcquisitionNumber = protocol.ReconData.EndAcquisitionNumber;
                        scanParam.axialScanParam.ct_ReconParam.imageThickness = protocol.ReconData.ImageThickness;
                        scanParam.axialScanParam.ct_ReconParam.ibc = protocol.ReconData.Ibc;
                        scanParam.axialScanParam.ct_ReconParam.demotion = protocol.ReconData.Demotion;
                        scanParam.axialScanParam.ct_ReconParam.mar = protocol.ReconData.Mar;
                        scanParam.axialScanParam.ct_ReconParam.width = protocol.ReconData.WinWidth;
                        scanParam.axialScanParam.ct_ReconParam.level = protocol.ReconData.WinLevel;
                        scanParam.axialScanParam.ct_ReconParam.fullRecon = protocol.ReconData.FullRecon;
                        scanParam.axialScanParam.ct_ReconParam.lisa = protocol.ReconData.Lisa;
                        scanParam.axialScanParam.ct_ReconParam.lisaWeighting = protocol.ReconData.LisaWeighting;
                        scanParam.axialScanParam.ct_ReconParam.previewRecon = protocol.ReconData.PreviewRecon;
                        break;
                    case "HELICAL":
                        // Pitch is the one cluster field the helical case copies that the axial
                        // case does not.
                        scanParam.helicalScanParam.ct_HelicalScanParam.kv = protocol.ClusterData.Kv;
                        scanParam.helicalScanParam.ct_HelicalScanParam.ma = protocol.ClusterData.Ma;
                        scanParam.helicalScanParam.ct_HelicalScanParam.collimatorOpening = protocol.ClusterData.CollimatorOpening;
                        scanParam.helicalScanParam.ct_HelicalScanParam.bowtieFilter = protocol.ClusterData.BowtieFilter;
                        scanParam.helicalScanParam.ct_HelicalScanParam.scanDirection = protocol.ClusterData.ScanDirection;
                        scanParam.helicalScanParam.ct_HelicalScanParam.scanSpeed = protocol.ClusterData.ScanSpeed;
                        scanParam.helicalScanParam.ct_HelicalScanParam.startMode = protocol.ClusterData.StartMode;
                        scanParam.helicalScanParam.ct_HelicalScanParam.clusterDelay = protocol.ClusterData.ClusterDelay;
                        scanParam.helicalScanParam.ct_HelicalScanParam.Pitch = protocol.ClusterData.Pitch;
                        scanParam.helicalScanParam.ct_HelicalScanParam.VAFCountThreshold = protocol.ClusterData.VAFCountThreshold;
                        scanParam.helicalScanParam.ct_HelicalScanParam.gate = protocol.ClusterData.Gate;
                        scanParam.helicalScanParam.ct_HelicalScanParam.injector = protocol.ClusterData.Injector;
                        scanParam.helicalScanParam.ct_HelicalScanParam.maModulation = protocol.ClusterData.MaModulation;
                        scanParam.helicalScanParam.ct_HelicalScanParam.autovoice = protocol.ClusterData.Autovoice;
                        scanParam.helicalScanParam.ct_HelicalScanParam.autovoiceDelay = protocol.ClusterData.AutovoiceDelay;
                        scanParam.helicalScanParam.ct_HelicalScanParam.prescanRecording = protocol.ClusterData.PrescanRecording;
                        scanParam.helicalScanParam.ct_HelicalScanParam.postscanRecording = protocol.ClusterData.PostscanRecording;
                        // Helical recon adds helicalReconIncrement and leaves out demotion and
                        // fullRecon, so those keep whatever scanParam already held.
                        scanParam.helicalScanParam.ct_ReconParam.kernelName = protocol.ReconData.KernelName;
                        scanParam.helicalScanParam.ct_ReconParam.fov = protocol.ReconData.Fov;
                        scanParam.helicalScanParam.ct_ReconParam.reconX = protocol.ReconData.ReconX;
                        scanParam.helicalScanParam.ct_ReconParam.reconY = protocol.ReconData.ReconY;
                        scanParam.helicalScanParam.ct_ReconParam.helicalReconIncrement = protocol.ReconData.HelicalReconIncrement;
                        scanParam.helicalScanParam.ct_ReconParam.reconStartPosition = (float)protocol.ReconData.ReconStartPosition;
                        scanParam.helicalScanParam.ct_ReconParam.reconEndPosition = (float)protocol.ReconData.ReconEndPosition;
                        scanParam.helicalScanParam.ct_ReconParam.startingAcquisitionNumber = protocol.ReconData.StartingAcquisitionNumber;
                        scanParam.helicalScanParam.ct_ReconParam.endAcquisitionNumber = protocol.ReconData.EndAcquisitionNumber;
                        scanParam.helicalScanParam.ct_ReconParam.imageThickness = protocol.ReconData.ImageThickness;
                        scanParam.helicalScanParam.ct_ReconParam.ibc = protocol.ReconData.Ibc;
                        scanParam.helicalScanParam.ct_ReconParam.mar = protocol.ReconData.Mar;
                        scanParam.helicalScanParam.ct_ReconParam.width = protocol.ReconData.WinWidth;
                        scanParam.helicalScanParam.ct_ReconParam.level = protocol.ReconData.WinLevel;
                        scanParam.helicalScanParam.ct_ReconParam.lisa = protocol.ReconData.Lisa;
                        scanParam.helicalScanParam.ct_ReconParam.lisaWeighting = protocol.ReconData.LisaWeighting;
                        scanParam.helicalScanParam.ct_ReconParam.previewRecon = protocol.ReconData.PreviewRecon;
                        break;
                }
            }
            // True only means initProtocols was present, not that any section was filled. An empty
            // list also returns true.
            return true;
        }


        /// <summary>
        /// Lays one series over protocolSession and returns that same object, updated in place. A
        /// null series returns protocolSession untouched. When series is not null, protocolSession,
        /// series.clusterData and series.reconData must all be non-null, because their members are
        /// read or written without checks. Any member not assigned below keeps the preset's value.
        /// </summary>
        GarsaRixs ConvertToGarsaRixs(GarsaRixs protocolSession, NovelCTSeriesInfo series)
        {
            if (series != null)
            {
                protocolSession.ProtocolTitle = series.protocolTitle;
                protocolSession.ProtocolName = series.protocolName;
                protocolSession.ProtocolType = series.protocolType;

                // The series field cTD is stored in CDT and cTD2 in CDT2. The names differ, but
                // the values pass straight through, as do both DLP figures.
                protocolSession.CDT = series.cTD;
                protocolSession.DLP = series.dLP;
                protocolSession.CDT2 = series.cTD2;
                protocolSession.DLP2 = series.dLP2;
                // The three state flags come from the series as they stand, so a series captured
                // mid-scan yields a session still marked as scanning.
                protocolSession.IsPopOpen = series.isPopOpen;
                protocolSession.IsEndScan = series.isEndScan;
                protocolSession.IsScanning = series.isScanning;
                // A preset without cluster data gets a new NovelCTClusterDataBase so each
                // assignment below has a target. An existing one is reused and overwritten field
                // by field.
                if (protocolSession.ClusterData==null)
                {
                    protocolSession.ClusterData = new NovelCTClusterDataBase();
                }
                protocolSession.ClusterData.Autovoice = series.clusterData.autovoice;
                protocolSession.ClusterData.AutovoiceDelay = series.clusterData.autovoiceDelay;
                protocolSession.ClusterData.BolusMonitorScan = series.clusterData.bolusMonitorScan;
                protocolSession.ClusterData.BowtieFilter = series.clusterData.bowtieFilter;
                protocolSession.ClusterData.ClusterDelay = series.clusterData.clusterDelay;
                // Cluster, patient, study and series identifiers are taken from the series and
                // replace any the preset carried.
                protocolSession.ClusterData.ClusterID = series.clusterData.clusterID;
                protocolSession.ClusterData.CollimatorOpening = series.clusterData.collimatorOpening;
                protocolSession.ClusterData.Feed = series.clusterData.feed;
                protocolSession.ClusterData.FullAcquisition = series.clusterData.fullAcquisition;
                protocolSession.ClusterData.Gate = series.clusterData.gate;
                protocolSession.ClusterData.Injector = series.clusterData.injector;
                protocolSession.ClusterData.IntershotDelay = series.clusterData.intershotDelay;
                protocolSession.ClusterData.IsEnabledCtrl = series.clusterData.isEnabledCtrl;
                protocolSession.ClusterData.IsUnScanned = series.clusterData.isUnScanned;
                protocolSession.ClusterData.Kv = series.clusterData.kv;
                protocolSession.ClusterData.Ma = series.clusterData.ma;
                protocolSession.ClusterData.MaModulation = series.clusterData.maModulation;
                protocolSession.ClusterData.NumberOfAcquisitions = series.clusterData.numberOfAcquisitions;
                protocolSession.ClusterData.PatientID = series.clusterData.patientID;
                protocolSession.ClusterData.Pitch = series.clusterData.pitch;
                protocolSession.ClusterData.PostscanRecording = series.clusterData.postscanRecording;
                protocolSession.ClusterData.PrescanRecording = series.clusterData.prescanRecording;
                protocolSession.ClusterData.ScanDirection = series.clusterData.scanDirection;
                protocolSession.ClusterData.ScanDistance = series.clusterData.scanDistance;
                protocolSession.ClusterData.ScanSpeed = series.clusterData.scanSpeed;
                protocolSession.ClusterData.ScanTime = series.clusterData.scanTime;
                protocolSession.ClusterData.ScanType = series.clusterData.scanType;
                protocolSession.ClusterData.SeriesID = series.clusterData.seriesID;
                // The source member is startModel and the target is StartMode. They are paired
                // only here, so renaming either side means updating this line.
                protocolSession.ClusterData.StartMode = series.clusterData.startModel;
                protocolSession.ClusterData.StudyID = series.clusterData.studyID;
                protocolSession.ClusterData.TablePosition = series.clusterData.tablePosition;
                protocolSession.ClusterData.TiltAngle = series.clusterData.tiltAngle;
                protocolSession.ClusterData.TopoStartAngle = series.clusterData.topoStartAngle;
                protocolSession.ClusterData.TopoTableSpeed = series.clusterData.topoTableSpeed;
                protocolSession.ClusterData.VAFCountThreshold = series.clusterData.vAFCountThreshold;
                // Handled the same way as cluster data: missing recon data is created, and
                // existing recon data is overwritten.
                if (protocolSession.ReconData == null)
                {
                    protocolSession.ReconData = new NovelCTReconDataBase();
                }
                protocolSession.ReconData.ClusterID = series.reconData.clusterID;
                protocolSession.ReconData.Demotion = series.reconData.demotion;
                protocolSession.ReconData.EndAcquisitionNumber = series.reconData.endAcquisitionNumber;
                protocolSession.ReconData.Fov = series.reconData.fov;
                protocolSession.ReconData.FullRecon = series.reconData.fullRecon;
                protocolSession.ReconData.HelicalReconIncrement = series.reconData.helicalReconIncrement;
                protocolSession.ReconData.Ibc = series.reconData.ibc;
                protocolSession.ReconData.ImageSeriesID = series.reconData.imageSeriesID;
                protocolSession.ReconData.ImageThickness = series.reconData.imageThickness;
                protocolSession.ReconData.IsEnabledCtrl = series.reconData.isEnabledCtrl;
                protocolSession.ReconData.IsUnScanned = series.reconData.isUnScanned;
                protocolSession.ReconData.KernelName = series.reconData.kernelName;
                protocolSession.ReconData.Lisa = series.reconData.lisa;
                protocolSession.ReconData.LisaWeighting = series.reconData.lisaWeighting;
                protocolSession.ReconData.Mar = series.reconData.mar;
                protocolSession.ReconData.PatientID = series.reconData.patientID;
                protocolSession.ReconData.PreviewRecon = series.reconData.previewRecon;
                // The positions are assigned without a cast here, unlike the float cast used when
                // they go into a scan parameter.
                protocolSession.ReconData.ReconStartPosition = series.reconData.reconStartPosition;
                protocolSession.ReconData.ReconEndPosition = series.reconData.reconEndPosition;
                // ReconLength is copied from the series as given. Nothing in these methods derives
                // it from the start and end positions.
                protocolSession.ReconData.ReconLength = series.reconData.reconLength;
                protocolSession.ReconData.ReconX = series.reconData.reconX;
                protocolSession.ReconData.ReconY = series.reconData.reconY;
                protocolSession.ReconData.ScanType = series.reconData.scanType;
                protocolSession.ReconData.SeriesID = series.reconData.seriesID;
                protocolSession.ReconData.StartingAcquisitionNumber = series.reconData.startingAcquisitionNumber;
                protocolSession.ReconData.StudyID = series.reconData.studyID;
                protocolSession.ReconData.WinLevel = series.reconData.winLevel;
                protocolSession.ReconData.WinWidth = series.reconData.winWidth;
                // The scan scope index and count are set last, outside the cluster and recon
                // blocks, and are read straight from the series.
                protocolSession.CTScanScopeIndex = series.cTScanScopeIndex;
                protocolSession.CTScanScopeNum = series.cTScanScopeNum;
            }
            // When series was null, this is the input unchanged, which may itself be null.
            return protocolSession;
        }

        /// <summary>
        /// Loads an incoming scan parameter into the view model in three steps: it stores it as
        /// CTParam, refreshes the three per-type data copies, then merges its series into
        /// Protocols. Always returns true.
        /// </summary>
        public bool SetParams(NovelCTScanParam novelCTScanParam)
        {
            this.CTParam = novelCTScanParam;
            // The sections fill the data copies only; the selected protocol keeps its own values.
            fillingCopies = true;
            SetTOPOParams(novelCTScanParam);
            SetAxialParams(novelCTScanParam);
            SetHelicalParams(novelCTScanParam);
            // The flag is lowered before the protocol merge, so the additions to Protocols below
            // run with fillingCopies false.
            fillingCopies = false;

            // Protocols are only ever added here, never removed. A series that a listed protocol
            // already reads back as is skipped, so repeated calls do not duplicate it.
            if (novelCTScanParam.Protocols != null)
            {
                GarsaRixs protocol;
                // Each incoming series becomes a session built from a preset of the same type,
                // with the series values laid over it.
                foreach (var item in novelCTScanParam.Protocols)
                {
                    // The first preset in initProtocols whose type matches item.protocolType,
                    // compared upper-cased, goes through JsonHelper.Convert and is then overlaid
                    // with the series. With no matching preset, FirstOrDefault yields null. The
                    // session is built before the duplicate test below, so it is built even when
                    // it is then dropped.
                    protocol=ConvertToGarsaRixs(JsonHelper.Convert<GarsaRixs>(initProtocols.Where(p => p.ProtocolType.ToUpper() == item.protocolType.ToUpper()).FirstOrDefault()), item);
                    // Each listed protocol is converted to NovelCTSeriesInfo, serialized, and
                    // compared as text with the serialized incoming series. Only an exact string
                    // match counts as a duplicate. A series that differs in any serialized value,
                    // for example isScanning true instead of false, is added as a second entry.
                    if (!Protocols.Any(p => JsonConvert.SerializeObject(JsonHelper.Convert<NovelCTSeriesInfo>(p)) == JsonConvert.SerializeObject(item)))
                    {
                        Protocols.Add(protocol);
                    }
                }
                // RefreshData runs once after the loop, and only when Protocols was supplied. A
                // null list skips both the merge and the refresh.
                RefreshData();
            }

            return true;
        }

        /// <summary>
        /// Writes the Topo data copies into the scout section of the given scan parameter, the
        /// reverse direction of SetTOPOParams. Unlike SetProtocolParams, it also sets the scout
        /// recon fov. Always returns true.
        /// </summary>
        public bool GetTOPOParams(ref NovelCTScanParam novelCTScanParam)
        {
            novelCTScanParam.scoutParam.ct_ScoutParam.kv = TopoProtocolData.Kv;
            novelCTScanParam.scoutParam.ct_ScoutParam.ma = TopoProtocolData.Ma;
            novelCTScanParam.scoutParam.ct_ScoutParam.bowtieFilter = TopoProtocolData.BowtieFilter;
            novelCTScanParam.scoutParam.ct_ScoutParam.topoStartAngle = TopoProtocolData.TopoStartAngle;
            novelCTScanParam.scoutParam.ct_ScoutParam.scanDirection = TopoProtocolData.ScanDirection;
            // ScanDistance goes back out as scanLength, the same pairing SetProtocolParams uses.
            novelCTScanParam.scoutParam.ct_ScoutParam.scanLength = TopoProtocolData.ScanDistance;
            novelCTScanParam.scoutParam.ct_ScoutParam.startMode = TopoProtocolData.StartMode;
            novelCTScanParam.scoutParam.ct_ScoutParam.topoTableSpeed = TopoProtocolData.TopoTableSpeed;
            novelCTScanParam.scoutParam.ct_ScoutParam.gate = TopoProtocolData.Gate;
            novelCTScanParam.scoutParam.ct_ScoutParam.autovoice = TopoProtocolData.Autovoice;
            novelCTScanParam.scoutParam.ct_ScoutParam.autovoiceDelay = TopoProtocolData.AutovoiceDelay;
            novelCTScanParam.scoutParam.ct_ScoutParam.prescanRecording = TopoProtocolData.PrescanRecording;
            novelCTScanParam.scoutParam.ct_ScoutParam.postscanRecording = TopoProtocolData.PostscanRecording;
            novelCTScanParam.scoutParam.ct_ReconParam.kernelName = TopoReconProtoData.KernelName;
            // Same float cast for the recon range as in SetProtocolParams.
            novelCTScanParam.scoutParam.ct_ReconParam.reconStartPosition = (float)TopoReconProtoData.ReconStartPosition;
            novelCTScanParam.scoutParam.ct_ReconParam.reconEndPosition = (float)TopoReconProtoData.ReconEndPosition;
            novelCTScanParam.scoutParam.ct_ReconParam.width = TopoReconProtoData.WinWidth;
            novelCTScanParam.scoutParam.ct_ReconParam.level = TopoReconProtoData.WinLevel;
            novelCTScanParam.scoutParam.ct_ReconParam.fov = TopoReconProtoData.Fov;
            return true;
        }

        /// <summary>
        /// Fills TopoProtocolData and TopoReconProtoData from the scout section of the scan
        /// parameter. It reads the same nineteen fields GetTOPOParams writes. SetParams calls it
        /// with fillingCopies raised, and it always returns true.
        /// </summary>
        public bool SetTOPOParams(NovelCTScanParam novelCTScanParam)
        {
            TopoProtocolData.Kv = novelCTScanParam.scoutParam.ct_ScoutParam.kv;
            TopoProtocolData.Ma = novelCTScanParam.scoutParam.ct_ScoutParam.ma;
            TopoProtocolData.BowtieFilter = novelCTScanParam.scoutParam.ct_ScoutParam.bowtieFilter;
            TopoProtocolData.TopoStartAngle = novelCTScanParam.scoutParam.ct_ScoutParam.topoStartAngle;
            TopoProtocolData.ScanDirection = novelCTScanParam.scoutParam.ct_ScoutParam.scanDirection;
            // scanLength maps onto ScanDistance, matching the pairing in SetProtocolParams and
            // GetTOPOParams.
            TopoProtocolData.ScanDistance=novelCTScanParam.scoutParam.ct_ScoutParam.scanLength ;
            TopoProtocolData.StartMode = novelCTScanParam.scoutParam.ct_ScoutParam.startMode;
            TopoProtocolData.TopoTableSpeed = novelCTScanParam.scoutParam.ct_ScoutParam.topoTableSpeed;
            TopoProtocolData.Gate = novelCTScanParam.scoutParam.ct_ScoutParam.gate;
            TopoProtocolData.Autovoice = novelCTScanParam.scoutParam.ct_ScoutParam.autovoice;
            TopoProtocolData.AutovoiceDelay = novelCTScanParam.scoutParam.ct_ScoutParam.autovoiceDelay;
            TopoProtocolData.PrescanRecording = novelCTScanParam.scoutParam.ct_ScoutParam.prescanRecording;
            TopoProtocolData.PostscanRecording = novelCTScanParam.scoutParam.ct_ScoutParam.postscanRecording;
            TopoReconProtoData.KernelName = novelCTScanParam.scoutParam.ct_ReconParam.kernelName;
            // The float positions are stored here without a cast, since they are assigned without
            // conversion into the recon data.
            TopoReconProtoData.ReconStartPosition = novelCTScanParam.scoutParam.ct_ReconParam.reconStartPosition;
            TopoReconProtoData.ReconEndPosition = novelCTScanParam.scoutParam.ct_ReconParam.reconEndPosition;
            TopoReconProtoData.WinWidth = novelCTScanParam.scoutParam.ct_ReconParam.width;
            TopoReconProtoData.WinLevel = novelCTScanParam.scoutParam.ct_ReconParam.level;
            TopoReconProtoData.Fov = novelCTScanParam.scoutParam.ct_ReconParam.fov;
            return true;
        }

        /// <summary>
        /// Copies a protocol session's cluster and recon values into the same Topo data copies that
        /// SetTOPOParams fills, covering the fields GetTOPOParams later writes out.
        /// protocols.ClusterData and protocols.ReconData must be non-null. Unlike SetParams, this
        /// method does not touch fillingCopies.
        /// </summary>
        void UpdateTOPOParams(GarsaRixs protocols)
        {
            TopoProtocolData.Kv = protocols.ClusterData.Kv;
            TopoProtocolData.Ma = protocols.ClusterData.Ma;
            TopoProtocolData.BowtieFilter = protocols.ClusterData.BowtieFilter;
            TopoProtocolData.TopoStartAngle = protocols.ClusterData.TopoStartAngle;
            TopoProtocolData.ScanDirection = protocols.ClusterData.ScanDirection;
            TopoProtocolData.ScanDistance =  protocols.ClusterData.ScanDistance ;
            TopoProtocolData.StartMode = protocols.ClusterData.StartMode;
            TopoProtocolData.TopoTableSpeed = protocols.ClusterData.TopoTableSpeed;
            TopoProtocolData.Gate = protocols.ClusterData.Gate;
            TopoProtocolData.Autovoice = protocols.ClusterData.Autovoice;
            TopoProtocolData.AutovoiceDelay = protocols.ClusterData.AutovoiceDelay;
            TopoProtocolData.PrescanRecording = protocols.ClusterData.PrescanRecording;
            TopoProtocolData.PostscanRecording = protocols.ClusterData.PostscanRecording;
            TopoReconProtoData.KernelName = protocols.ReconData.KernelName;
            TopoReconProtoData.ReconStartPosition = protocols.ReconData.ReconStartPosition;
            TopoReconProtoData.ReconEndPosition = protocols.ReconData.ReconEndPosition;
            TopoReconProtoData.WinWidth = protocols.ReconData.WinWidth;
            TopoReconProtoData.WinLevel = protocols.ReconData.WinLevel;
            TopoReconProtoData.Fov = protocols.ReconData.Fov;
        }

        /// <summary>
        /// Writes the axial data copies into the axial section of the scan parameter. It covers the
        /// same cluster and recon fields SetProtocolParams sets for an AXIAL preset, and it always
        /// returns true.
        /// </summary>
        public bool GetAxialParams(ref NovelCTScanParam novelCTScanParam)
        {
            novelCTScanParam.axialScanParam.ct_AxialScanParam.kv = AxialProtocolData.Kv;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.ma = AxialProtocolData.Ma;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.collimatorOpening = AxialProtocolData.CollimatorOpening;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.bowtieFilter = AxialProtocolData.BowtieFilter;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.scanDirection = AxialProtocolData.ScanDirection;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.scanSpeed = AxialProtocolData.ScanSpeed;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.tablePosition = AxialProtocolData.TablePosition;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.feed = AxialProtocolData.Feed;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.numberOfAcquisitions = AxialProtocolData.NumberOfAcquisitions;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.tiltAngle = AxialProtocolData.TiltAngle;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.startMode = AxialProtocolData.StartMode;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.clusterDelay = AxialProtocolData.ClusterDelay;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.intershotDelay = AxialProtocolData.IntershotDelay;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.VAFCountThreshold = AxialProtocolData.VAFCountThreshold;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.fullAcquisition = AxialProtocolData.FullAcquisition;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.gate = AxialProtocolData.Gate;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.injector = AxialProtocolData.Injector;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.maModulation = AxialProtocolData.MaModulation;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.bolusMonitorScan = AxialProtocolData.BolusMonitorScan;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.autovoice = AxialProtocolData.Autovoice;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.autovoiceDelay = AxialProtocolData.AutovoiceDelay;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.prescanRecording = AxialProtocolData.PrescanRecording;
            novelCTScanParam.axialScanParam.ct_AxialScanParam.postscanRecording = AxialProtocolData.PostscanRecording;

            // Recon values come from AxialReconProtoData, which is kept separate from the cluster
            // values in AxialProtocolData.
            novelCTScanParam.axialScanParam.ct_ReconParam.kernelName = AxialReconProtoData.KernelName;
            novelCTScanParam.axialScanParam.ct_ReconParam.fov = AxialReconProtoData.Fov;
            novelCTScanParam.axialScanParam.ct_ReconParam.reconX = AxialReconProtoData.ReconX;
            novelCTScanParam.axialScanParam.ct_ReconParam.reconY = AxialReconProtoData.ReconY;
            novelCTScanParam.axialScanParam.ct_ReconParam.startingAcquisitionNumber = AxialReconProtoData.StartingAcquisitionNumber;
            novelCTScanParam.axialScanParam.ct_ReconParam.endAcquisitionNumber = AxialReconProtoData.EndAcquisitionNumber;
            // Same float cast as for the other recon ranges in this class.
            novelCTScanParam.axialScanParam.ct_ReconParam.reconStartPosition = (float)AxialReconProtoData.ReconStartPosition;
            novelCTScanParam.axialScanParam.ct_ReconParam.reconEndPosition = (float)AxialReconProtoData.ReconEndPosition;
            novelCTScanParam.axialScanParam.ct_ReconParam.imageThickness = AxialReconProtoData.ImageThickness;
            novelCTScanParam.axialScanParam.ct_ReconParam.ibc = AxialReconProtoData.Ibc;
            novelCTScanParam.axialScanParam.ct_ReconParam.demotion = AxialReconProtoData.Demotion;
            novelCTScanParam.axialScanParam.ct_ReconParam.mar = AxialReconProtoData.Mar;
            novelCTScanParam.axialScanParam.ct_ReconParam.width = AxialReconProtoData.WinWidth;
            novelCTScanParam.axialScanParam.ct_ReconParam.level = AxialReconProtoData.WinLevel;
            novelCTScanParam.axialScanParam.ct_ReconParam.fullRecon = AxialReconProtoData.FullRecon;
            novelCTScanParam.axialScanParam.ct_ReconParam.lisa = AxialReconProtoData.Lisa;
            novelCTScanParam.axialScanParam.ct_ReconParam.lisaWeighting = AxialReconProtoData.LisaWeighting;
            novelCTScanParam.axialScanParam.ct_ReconParam.previewRecon = AxialReconProtoData.PreviewRecon;
            return true;
        }
    }
}
