// The example host: plays the scan console's part for the panels of one scan type.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LanbeFen.GatingParamCtrls;
using LanbeFen.MainParamCtrls;
using LanbeFen.MainParamCtrls.ViewModels;
using LanbeFen.NovelCTParamCtrls.Controls;
using LanbeFen.Other;
using LanbeFen.QCCtrls;
using LanbeFen.QCCtrls.UniformityCorrectionCtrls;
using Newtonsoft.Json;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;

namespace ScanConsoleExample
{
    /// <summary>
    /// Plays the console's side of the panel contract. It gives every panel this object as its
    /// event handle, loads the panels from the fields below when the window is built, and reads
    /// them all back into one JSON text on request.
    /// </summary>
    public class ScanConsole : INovelSPECTScanParamControlEventHandle
    {
        /// <summary>
        /// Holds the panels in the order CreateWindow adds them; OnParamChanged delivers a change
        /// to them in this order.
        /// </summary>
        private readonly List<INovelSPECTScanParamControl> panels = new List<INovelSPECTScanParamControl>();

        /// <summary>
        /// These are the objects the panels are loaded with in CreateWindow; ReadBack passes the
        /// gated, general, static-stop and tomo-stop ones back in as the starting values of its
        /// reads.
        /// </summary>
        private readonly NovelGatedParam gatedParam = new NovelGatedParam();
        private readonly NovelScanLocationParam locationParam = new NovelScanLocationParam();
        private readonly NovelDetectorImaging detectorImaging = new NovelDetectorImaging();
        private readonly NovelGeneralScanParam generalParam = new NovelGeneralScanParam();
        private readonly NovelStaticScanStopCriteria staticStop = new NovelStaticScanStopCriteria();
        private readonly NovelTomoScanStopCriteria tomoStop = new NovelTomoScanStopCriteria();
        /// <summary>
        /// This is not readonly because SetProtocolParams takes it by ref, and SetParams must then
        /// get whatever that call leaves here.
        /// </summary>
        private NovelCTScanParam ctParam = new NovelCTScanParam();

        /// <summary>
        /// These are kept so ReadBack can read each panel. main stays null when MainStopCriteria
        /// gives null for the scan type, and ReadBack skips the main panel on that.
        /// </summary>
        private GatingParamControl gating;
        private OtherControl other;
        private QCGeneralCtrl qc;
        private AcqMainCtrl main;
        /// <summary>
        /// Lets ReadBack build fresh criteria of the same family the main panel was loaded with.
        /// </summary>
        private NovelScanType mainScanType;
        private GarsaRixCtrl ct;

        /// <summary>
        /// Passes a panel's change on to every other panel.
        /// </summary>
        public void OnParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
            foreach (INovelSPECTScanParamControl panel in panels)
            {
                // The sender is skipped, so a change is not handed back to the panel that raised
                // it.
                if (panel != sourceParamControl)
                {
                    panel.RespondParamChanged(sourceParamControl, paramName, paramData);
                }
            }
        }

        private void Add(INovelSPECTScanParamControl panel, Panel host)
        {
            // This makes the console the target of the panel's change reports; being in the list
            // is what lets the panel receive the reports of the others.
            panel.ParamControlEventHandle = this;
            panels.Add(panel);
            // Each panel sits in a GroupBox headed with its ParamControlName, stacked in the host
            // in call order.
            host.Children.Add(new GroupBox { Header = panel.ParamControlName, Content = panel });
        }

