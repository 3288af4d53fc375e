/*
 * Drives the stop-condition models of the main acquisition panel through the device structures.
 * Each test fills a model either from saved criteria through SetParams or from its own properties,
 * reads it back with GetParams by ref, and asserts the fields that reach the device. Device-side
 * times are whole milliseconds, while the panel uses seconds or minutes chosen by a unit of "0" or
 * "1". Energy sets come from the session named on the detector, and detector choices come from the
 * count given to UpdateDetectorDataSource. Dynamic phases and CT settings get the same round trip.
 */
using System.Collections.ObjectModel;
using LanbeFen.MainParamCtrls.Models;
using LanbeFen.MainParamCtrls.ViewModels;
using NovelSPECTAcqDefine;
using Xunit;

namespace LanbeFen.Tests
{
    /// <summary>
    /// The WPF-free models of the main acquisition panel, with the energy sessions of the stand-in
    /// configuration (Tl-201: 70keV, 167keV).
    /// </summary>
    public class MainParamModelTests
    {
        /// <summary>
        /// Names the Tl-201 energy session on the detector, so that SetParams has a session from
        /// which to fill the energy-set list and to accept 167keV as the chosen set.
        /// </summary>
        private static NovelDetectorImaging Tl201()
        {
            return new NovelDetectorImaging { strEnergySession = "Tl-201" };
        }

        [Fact]
        public void TomoStepStopRoundTripsThroughTheModel()
        {
            NovelScanLocationParam location = new NovelScanLocationParam { dStartingAngle = -45, eRotationDir = NovelScanLocationParam.RotationDirectionType.RDT_CounterClockwise };
            NovelDetectorImaging detector = Tl201();
            // Stop on time with ndateUnit 1: the model shows 120000 ms as TimePerAngle 2, that is
            // 120000 / 60000. Both the milliseconds and the unit must come back unchanged.
            NovelTomoScanStopCriteria saved = new NovelTomoScanStopCriteria
            {
                dImagineArc = 360, dStepAngle = 6, eTomoScanMode = NovelTomoScanStopCriteria.TomoScanMode.ImageBased,
                bStopOnTime = true, ndateUnit = 1, nTimePerAngle = 120000, strReachOnEnergySet = "167keV"
            };
            AcqStopConditionTGModel model = new AcqStopConditionTGModel();
            model.SetParams(location, detector, saved);

            NovelScanLocationParam readLocation = new NovelScanLocationParam();
            NovelTomoScanStopCriteria read = new NovelTomoScanStopCriteria();
            // The same detector object goes in and out by ref. The read location starts empty, so
            // the start angle and rotation direction checked below can only have come from the
            // model.
            model.GetParams(ref readLocation, ref detector, ref read);

            Assert.Equal(2, model.TimePerAngle);
            Assert.Equal(120000, read.nTimePerAngle);
            Assert.Equal(1, read.ndateUnit);
            // The angle count is derived rather than saved: an arc of 360 with 6-degree steps
            // gives 360 / 6 = 60 angles.
            Assert.Equal(60, read.nNumberOfAngles);
            Assert.True(read.bStopOnTime);
            // With the ImageBased mode that was saved, the continuous flag is expected to stay
            // false.
            Assert.False(read.bContinuous);
            Assert.Equal("167keV", read.strReachOnEnergySet);
            Assert.Equal(-45, readLocation.dStartingAngle);
            Assert.Equal(NovelScanLocationParam.RotationDirectionType.RDT_CounterClockwise, readLocation.eRotationDir);
        }

        [Theory]
        [InlineData("0", 30, 5)]
        [InlineData("1", 2, 20)]
        public void ContinuousTomoScalesTheRotationSpeedByItsUnit(string unit, double speed, double device)
        {
            // The IsContinuation stop mode makes GetParams send GantryRotation mode. The typed
            // rotation speed is scaled by its unit: 30 in unit "0" becomes 5, and 2 in unit "1"
            // becomes 20. SetParams must scale each value back to what was typed.
            AcqStopConditionTGModel model = new AcqStopConditionTGModel { StopMode = AcqStopConditionTGModel.TOMOStopMode.IsContinuation, RotationUnit = unit, RotationSpeed = speed, AcqFrameAngle = 3 };
            NovelScanLocationParam location = new NovelScanLocationParam();
            NovelDetectorImaging detector = new NovelDetectorImaging();
            NovelTomoScanStopCriteria read = new NovelTomoScanStopCriteria();
            model.GetParams(ref location, ref detector, ref read);

            // Compared to nine decimal places, since the scaling goes through doubles.
            Assert.Equal(device, read.dRotationSpeed, 9);
            Assert.Equal(NovelTomoScanStopCriteria.TomoScanMode.GantryRotation, read.eTomoScanMode);

            AcqStopConditionTGModel loaded = new AcqStopConditionTGModel();
            loaded.SetParams(location, detector, read);
            Assert.Equal(speed, loaded.RotationSpeed, 9);
        }

