/*
 * Builds the GarsaRixs entries a view model shows from a stored scan protocol, one per scan
 * series, each carrying a NovelCTClusterDataBase record and a NovelCTReconDataBase record. For
 * each series, the switch on scan type decides which named parameters are read. TOPO, AXIAL and
 * HELICAL each fill the cluster record from the series' clusters and then the recon record from
 * its recons. The recon pass reads cluster values that are already written, so the cluster pass
 * has to run first. Parameter values are found by case-insensitive name and parsed with Convert,
 * so text that does not parse throws out of the whole call. Protocol-wide fields such as
 * anatomical region come from the protocol's own parameter list and go onto every entry.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Serialization;
using NovelCT;
using LanbeFen.NovelCTParamCtrls.DataBase;
using LanbeFen.NovelCTParamCtrls.Models;

namespace LanbeFen.NovelCTParamCtrls.ViewModels
{
    public partial class GarsaRixViewModel:BaseViewModel
    {
         /// <summary>
         /// Builds one GarsaRixs entry per scan series across all timing groups of the stored
         /// protocol, in timing-group then series order. A null protocol or null TimingGroups
         /// yields an empty collection rather than an exception.
         /// </summary>
         private ObservableCollection<GarsaRixs> InitScanProtocol(NovelScanProtocol scanProtocol)
         {
             // Declared outside the loops so the cluster and recon lambdas below can write
             // ScanLength and ReconName onto it. It gets a new entry for each series before those
             // lambdas run, so they always write to the current series' entry.
             GarsaRixs protocol = null;

             // This collection is returned even when no series is found, so callers get an empty
             // collection and never null.
             var protocols = new ObservableCollection<GarsaRixs>();

             if (scanProtocol != null)
             {
                 if (scanProtocol.TimingGroups != null)
                 {
                     foreach (NovelScanTimingGroup timingGroup in scanProtocol.TimingGroups)
                     {
                         // Each series that passes the null check below yields exactly one entry,
                         // whatever its scan type. That includes types the switch does not handle.
                         foreach (NovelScanSeries series in timingGroup.NovelScanSeries)
                         {
                             // Each series gets a new pair of records, so entries never share
                             // these objects. Within one series, though, every cluster writes into
                             // the same clusterData and every recon into the same reconData. With
                             // several clusters or recons, the last one's values are the ones
                             // kept.
                             var clusterData = new NovelCTClusterDataBase();
                             var reconData = new NovelCTReconDataBase();

                             protocol = new GarsaRixs();

                             // Format "N" gives 32 hex digits with no hyphens. A new GUID is made
                             // on every call, so building the list twice from the same protocol
                             // gives different IDs for the same series.
                             protocol.ProtocolID = Guid.NewGuid().ToString("N");
                             // ScanType keeps its stored casing. The switch compares an
                             // upper-cased copy, so "Axial" and "AXIAL" take the same branch.
                             protocol.ProtocolType = series.ScanType;
                             // The title comes from the series' own parameter list, not from a
                             // cluster or a recon. Names are compared after ToLower, so "Title"
                             // and "TITLE" both match, and with duplicate names the first one
                             // wins.
                             protocol.ProtocolTitle = series.Parameters.Where(p => p.Name.ToLower() == "title").FirstOrDefault().Value;
                             // Every entry starts as neither scanning nor finished. Nothing in
                             // this method changes these two flags afterwards.
                             protocol.IsScanning = false;
                             protocol.IsEndScan = false;

                             if (series != null)
                             {
                                 // A scan type other than these three matches no case. The entry
                                 // is still added below, with cluster and recon records that
                                 // nothing here has filled.
                                 switch (series.ScanType.ToUpper())
                                 {
                                     case "TOPO":
                                         // List.ForEach visits the clusters in stored order. All
                                         // of them write the same fields of clusterData, so the
                                         // kV, mA and other settings of the last cluster are kept.
                                         series.Clusters.ForEach(param =>
                                         {
                                             // Convert.ToUInt32 parses with the current culture.
                                             // Non-numeric text throws FormatException and a
                                             // negative value such as "-1" throws
                                             // OverflowException. Neither is caught here, so one
                                             // bad value ends the whole build and no collection is
                                             // returned.
                                             clusterData.Kv =
                                                  Convert.ToUInt32(
                                                      param.Parameters.Where(p => p.Name.ToLower() == "kv")
                                                          .FirstOrDefault()
                                                          .Value);
                                             // The cluster record keeps the series' scan type in
                                             // its stored casing, not the upper-cased copy used by
                                             // the switch.
                                             clusterData.ScanType = series.ScanType;
                                             // The patient, study and series IDs are timestamps on
                                             // the 24-hour clock, so 21:15:30 gives, for example,
                                             // 20240101211530. Entries built within the same second
                                             // share IDs.
                                             clusterData.PatientID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             clusterData.StudyID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             clusterData.SeriesID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             // Every cluster of every scan type gets ClusterID
                                             // "0001", and the recon record copies it later, so
                                             // this ID does not tell clusters apart.
                                             clusterData.ClusterID = "0001";
                                             clusterData.Ma =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "ma")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.BowtieFilter =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "bowtiefilter")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // The topo start angle is read only in this branch.
                                             // Axial and helical clusters leave TopoStartAngle as
                                             // a new cluster record holds it.
                                             clusterData.TopoStartAngle =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "topostartangle")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // StartMode is parsed as a signed int, unlike the
                                             // unsigned cluster fields around it, so a negative
                                             // start mode is accepted where ToUInt32 would throw.
                                             clusterData.StartMode =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "startmode")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.ScanDirection =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "scandirection")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // Scan length is read from the cluster and stored on
                                             // the protocol entry and, as the scout scan distance,
                                             // on clusterData. With several clusters, the last one
                                             // wins.
                                             protocol.ScanLength =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "scanlength")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.ScanDistance = protocol.ScanLength;
                                             // Table speed and gate are fixed values, not read
                                             // from the cluster. A parameter stored under either
                                             // name is ignored.
                                             clusterData.TopoTableSpeed = 100.0F;
                                             clusterData.Gate = 0;
                                             clusterData.AutovoiceDelay =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "autovoicedelay")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // Only the exact text "-None-" becomes an empty
                                             // string. Other casings such as "-none-" are kept as
                                             // a recording name. The lookup runs twice, once for
                                             // the test and once to fetch the value.
                                             clusterData.PrescanRecording =
                                                 (param.Parameters.Where(p => p.Name.ToLower() == "prescanrecording")
                                                     .FirstOrDefault()
                                                     .Value == "-None-")
                                                  ? ""
                                                  : param.Parameters.Where(p => p.Name.ToLower() == "prescanrecording")
                                                      .FirstOrDefault()
                                                      .Value;
                                             // The postscan recording follows the same rule as the
                                             // prescan one: exactly "-None-" becomes empty and
                                             // anything else is kept as it is.
                                             clusterData.PostscanRecording =
                                                 (param.Parameters.Where(p => p.Name.ToLower() == "postscanrecording")
                                                     .FirstOrDefault()
                                                     .Value == "-None-")
                                                  ? ""
                                                  : param.Parameters.Where(
                                                      p => p.Name.ToLower() == "postscanrecording")
                                                      .FirstOrDefault()
                                                      .Value;
                                             // Autovoice is 1u when either recording name is
                                             // non-empty and 0u otherwise. For example, prescan
                                             // "-None-" (already made "") with a named postscan
                                             // recording gives 1u, and "-None-" for both gives 0u.
                                             clusterData.Autovoice =
                                                 ((!string.IsNullOrEmpty(clusterData.PrescanRecording) &&
                                                   (clusterData.PrescanRecording != "-None-")) ||
                                                  ((!string.IsNullOrEmpty(clusterData.PostscanRecording) &&
                                                    (clusterData.PostscanRecording != "-None-"))))
                                                     ? 1u
                                                     : 0u;
                                         });


                                         // Recons run only after every cluster is done, so the
                                         // SeriesID and ClusterID copied below are those the last
                                         // cluster wrote. With no clusters, they are whatever a
                                         // new cluster record holds.
                                         series.Recons.ForEach(param =>
                                         {
                                             // Each recon overwrites the entry's ReconName, so an
                                             // entry with several recons shows the last one's
                                             // name.
                                             protocol.ReconName =
                                                 param.Parameters.Where(p => p.Name.ToLower() == "reconname")
                                                     .FirstOrDefault()
                                                     .Value;

                                             reconData.SeriesID = clusterData.SeriesID;
                                             reconData.ClusterID = clusterData.ClusterID;
                                             // Also a timestamp, so recons handled within the same
                                             // second get equal ImageSeriesIDs. Only the last
                                             // recon's ID stays on the shared reconData.
                                             reconData.ImageSeriesID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             reconData.KernelName =
                                                 param.Parameters.Where(p => p.Name.ToLower() == "kernelname")
                                                     .FirstOrDefault()
                                                     .Value;
                                             // A topo recon reads only its name, kernel and window
                                             // values. Field of view, centre, thickness and recon
                                             // positions stay as a new recon record holds them.
                                             reconData.ScanType = clusterData.ScanType;
                                             // Window width and level are parsed as signed ints,
                                             // so a negative level is accepted, but a fraction
                                             // such as "40.5" throws FormatException.
                                             reconData.WinWidth =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "width")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.WinLevel =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "level")
                                                         .FirstOrDefault()
                                                         .Value);
                                         });
                                         break;
                                     case "AXIAL":
                                         // Axial clusters set the timestamp IDs first and then
                                         // read the acquisition geometry. The collimator opening
                                         // read here is used again by GetFeets at the end of this
                                         // lambda and by GetAxialImageThiness in the recon pass.
                                         series.Clusters.ForEach(param =>
                                         {
                                             clusterData.ScanType = series.ScanType;
                                             clusterData.PatientID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             clusterData.StudyID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             clusterData.SeriesID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             clusterData.ClusterID = "0001";
                                             clusterData.Kv =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "kv")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.Ma =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "ma")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // Convert.ToSingle depends on the current culture's
                                             // decimal separator, so the same stored text can
                                             // parse to different openings on machines with
                                             // different regional settings.
                                             clusterData.CollimatorOpening =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "collimatoropening")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.BowtieFilter =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "bowtiefilter")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.ScanDirection =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "scandirection")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.ScanSpeed =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "scanspeed")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // The table position decides later whether recon
                                             // start and end positions are set at all: the recon
                                             // pass computes them only when this value is above
                                             // zero.
                                             clusterData.TablePosition =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "tableposition")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // Read from the parameter named "tablefeed" into
                                             // Feed. This is separate from the Feeds value that
                                             // GetFeets produces below.
                                             clusterData.Feed =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "tablefeed")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.NumberOfAcquisitions =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "numberofacquisitions")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.TiltAngle =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "tiltangle")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.StartMode =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "startmode")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // ClusterDelay accepts fractions such as 2.5, while
                                             // IntershotDelay below is parsed as an int, so "2.5"
                                             // there throws FormatException.
                                             clusterData.ClusterDelay =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "clusterdelay")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.IntershotDelay =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "intershotdelay")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // A fixed threshold of 100, not read from the
                                             // cluster.
                                             clusterData.VAFCountThreshold = 100;
                                             clusterData.FullAcquisition =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "fullacquisition")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // Gate, injector, mA modulation and bolus monitor are
                                             // fixed at zero for axial scans. The helical branch
                                             // reads mA modulation from its parameters instead.
                                             clusterData.Gate = 0;
                                             clusterData.Injector = 0;
                                             clusterData.MaModulation = 0;
                                             clusterData.BolusMonitorScan = 0;
                                             clusterData.AutovoiceDelay = Convert.ToUInt32(
                                                 param.Parameters.Where(p => p.Name.ToLower() == "autovoicedelay")
                                                     .FirstOrDefault()
                                                     .Value);
                                             // Same rule as in the topo branch: only exactly
                                             // "-None-" becomes an empty recording name.
                                             clusterData.PrescanRecording =
                                                 (param.Parameters.Where(p => p.Name.ToLower() == "prescanrecording")
                                                     .FirstOrDefault()
                                                     .Value == "-None-")
                                                  ? ""
                                                  : param.Parameters.Where(p => p.Name.ToLower() == "prescanrecording")
                                                      .FirstOrDefault()
                                                      .Value;
                                             clusterData.PostscanRecording =
                                                 (param.Parameters.Where(p => p.Name.ToLower() == "postscanrecording")
                                                     .FirstOrDefault()
                                                     .Value == "-None-")
                                                  ? ""
                                                  : param.Parameters.Where(
                                                      p => p.Name.ToLower() == "postscanrecording")
                                                      .FirstOrDefault()
                                                      .Value;
                                             // As in the topo branch, Autovoice is 1u if either
                                             // recording name is non-empty and 0u otherwise.
                                             clusterData.Autovoice =
                                                 ((!string.IsNullOrEmpty(clusterData.PrescanRecording) &&
                                                   (clusterData.PrescanRecording != "-None-")) ||
                                                  ((!string.IsNullOrEmpty(clusterData.PostscanRecording) &&
                                                    (clusterData.PostscanRecording != "-None-"))))
                                                     ? 1u
                                                     : 0u;
                                             // Feeds is computed by GetFeets from the collimator
                                             // opening read earlier in this lambda, so this line
                                             // has to stay after that assignment.
                                             clusterData.Feeds = GetFeets(clusterData.CollimatorOpening);
                                         });


                                         // Axial recons copy all four IDs from clusterData, so the
                                         // patient, study, series and cluster IDs always match the
                                         // last cluster handled.
                                         series.Recons.ForEach(param =>
                                         {
                                             reconData.PatientID = clusterData.PatientID;
                                             reconData.StudyID = clusterData.StudyID;
                                             reconData.SeriesID = clusterData.SeriesID;
                                             reconData.ClusterID = clusterData.ClusterID;
                                             reconData.ImageSeriesID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             protocol.ReconName =
                                                 param.Parameters.Where(p => p.Name.ToLower() == "reconname")
                                                     .FirstOrDefault()
                                                     .Value;
                                             reconData.KernelName =
                                                 param.Parameters.Where(p => p.Name.ToLower() == "kernelname")
                                                     .FirstOrDefault()
                                                     .Value;
                                             // The field of view is parsed as an int, so "250.5"
                                             // throws FormatException. The recon centre below
                                             // accepts fractions.
                                             reconData.Fov =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "fieldofview")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.ReconX =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "reconcenterx")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.ReconY =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "reconcentery")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.StartingAcquisitionNumber =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "startacquisitionnumber")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.EndAcquisitionNumber =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "endacquisitionnumber")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // ReconLength is used in every start and end formula
                                             // below, so it has to be read before the position
                                             // block.
                                             reconData.ReconLength =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "reconlength")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // The axial scan thickness comes from
                                             // GetAxialImageThiness applied to the collimator
                                             // opening. It is not the recon's own
                                             // "imagethickness", which is read next into
                                             // ImageThickness.
                                             reconData.AxialScanThickness = GetAxialImageThiness(clusterData.CollimatorOpening);
                                             // ImageThickness drives both the comparison with the
                                             // collimator opening and the half-slice offsets
                                             // below, so it has to be set before the position
                                             // block.
                                             reconData.ImageThickness =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "imagethickness")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // With a table position of zero or below, no branch
                                             // runs, and ReconStartPosition and ReconEndPosition
                                             // keep the values a new recon record holds.
                                             if (clusterData.TablePosition > 0)
                                             {
                                                 // Direction 0 always puts start below end. Any other
                                                 // direction value puts start above end, except when
                                                 // the collimator opening equals an image thickness
                                                 // of 10.
                                                 if (clusterData.ScanDirection.Equals(0u))
                                                 {
                                                     // This is an exact floating-point comparison: an
                                                     // opening of 10 matches a thickness parsed from "10"
                                                     // or "10.0", but 5 does not match 5.01.
                                                     if (clusterData.CollimatorOpening == reconData.ImageThickness)
                                                     {
                                                         // Example: table position 500 and recon length 100
                                                         // give start 400 and end 500, with no half-slice
                                                         // widening.
                                                         if (reconData.ImageThickness == 10)
                                                         {
                                                             // Math.Round to one decimal rounds halves to even by
                                                             // default, so a raw result of 0.25 becomes 0.2, not
                                                             // 0.3.
                                                             reconData.ReconStartPosition =
                                                                  Convert.ToSingle(
                                                                       Math.Round(
                                                                             clusterData.TablePosition -
                                                                             reconData.ReconLength, 1));
                                                             reconData.ReconEndPosition = clusterData.TablePosition;
                                                         }
                                                         else
                                                         {
                                                             // Widens the range by half a slice on each side.
                                                             // Position 500, length 100 and thickness 5 give
                                                             // start 397.5 and end 502.5. The division is
                                                             // floating point, so 5/2 is 2.5.
                                                             reconData.ReconStartPosition =
                                                                 Convert.ToSingle(
                                                                     Math.Round(
                                                                         clusterData.TablePosition -
                                                                         reconData.ReconLength -
                                                                         reconData.ImageThickness/2, 1));
                                                             reconData.ReconEndPosition = Convert.ToSingle(
                                                                 Math.Round(
                                                                     clusterData.TablePosition +
                                                                     reconData.ImageThickness/2,
                                                                     1));
                                                         }
                                                     }
                                                     else
                                                     {
                                                         // Same formulas as the matching case with a
                                                         // thickness other than 10. Position 500, length 100
                                                         // and thickness 2 give start 399 and end 501.
                                                         reconData.ReconStartPosition = Convert.ToSingle(
                                                             Math.Round(
                                                                 clusterData.TablePosition - reconData.ReconLength -
                                                                 reconData.ImageThickness/2, 1));
                                                         reconData.ReconEndPosition = Convert.ToSingle(
                                                             Math.Round(
                                                                 clusterData.TablePosition +
                                                                 reconData.ImageThickness/2, 1));
                                                     }
                                                 }
                                                 else
                                                 {
                                                     if (clusterData.CollimatorOpening == reconData.ImageThickness)
                                                     {
                                                         if (reconData.ImageThickness == 10)
                                                         {
                                                             // Same result as direction 0 with a matching
                                                             // thickness of 10: position 500 and length 100 give
                                                             // start 400 and end 500.
                                                             reconData.ReconStartPosition =
                                                                 Convert.ToSingle(
                                                                     Math.Round(
                                                                         clusterData.TablePosition -
                                                                         reconData.ReconLength, 1));
                                                             reconData.ReconEndPosition = clusterData.TablePosition;
                                                         }
                                                         else
                                                         {
                                                             // Here start is above end. For example, position 500,
                                                             // length 100 and thickness 5 give start 502.5 and end
                                                             // 397.5.
                                                             reconData.ReconStartPosition = Convert.ToSingle(
                                                                 Math.Round(
                                                                     clusterData.TablePosition +
                                                                     reconData.ImageThickness/2, 1));
                                                             reconData.ReconEndPosition =
                                                                 clusterData.TablePosition - reconData.ReconLength -
                                                                 Convert.ToSingle(
                                                                     Math.Round(reconData.ImageThickness/2, 1));
                                                         }
                                                     }
                                                     else
                                                     {
                                                         // Start is the table position itself and end lies
                                                         // below it. Position 500, length 100 and thickness 5
                                                         // give start 500 and end 397.5, a span of 102.5
                                                         // rather than the 105 of the direction-0 case.
                                                         reconData.ReconStartPosition = clusterData.TablePosition;
                                                         reconData.ReconEndPosition = Convert.ToSingle(
                                                             Math.Round(
                                                                 clusterData.TablePosition - reconData.ReconLength -
                                                                 reconData.ImageThickness/2, 1));
                                                     }
                                                 }
                                             }
                                              // Ibc, Demotion and Mar are fixed at zero and not
                                              // read from the recon parameters.
                                              reconData.Ibc = 0;
                                              reconData.Demotion = 0;  
                                              reconData.Mar = 0;
                                              reconData.ScanType = clusterData.ScanType;
                                              // The window values are parsed as in the topo
                                              // branch: signed ints with no fractions.
                                              reconData.WinWidth =
                                                  Convert.ToInt32(
                                                      param.Parameters.Where(p => p.Name.ToLower() == "width")
                                                          .FirstOrDefault()
                                                          .Value);
                                              reconData.WinLevel =
                                                  Convert.ToInt32(
                                                      param.Parameters.Where(p => p.Name.ToLower() == "level")
                                                          .FirstOrDefault()
                                                          .Value);
                                             // Only the axial branch sets FullRecon. Helical
                                             // recons leave it as a new recon record holds it.
                                             reconData.FullRecon =
                                                  Convert.ToInt32(
                                                      param.Parameters.Where(p => p.Name.ToLower() == "fullrecon")
                                                          .FirstOrDefault()
                                                          .Value);
                                             // The stored parameter name is "lisaweighting", read
                                             // unsigned into Lisa.
                                             reconData.Lisa =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "lisaweighting")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // PreviewRecon is fixed at 0 in the axial and helical
                                             // branches. The topo branch does not set it.
                                             reconData.PreviewRecon = 0;
                                         });
                                         break;
                                     case "HELICAL":
                                         // Helical clusters read pitch but no table position, feed
                                         // or acquisition count. The table position is set in the
                                         // recon pass instead.
                                         series.Clusters.ForEach(param =>
                                         {
                                             clusterData.ScanType = series.ScanType;
                                             clusterData.PatientID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             clusterData.StudyID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             clusterData.SeriesID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             clusterData.ClusterID = "0001";
                                             clusterData.Kv =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "kv")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.Ma =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "ma")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.CollimatorOpening =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "collimatoropening")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.BowtieFilter =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "bowtiefilter")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.ScanDirection =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "scandirection")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.ScanSpeed =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "scanspeed")
                                                         .FirstOrDefault()
                                                         .Value);
                                          
                                             clusterData.StartMode =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "startmode")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.ClusterDelay =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "clusterdelay")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.Pitch =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "pitch")
                                                         .FirstOrDefault()
                                                         .Value);
                                             clusterData.VAFCountThreshold = 100;
                                             clusterData.Gate = 0;
                                             clusterData.Injector = 0;
                                             // Only text equal to "true" ignoring case gives 1, so
                                             // "True" and "TRUE" give 1, while "1", "yes" or
                                             // "false" give 0.
                                             clusterData.MaModulation =
                                                 (param.Parameters.Where(p => p.Name.ToLower() == "mamodulation")
                                                     .FirstOrDefault()
                                                     .Value.ToLower() == "true" ? 1 : 0);
                                             clusterData.AutovoiceDelay =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "autovoicedelay")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // Same rule as the other branches: only exactly
                                             // "-None-" becomes an empty recording name.
                                             clusterData.PrescanRecording =
                                                 (param.Parameters.Where(p => p.Name.ToLower() == "prescanrecording")
                                                     .FirstOrDefault()
                                                     .Value == "-None-")
                                                  ? ""
                                                  : param.Parameters.Where(p => p.Name.ToLower() == "prescanrecording")
                                                      .FirstOrDefault()
                                                      .Value;
                                             clusterData.PostscanRecording =
                                                 (param.Parameters.Where(p => p.Name.ToLower() == "postscanrecording")
                                                     .FirstOrDefault()
                                                     .Value == "-None-")
                                                  ? ""
                                                  : param.Parameters.Where(
                                                      p => p.Name.ToLower() == "postscanrecording")
                                                      .FirstOrDefault()
                                                      .Value;
                                             // As in the other branches, Autovoice is 1u if either
                                             // recording name is non-empty.
                                             clusterData.Autovoice =
                                                 ((!string.IsNullOrEmpty(clusterData.PrescanRecording) &&
                                                   (clusterData.PrescanRecording != "-None-")) ||
                                                  ((!string.IsNullOrEmpty(clusterData.PostscanRecording) &&
                                                    (clusterData.PostscanRecording != "-None-"))))
                                                     ? 1u
                                                     : 0u;
                                         });

                                         series.Recons.ForEach(param =>
                                         {
                                             // Every helical recon sets the table position to
                                             // 562.5, replacing whatever the cluster record held,
                                             // so the positive-position check below always passes
                                             // here. A helical series with no recons keeps the
                                             // table position a new cluster record holds.
                                             clusterData.TablePosition = 562.5F;
                                             reconData.PatientID = clusterData.PatientID;
                                             reconData.StudyID = clusterData.StudyID;
                                             reconData.SeriesID = clusterData.SeriesID;
                                             reconData.ClusterID = clusterData.ClusterID;
                                             reconData.ImageSeriesID = DateTime.Now.ToString("yyyyMMddHHmmss");
                                             protocol.ReconName =
                                                 param.Parameters.Where(p => p.Name.ToLower() == "reconname")
                                                     .FirstOrDefault()
                                                     .Value;
                                             reconData.KernelName =
                                                 param.Parameters.Where(p => p.Name.ToLower() == "kernelname")
                                                     .FirstOrDefault()
                                                     .Value;
                                             reconData.Fov =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "fieldofview")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.ReconX =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "reconcenterx")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.ReconY =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "reconcentery")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // Read from the parameter named
                                             // "spiralreconincrement" into HelicalReconIncrement.
                                             reconData.HelicalReconIncrement =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "spiralreconincrement")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.ReconLength =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "reconlength")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.ImageThickness =
                                                 Convert.ToSingle(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "imagethickness")
                                                         .FirstOrDefault()
                                                         .Value);
                                             // The spacing is computed by
                                             // GetHelicalInterlamellarSpacing from the image
                                             // thickness, so it has to follow the ImageThickness
                                             // assignment.
                                             reconData.InterlamellarSpacings = GetHelicalInterlamellarSpacing(reconData.ImageThickness);
                                             // The helical scan thickness comes from
                                             // GetHelicalImageThiness applied to the collimator
                                             // opening, not from the recon's image thickness.
                                             reconData.HelicalScanThickness = GetHelicalImageThiness(clusterData.CollimatorOpening);
                                             if (clusterData.TablePosition > 0)
                                             {
                                                 if (clusterData.ScanDirection.Equals(0u))
                                                 {
                                                     // Matching case, with a table position of 562.5:
                                                     // length 100 and thickness 5 give start 465 and end
                                                     // 562.5.
                                                     if (clusterData.CollimatorOpening == reconData.ImageThickness)
                                                     {
                                                         reconData.ReconStartPosition =
                                                             Convert.ToSingle(
                                                                 Math.Round(
                                                                     clusterData.TablePosition -
                                                                     reconData.ReconLength +
                                                                     reconData.ImageThickness / 2, 1));
                                                         reconData.ReconEndPosition = clusterData.TablePosition;
                                                     }
                                                     else
                                                     {
                                                         // The start is the same as in the matching case and
                                                         // the end moves up by half a slice: length 100 and
                                                         // thickness 5 give start 465 and end 565.
                                                         reconData.ReconStartPosition =
                                                             Convert.ToSingle(
                                                                 Math.Round(
                                                                     clusterData.TablePosition -
                                                                     reconData.ReconLength +
                                                                     reconData.ImageThickness/2, 1));
                                                         reconData.ReconEndPosition = Convert.ToSingle(
                                                             Math.Round(
                                                                 clusterData.TablePosition +
                                                                 reconData.ImageThickness/2, 1));
                                                     }
                                                 }
                                                 else
                                                 {
                                                     // With a matching thickness the direction makes no
                                                     // difference: length 100 and thickness 5 again give
                                                     // start 465 and end 562.5.
                                                     if (clusterData.CollimatorOpening == reconData.ImageThickness)
                                                     {
                                                         reconData.ReconStartPosition =
                                                             Convert.ToSingle(
                                                                 Math.Round(
                                                                     clusterData.TablePosition -
                                                                     reconData.ReconLength +
                                                                     reconData.ImageThickness / 2, 1));
                                                         reconData.ReconEndPosition = clusterData.TablePosition;
                                                     }
                                                     else
                                                     {
                                                         // Start lies above end: length 100 and thickness 5
                                                         // give start 565 and end 460.
                                                         reconData.ReconStartPosition = Convert.ToSingle(
                                                             Math.Round(
                                                                 clusterData.TablePosition +
                                                                 reconData.ImageThickness/2, 1));
                                                         reconData.ReconEndPosition = Convert.ToSingle(
                                                             Math.Round(
                                                                 clusterData.TablePosition - reconData.ReconLength -
                                                                 reconData.ImageThickness/2, 1));
                                                     }
                                                 }
                                             }

                                             // Ibc and Mar are fixed at zero. Helical sets no
                                             // Demotion or FullRecon, so those keep the values a
                                             // new recon record holds.
                                             reconData.Ibc = 0;
                                             reconData.Mar = 0;
                                             reconData.ScanType = clusterData.ScanType;
                                             reconData.WinWidth =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "width")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.WinLevel =
                                                 Convert.ToInt32(
                                                     param.Parameters.Where(p => p.Name.ToLower() == "level")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.Lisa =
                                                 Convert.ToUInt32(
                                                     param.Parameters.Where(
                                                         p => p.Name.ToLower() == "lisaweighting")
                                                         .FirstOrDefault()
                                                         .Value);
                                             reconData.PreviewRecon = 0;
                                         });
                                         break;
                                 }
                                 // Read from the protocol's parameters, not the series', so every
                                 // entry built from this protocol gets the same anatomical region,
                                 // patient position and protocol name. This runs for all scan
                                 // types, including ones the switch does not handle.
                                 protocol.AnatomicalRegion =
                                     scanProtocol.Parameters.Where(p => p.Name.ToLower() == "anatomicalregion")
                                         .FirstOrDefault()
                                         .Value;
                                 protocol.PatientPosition =
                                     scanProtocol.Parameters.Where(p => p.Name.ToLower() == "patientposition")
                                         .FirstOrDefault()
                                         .Value;
                                 protocol.ProtocolName =
                                     scanProtocol.Parameters.Where(p => p.Name.ToLower() == "protocolname")
                                         .FirstOrDefault()
                                         .Value;
                                 // The records are attached only after both passes have finished,
                                 // so the entry holds the final values of this series' last
                                 // cluster and last recon.
                                 protocol.ClusterData = clusterData;
                                 protocol.ReconData = reconData;
                                 protocols.Add(protocol);
                             }
                         }   
                     }
                 }

             }

             // The collection is built fresh on each call and is not stored by this method, so
             // each caller gets its own list.
             return protocols;
         }
    }
}