        public Window CreateWindow(NovelScanType scanType)
        {
            // The panels are added in a fixed order: gating, other, QC, the two uniformity panels,
            // the main panel when the scan type has one, then CT.
            StackPanel host = new StackPanel();
            Add(gating = new GatingParamControl(scanType), host);
            Add(other = new OtherControl(scanType), host);
            Add(qc = new QCGeneralCtrl(scanType), host);
            Add(new UniformityCtrl(), host);
            Add(new UniformityCorrect(), host);
            mainScanType = scanType;
            // MainStopCriteria gives a fresh object on each call, once here only to test for null
            // and again for the load. For example SPECT_STATIC_TOMO gives tomo criteria, so the
            // main panel is added; a type that falls to the default case leaves main null.
            if (MainStopCriteria(scanType) != null)
            {
                Add(main = new AcqMainCtrl(scanType), host);
                // The main panel is loaded at once, with new location and detector objects rather
                // than the fields the other panels get below.
                MainParams(new NovelScanLocationParam(), new NovelDetectorImaging(), MainStopCriteria(scanType), false);
            }
            Add(ct = new GarsaRixCtrl(), host);

            // The other panel and the QC panel are loaded with the same location and detector
            // objects.
            gating.SetParams(gatedParam);
            other.SetParams(locationParam, detectorImaging);
            other.SetTomoScanParams(tomoStop);
            qc.SetParams(locationParam, detectorImaging, generalParam, staticStop);
            // The CT protocols come from the protocol file; a fresh plan takes their settings.
            ct.NovelCTProtocol.InitCTProtocol(true, ctParam);
            // ctParam goes in by ref and may come back changed; the next line loads the CT panel
            // with that result.
            ct.NovelCTProtocol.SetProtocolParams(ref ctParam);
            ct.NovelCTProtocol.SetParams(ctParam);
            // The console's scan view of a SPECT scan with one energy set gets the protocols' markers.
            ct.NovelCTProtocol.EnergySetCount = 1;
            ct.NovelCTProtocol.InitCTScanScope(new NovelSPECTScanWidget(false, 1));

            TextBox result = new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap };
            Button read = new Button { Content = "GetParams", Margin = new Thickness(5) };
            // Each press runs ReadBack again and replaces the text, so the panels can be edited
            // and read as often as wanted.
            read.Click += (sender, e) => result.Text = ReadBack();
            host.Children.Add(read);
            host.Children.Add(result);
            // The window is titled with the enum name of the scan type, and the ScrollViewer lets
            // the stacked panels scroll when they are taller than the window.
            return new Window { Title = scanType.ToString(), Width = 900, Height = 800, Content = new ScrollViewer { Content = host } };
        }

        private string ReadBack()
        {
            // Each location and detector read starts from a new object. The other panel and the QC
            // panel read into separate pairs, so both results appear side by side in the output
            // instead of one overwriting the other.
            NovelGatedParam gated = gatedParam;
            NovelScanLocationParam location = new NovelScanLocationParam();
            NovelDetectorImaging detector = new NovelDetectorImaging();
            NovelGeneralScanParam general = generalParam;
            NovelStaticScanStopCriteria stop = staticStop;
            NovelTomoScanStopCriteria tomo = tomoStop;
            NovelScanLocationParam qcLocation = new NovelScanLocationParam();
            NovelDetectorImaging qcDetector = new NovelDetectorImaging();
            gating.GetParams(ref gated);
            other.GetParams(ref location, ref detector);
            other.GetTomoScanParams(ref tomo);
            qc.GetParams(ref qcLocation, ref qcDetector, ref general, ref stop);
            NovelScanLocationParam mainLocation = new NovelScanLocationParam();
            NovelDetectorImaging mainDetector = new NovelDetectorImaging();
            // This is fresh criteria of the family chosen at window build. For a type without a
            // main panel it is null and main is null too, so the output shows null for mainStop
            // beside the freshly built mainLocation and mainDetector.
            object mainStop = MainStopCriteria(mainScanType);
            if (main != null)
            {
                MainParams(mainLocation, mainDetector, mainStop, true);
            }
            // All three reads write into one ctScan; where two of them set the same member, the
            // later call's value is the one serialized.
            NovelCTScanParam ctScan = new NovelCTScanParam();
            ct.NovelCTProtocol.GetTOPOParams(ref ctScan);
            ct.NovelCTProtocol.GetAxialParams(ref ctScan);
            ct.NovelCTProtocol.GetHelicalParams(ref ctScan);
            // The anonymous object's property names are the local names, so they become the JSON
            // keys.
            return JsonConvert.SerializeObject(new { gated, location, detector, tomo, qcLocation, qcDetector, general, stop, mainLocation, mainDetector, mainStop, ctScan }, Formatting.Indented);
        }

        /// <summary>
        /// Fresh stop criteria of the scan type's family (the tomo orbits are given a frame angle),
        /// or null for a type the main panel does not serve.
        /// </summary>
        private static object MainStopCriteria(NovelScanType scanType)
        {
            // Each family gets one criteria class. For example SPECT_STATIC_TOMO and
            // SPECT_STATIC_HEART_TOMO_FAST get tomo criteria with arc 360 and step 3, while
            // SPECT_STATIC_HEART_TOMO and its test mode get gated tomo criteria with arc 180 and
            // step 3. SPECT_STATIC_HEART gets a whole NovelGatedScanParam.
            switch (scanType)
            {
                case NovelScanType.SPECT_STATIC_HEART:
                    return new NovelGatedScanParam();
                case NovelScanType.SPECT_DYNAMIC_WHOLE:
                case NovelScanType.SPECT_DYNAMIC_WHOLE_TOMO:
                case NovelScanType.SPECT_DYNAMIC_WHOLE_TOMO_HEART:
                case NovelScanType.SPECT_DYNAMIC_GATED_TOMO_WHOLE_BODY:
                    return new NovelDynamicScanStopCriteria();
                case NovelScanType.SPECT_STATIC_CONTINUOUS_IMAGING:
                case NovelScanType.SPECT_STATIC_CONTINUOUS_IMAGING_TOMO:
                    return new NovelWholeBodyScanStopCriteria();
                case NovelScanType.SPECT_STATIC_TOMO:
                case NovelScanType.SPECT_STATIC_HEART_TOMO_FAST:
                    return new NovelTomoScanStopCriteria { dImagineArc = 360, dStepAngle = 3 };
                case NovelScanType.SPECT_STATIC_HEART_TOMO:
                case NovelScanType.SPECT_STATIC_HEART_TOMO_TestMode:
                    return new NovelGatedTomoScanStopCriteria { dImagineArc = 180, dStepAngle = 3 };
                case NovelScanType.SPECT_STATIC:
                case NovelScanType.SPECT_DYNAMIC_STATIC:
                    return new NovelStaticScanStopCriteria();
                // Null here means CreateWindow adds no main panel and ReadBack leaves mainStop
                // null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Loads the main panel, or reads it back, with the overload of the criteria's family.
        /// </summary>
        private void MainParams(NovelScanLocationParam location, NovelDetectorImaging detector, object stop, bool read)
        {
            // main must already be set: CreateWindow calls this only after adding it, and ReadBack
            // only when it is not null.
            AcqMainCtrlViewModel vm = main.AcqMain;
            // The type pattern picks the overload, and any other object, null included, matches no
            // case. The gated tomo case comes before the tomo case because gated tomo criteria
            // also convert to the tomo type, as AcqCTSetModel relies on, and must reach their own
            // overload.
            switch (stop)
            {
                case NovelGatedScanParam s: _ = read ? vm.GetParams(ref location, ref detector, ref s) : vm.SetParams(location, detector, s); break;
                case NovelDynamicScanStopCriteria s: _ = read ? vm.GetParams(ref location, ref detector, ref s) : vm.SetParams(location, detector, s); break;
                case NovelWholeBodyScanStopCriteria s: _ = read ? vm.GetParams(ref location, ref detector, ref s) : vm.SetParams(location, detector, s); break;
                case NovelGatedTomoScanStopCriteria s: _ = read ? vm.GetParams(ref location, ref detector, ref s) : vm.SetParams(location, detector, s); break;
                case NovelTomoScanStopCriteria s: _ = read ? vm.GetParams(ref location, ref detector, ref s) : vm.SetParams(location, detector, s); break;
                case NovelStaticScanStopCriteria s: _ = read ? vm.GetParams(ref location, ref detector, ref s) : vm.SetParams(location, detector, s); break;
            }
        }
    }

    public static class Program
    {
        /// <summary>
        /// WPF needs its windows on a single-threaded apartment thread, which this attribute gives
        /// the main thread.
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // The argument must be a NovelScanType name, matched case-sensitively, or a number
            // Enum.Parse accepts; anything else throws before a window opens.
            NovelScanType scanType = args.Length > 0 ? Enum.Parse<NovelScanType>(args[0]) : NovelScanType.SPECT_STATIC_TOMO;
            // Run shows the window and returns when it is closed.
            new Application().Run(new ScanConsole().CreateWindow(scanType));
        }
    }
}