        [Fact]
        public void WholeBodyScanTypesKeepTheStartAngleTheHostGave()
        {
            // AcqStartAngle 90 differs from the 10 already on each location. The asserts therefore
            // show that for DynamicWBMScan and GatedWBMScan, GetParams leaves the start angle
            // supplied by the host untouched.
            AcqStopConditionTGModel model = new AcqStopConditionTGModel { AcqStartAngle = 90, AcqFrameAngle = 3 };
            NovelDetectorImaging detector = new NovelDetectorImaging();
            NovelScanLocationParam tomoLocation = new NovelScanLocationParam { dStartingAngle = 10 };
            NovelTomoScanStopCriteria tomo = new NovelTomoScanStopCriteria();
            NovelScanLocationParam gatedLocation = new NovelScanLocationParam { dStartingAngle = 10 };
            NovelGatedTomoScanStopCriteria gated = new NovelGatedTomoScanStopCriteria();

            model.GetParams(ref tomoLocation, ref detector, ref tomo, NovelScanType.DynamicWBMScan);
            model.GetParams(ref gatedLocation, ref detector, ref gated, NovelScanType.GatedWBMScan);

            Assert.Equal(10, tomoLocation.dStartingAngle);
            Assert.Equal(10, gatedLocation.dStartingAngle);
        }

        [Fact]
        public void GatedTomoRoundTripsAndSendsTheChosenEnergySet()
        {
            NovelScanLocationParam location = new NovelScanLocationParam { dStartingAngle = 45 };
            NovelDetectorImaging detector = Tl201();
            NovelGatedTomoScanStopCriteria saved = new NovelGatedTomoScanStopCriteria
            {
                dImagineArc = 180, dStepAngle = 3, eTomoScanMode = NovelTomoScanStopCriteria.TomoScanMode.ImageBased, bStopByCounts = true,
                nKCountsPerAngle = 50, eReachOnDetector = NovelTomoScanStopCriteria.CountsReachOnDetectorType.CRODT_Each_Detector, strReachOnEnergySet = "167keV"
            };
            AcqStopConditionTGModel model = new AcqStopConditionTGModel();
            model.SetParams(location, detector, saved);

            NovelGatedTomoScanStopCriteria read = new NovelGatedTomoScanStopCriteria();
            model.GetParams(ref location, ref detector, ref read);

            Assert.True(read.bStopByCounts);
            Assert.Equal(50, read.nKCountsPerAngle);
            // 180 / 3 = 60 angles, derived the same way as for plain tomo.
            Assert.Equal(60, read.nNumberOfAngles);
            Assert.Equal(NovelTomoScanStopCriteria.CountsReachOnDetectorType.CRODT_Each_Detector, read.eReachOnDetector);
            Assert.Equal("167keV", read.strReachOnEnergySet);

            // 364keV is not one of this session's sets, so GetParams is expected to send the
            // session's first set, 70keV, in its place.
            model.EnergcyPresets = "364keV";
            model.GetParams(ref location, ref detector, ref read);
            Assert.Equal("70keV", read.strReachOnEnergySet);
        }

        [Fact]
        public void GatedTomoBeatsStopRoundTripsThroughTheModel()
        {
            NovelScanLocationParam location = new NovelScanLocationParam();
            NovelDetectorImaging detector = new NovelDetectorImaging();
            // Only the accepted-beats stop is set. The asserts show that GetParams carries it over
            // without turning on the stop by time.
            NovelGatedTomoScanStopCriteria saved = new NovelGatedTomoScanStopCriteria
            {
                dStepAngle = 3, eTomoScanMode = NovelTomoScanStopCriteria.TomoScanMode.ImageBased, bStopByAcceptedBeats = true, nStopByAcceptedBeatsPerImage = 25
            };
            AcqStopConditionTGModel model = new AcqStopConditionTGModel();
            model.SetParams(location, detector, saved);

            NovelGatedTomoScanStopCriteria read = new NovelGatedTomoScanStopCriteria();
            model.GetParams(ref location, ref detector, ref read);

            Assert.True(read.bStopByAcceptedBeats);
            Assert.False(read.bStopOnTime);
            Assert.Equal(25, read.nStopByAcceptedBeatsPerImage);
        }

