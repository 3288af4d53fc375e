// The example host: plays the scan console's part for the panels of one scan type.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LanbeFen.GatingParamCtrls;
using LanbeFen.Other;
using LanbeFen.QCCtrls;
using Newtonsoft.Json;
using NovelSPECTAcqDefine;
using NovelSPECTScanGeneralControl;

namespace ScanConsoleExample
{
    public class ScanConsole : INovelSPECTScanParamControlEventHandle
    {
        private readonly List<INovelSPECTScanParamControl> panels = new List<INovelSPECTScanParamControl>();

        private readonly NovelGatedParam gatedParam = new NovelGatedParam();
        private readonly NovelScanLocationParam locationParam = new NovelScanLocationParam();
        private readonly NovelDetectorImaging detectorImaging = new NovelDetectorImaging();
        private readonly NovelGeneralScanParam generalParam = new NovelGeneralScanParam();
        private readonly NovelStaticScanStopCriteria staticStop = new NovelStaticScanStopCriteria();
        private readonly NovelTomoScanStopCriteria tomoStop = new NovelTomoScanStopCriteria();

        private GatingParamControl gating;
        private OtherControl other;
        private QCGeneralCtrl qc;

        /// <summary>
        /// Passes a panel's change on to every other panel.
        /// </summary>
        public void OnParamChanged(INovelSPECTScanParamControl sourceParamControl, string paramName, object paramData)
        {
            foreach (INovelSPECTScanParamControl panel in panels)
            {
                if (panel != sourceParamControl)
                {
                    panel.RespondParamChanged(sourceParamControl, paramName, paramData);
                }
            }
        }

        private void Add(INovelSPECTScanParamControl panel, Panel host)
        {
            panel.ParamControlEventHandle = this;
            panels.Add(panel);
            host.Children.Add(new GroupBox { Header = panel.ParamControlName, Content = panel });
        }

        public Window CreateWindow(NovelScanType scanType)
        {
            StackPanel host = new StackPanel();
            Add(gating = new GatingParamControl(scanType), host);
            Add(other = new OtherControl(scanType), host);
            Add(qc = new QCGeneralCtrl(scanType), host);

            gating.SetParams(gatedParam);
            other.SetParams(locationParam, detectorImaging);
            other.SetTomoScanParams(tomoStop);
            qc.SetParams(locationParam, detectorImaging, generalParam, staticStop);

            TextBox result = new TextBox { IsReadOnly = true, TextWrapping = TextWrapping.Wrap };
            Button read = new Button { Content = "GetParams", Margin = new Thickness(5) };
            read.Click += (sender, e) => result.Text = ReadBack();
            host.Children.Add(read);
            host.Children.Add(result);
            return new Window { Title = scanType.ToString(), Width = 900, Height = 800, Content = new ScrollViewer { Content = host } };
        }

        private string ReadBack()
        {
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
            return JsonConvert.SerializeObject(new { gated, location, detector, tomo, qcLocation, qcDetector, general, stop }, Formatting.Indented);
        }
    }

    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            NovelScanType scanType = args.Length > 0 ? Enum.Parse<NovelScanType>(args[0]) : NovelScanType.SPECT_STATIC_TOMO;
            new Application().Run(new ScanConsole().CreateWindow(scanType));
        }
    }
}