        [Fact]
        public void DetectorChoiceFollowsTheDetectorsUsedByValue()
        {
            AcqStopConditionTGModel tomo = new AcqStopConditionTGModel();
            AcqStopConditionGeneralModel general = new AcqStopConditionGeneralModel();

            // With 2 detectors, the tomo model picks "2" and the general model lists 4 choices.
            // With 1, it picks "1" and lists a single choice, named as the assert shows. With -1,
            // both models clear the choice to an empty string.
            tomo.UpdateDetectorDataSource(2);
            general.UpdateDetectorDataSource(2);
            Assert.Equal("2", tomo.Detector);
            Assert.Equal("2", general.Detector);
            Assert.Equal(4, general.DetectorDataSource.Count);

            tomo.UpdateDetectorDataSource(1);
            general.UpdateDetectorDataSource(1);
            Assert.Equal("1", tomo.Detector);
            Assert.Equal("探头二", Assert.Single(general.DetectorDataSource).Name);

            tomo.UpdateDetectorDataSource(-1);
            general.UpdateDetectorDataSource(-1);
            Assert.Equal("", tomo.Detector);
            Assert.Equal("", general.Detector);

            // A stop by time is still read with no detector chosen.
            NovelScanLocationParam location = new NovelScanLocationParam();
            NovelDetectorImaging detector = new NovelDetectorImaging();
            NovelTomoScanStopCriteria tomoRead = new NovelTomoScanStopCriteria();
            NovelStaticScanStopCriteria generalRead = new NovelStaticScanStopCriteria();
            tomo.GetParams(ref location, ref detector, ref tomoRead);
            general.GetParams(ref generalRead, ref detector);
            Assert.True(tomoRead.bStopOnTime);
            Assert.True(generalRead.bStopOnTime);
        }

        [Fact]
        public void NewEnergySessionChoosesItsFirstSet()
        {
            // Both models start on 140keV. UpDateSource is expected to move each to the new list's
            // first set, 70keV, and the general model keeps the very collection it is given.
            AcqStopConditionTGModel tomo = new AcqStopConditionTGModel { EnergcyPresets = "140keV" };
            AcqStopConditionGeneralModel general = new AcqStopConditionGeneralModel { EnergcyPresets = "140keV" };
            ObservableCollection<EnergySet> sets = new ObservableCollection<EnergySet>(NovelSPECTAcqConfig.Instance.GetEnergySession("Tl-201").vecEnergySets);

            tomo.UpDateSource(sets);
            general.UpDateSource(sets);

            Assert.Equal("70keV", tomo.EnergcyPresets);
            Assert.Equal("70keV", general.EnergcyPresets);
            Assert.Same(sets, general.EnergySetDataSource);
        }

        [Fact]
        public void StaticAndGatedPlanarStopRoundTripThroughTheGeneralModel()
        {
            NovelScanLocationParam location = new NovelScanLocationParam();
            NovelDetectorImaging detector = Tl201();
            NovelGatedScanParam saved = new NovelGatedScanParam();
            // The static criteria sit inside gatedStopCriteria next to the accepted-beats count,
            // so one round trip covers both the planar static fields and the gated beat stop.
            saved.gatedStopCriteria.generalStopCriteria = new NovelStaticScanStopCriteria
            {
                bStopOnTime = true, ndateUnit = 1, nTotalTime = 90000, nTotalKCounts = 800,
                strReachOnEnergySet = "167keV", eReachOnDetector = NovelStaticScanStopCriteria.CountsReachOnDetectorType.CRODT_Second_Detector
            };
            saved.gatedStopCriteria.nStopByAcceptedBeats = 400;
            AcqStopConditionGeneralModel model = new AcqStopConditionGeneralModel();
            model.SetParams(location, detector, saved);

            NovelGatedScanParam read = new NovelGatedScanParam();
            model.GetParams(ref location, ref detector, ref read);
            NovelStaticScanStopCriteria general = read.gatedStopCriteria.generalStopCriteria;

            // 90000 ms in unit 1 shows as 1.5 minutes. The expected text is built with ToString,
            // so the decimal separator follows the current culture.
            Assert.Equal(1.5.ToString(), model.StopTime);
            // Two sets, filled by SetParams from the detector's Tl-201 session.
            Assert.Equal(2, model.EnergySetDataSource.Count);
            Assert.True(general.bStopOnTime);
            Assert.Equal(90000, general.nTotalTime);
            Assert.Equal(1, general.ndateUnit);
            Assert.Equal(800, general.nTotalKCounts);
            Assert.Equal("167keV", general.strReachOnEnergySet);
            Assert.Equal(NovelStaticScanStopCriteria.CountsReachOnDetectorType.CRODT_Second_Detector, general.eReachOnDetector);
            Assert.Equal(400, read.gatedStopCriteria.nStopByAcceptedBeats);
        }

        [Theory]
        [InlineData("0", "30", true, "30", 30000)]
        [InlineData("1", "2000", false, "1440", 86400000)]
        [InlineData("0", "-5", false, "0", 0)]
        [InlineData("1", "abc", false, "0", 0)]
        public void StopTimeIsCheckedAndKeptWithinADay(string unit, string typed, bool valid, string shown, double milliseconds)
        {
            // VerificationInput both validates StopTime and rewrites it. 30 seconds passes as
            // 30000 ms. 2000 minutes is over a day, so it is cut to 1440 (1440 * 60000 = 86400000
            // ms) yet still reported as invalid. A negative or non-numeric entry becomes "0" with
            // a total of 0.
            AcqStopConditionGeneralModel model = new AcqStopConditionGeneralModel { StopDateUnit = unit, StopTime = typed };
            double total;

            Assert.Equal(valid, model.VerificationInput(model.StopDateUnit, model.StopTime, out total));
            Assert.Equal(shown, model.StopTime);
            Assert.Equal(milliseconds, total);
        }

        [Fact]
        public void DynamicPhasesConvertBetweenRowsAndTheDevice()
        {
            AcqStopConditionTDViewModel viewModel = new AcqStopConditionTDViewModel();
            // Rows hold seconds as decimals, and GetParams converts each value to whole
            // milliseconds. So 2.5 becomes 2500, 3 becomes 3000, 0.5 becomes 500, and the
            // 32.5-second position time becomes 32500.
            viewModel.DataSource.Add(new AcqStopConditionTDModel { PositionNum = 1, LengthPerFrame = 2.5m, TotalFrame = 10, DelayOfStart = 3, DelayOfFrame = 0.5m, TotalTimesOfPosition = 32.5m });
            // SuspendFromStart on the second row must reach the device as bPauseAtStart.
            viewModel.DataSource.Add(new AcqStopConditionTDModel { PositionNum = 2, LengthPerFrame = 0.2m, TotalFrame = 5, SuspendFromStart = true, TotalTimesOfPosition = 1 });

            NovelDynamicScanStopCriteria read = new NovelDynamicScanStopCriteria();
            viewModel.AcqStopCondition.GetParams(ref read);

            Assert.Equal(2, read.vecPhases.Count);
            Assert.Equal(2500, read.vecPhases[0].nFrameTime);
            Assert.Equal(3000, read.vecPhases[0].nStartDelay);
            Assert.Equal(500, read.vecPhases[0].nFrameDelay);
            Assert.Equal(32500, read.vecPhases[0].nPhaseTime);
            Assert.True(read.vecPhases[1].bPauseAtStart);

            AcqStopConditionTDViewModel loaded = new AcqStopConditionTDViewModel();
            // SetParams refills the view model's own row collection, which GetData returns as the
            // same instance. The rows keep positions 1 and 2 and their frame values.
            loaded.AcqStopCondition.SetParams(read);
            Assert.Same(loaded.DataSource, loaded.AcqStopCondition.GetData());
            Assert.Equal(new[] { 1, 2 }, new[] { loaded.DataSource[0].PositionNum, loaded.DataSource[1].PositionNum });
            Assert.Equal(2.5m, loaded.DataSource[0].LengthPerFrame);
            Assert.Equal(5, loaded.DataSource[1].TotalFrame);
        }

        [Fact]
        public void CTSettingsRoundTripThroughGatedTomoCriteria()
        {
            // The CT enable flag and protocol name travel on the gated tomo criteria, and a fresh
            // model must read both back.
            AcqCTSetModel model = new AcqCTSetModel { CTEnable = true, CTProtocol = "AC" };
            NovelGatedTomoScanStopCriteria read = new NovelGatedTomoScanStopCriteria();
            model.GetParams(ref read);

            AcqCTSetModel loaded = new AcqCTSetModel();
            loaded.SetParams(read);

            Assert.True(loaded.CTEnable);
            Assert.Equal("AC", loaded.CTProtocol);
        }
    }
}
