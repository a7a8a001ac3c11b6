/*
 * Runs each exchanger converter against a fresh in-memory case: shell-and-tube, heater and cooler,
 * LNG, air cooler and fired heater. Each test then checks the operations, attached streams,
 * variables and notes the converter leaves behind. Exchanger builds the shared two-sided data with
 * one stream per side, and Name and Stream read back what was attached or written. Every
 * HYSYSHeatExchangerConverter here is disposed right after construction, while the other
 * converters are only constructed. TraceLog captures the log where a test expects a message that
 * isn't kept on the operation.
 */
using System;
using System.Collections.Generic;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using Xunit;

namespace HYSYSHelper.Tests
{
    public class ExchangerTests
    {
        private static HYSYSHeatExchanger Exchanger(string uid, HysysHeatExchangerType type)
        {
            var data = new HYSYSHeatExchanger { UID = uid, ExchangerType = type };
            data.HotSideInletStreams.Add("H1");
            // The trailing space on H2 checks that outlet names are trimmed, since the tests later
            // look the stream up as H2.
            data.HotSideOutletStreams.Add("H2 ");
            data.ColdSideInletStreams.Add("C1");
            data.ColdSideOutletStreams.Add("C2");
            return data;
        }

        private static string Name(HysysObject op, string moniker)
        {
            // Reads the name of the object attached to an operation under the given moniker.
            return ((HysysObject)op.Attached[moniker]).name;
        }

        private static Variable Stream(SimulationCaseClass simCase, string name, string variable)
        {
            // Looks the stream up by name in the flowsheet's Streams, so a test can check values
            // written to streams rather than to the operation.
            return ((HysysObject)simCase.Flowsheet.Streams[name]).GetVariable(variable);
        }

        [Fact]
        public void TwoSidedExchangerAttachesBothSidesAndWritesItsSpecs()
        {
            var simCase = new SimulationCaseClass();
            var data = Exchanger("E1", HysysHeatExchangerType.HYSYS_HEATEX);
            // A duty is given with no UA, which is what selects the duty spec checked below.
            data.Duty = new DoubleValue("kW", 1500);
            data.ColdSideOutletTemperature = new DoubleValue("C", 80);
            data.HotSideDeltaPressure = new DoubleValue("kPa", 35);
            data.FTFactor = new DoubleValue("", 0.9);

            var log = TraceLog.Capture(() => new HYSYSHeatExchangerConverter(simCase, data, true).Dispose());

            var hx = simCase.Flowsheet.Operations["HeatExOpObject"]["E1"] as HeatExchanger;
            // The plain two-sided mapping gives model 823, while the rigorous mapping in the next
            // test gives 824.
            Assert.Equal(823, (int)hx.HeatExchangerModel);
            // The last index of each moniker is the side, 0 for cold and 1 for hot; 400 holds the
            // inlets and 401 the outlets, as C1, C2 and H2 show.
            Assert.Equal("C1", Name(hx, ":MaterialStream.400.0"));
            Assert.Equal("C2", Name(hx, ":MaterialStream.401.0"));
            Assert.Equal("H2", Name(hx, ":MaterialStream.401.1"));
            // The cold outlet temperature is set on stream C2 itself, not on the exchanger.
            Assert.Equal(80, Stream(simCase, "C2", "Temperature").Number);
            // Only the hot side's drop was given; the cold side's drop is written as 0 instead of
            // being left empty.
            Assert.Equal(35, hx.GetVariable(":PressureDrop.540").Number);
            Assert.Equal(0, hx.GetVariable(":PressureDrop.541").Number);

            // No UA given: the default UA spec (index 1) gives way to the duty spec.
            Assert.Equal(new[] { "Default_Spec_0", "Duty_Spec" }, (string[])hx.Specifications.Names);
            var duty = hx.Specifications["Duty_Spec"] as HeatExchangerSpecification;
            Assert.True(duty.IsActive);
            Assert.Equal(1500, duty.GetVariable(":ExtraData.200").Number);
            Assert.Equal("kW", duty.GetVariable(":ExtraData.200").Unit);

            // The FT factor is not mapped, only logged.
            Assert.Contains("The FT correction factor of the heat exchanger E1 was not converted.", log);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RigorousExchangerWritesItsGeometryAndTheDetailedModelOnlyWithEDR(bool bEDR)
        {
            var simCase = new SimulationCaseClass();
            var data = Exchanger("E2", HysysHeatExchangerType.HYSYS_HEATEX);
            // MapForHXRIG asks for the rigorous model; with bEDR the detailed geometry is also
            // written, and without it the geometry goes into the notes.
            data.MapForHXRIG = true;
            data.HotSideOutletTemperature = new DoubleValue("C", 45);
            data.TEMAType = "AEX";
            data.TubeOD = new DoubleValue("mm", 25);
            data.TubeID = new DoubleValue("mm", 21);
            data.ShellInSeries = 2;
            data.ShellInParallel = 3;
            data.SSDPSHELL = new DoubleValue("kPa", 10);

            new HYSYSHeatExchangerConverter(simCase, data, bEDR).Dispose();

            var hx = simCase.Flowsheet.Operations["HeatExOpObject"]["E2"] as HeatExchanger;
            Assert.Equal(824, (int)hx.HeatExchangerModel);
            Assert.Equal(45, Stream(simCase, "H2", "Temperature").Number);
            // The default UA spec at index 1 is switched off here as well, with a hot outlet
            // temperature taking its place.
            Assert.False(((HeatExchangerSpecification)hx.Specifications[1]).IsActive);
            // The solver is held while the rating model is built, then released.
            Assert.Equal(0, simCase.Flowsheet.GetVariable("SolverObject.400:Attribute.300").Number);

            // TEMA "AEX": front head A and rear head E are set, shell X is unknown and noted.
            Assert.Equal(65, hx.GetVariable(":Selection.513").Number);
            Assert.Equal(69, hx.GetVariable(":Selection.514").Number);
            // The unknown shell letter leaves its selection empty instead of writing a value.
            Assert.Equal(Variable.Empty, hx.GetVariable(":Selection.515").Number);
            var notes = hx.GetVariable(":Notes.400").Text;
            Assert.Contains("The TEMA type AEX of the heat exchanger E2", notes);
            // A drop per shell counts once for each shell in series; parallel shells add none.
            Assert.Equal(20, hx.GetVariable(":PressureDrop.540").Number);

            // The wall variable is read before the branch so both cases can check it: 2 mm with
            // EDR, empty without.
            var wall = hx.GetVariable("ExchPerf.500/ExchangerDesign.300/HTFSplusCalculation.300:ExtraData.800.0(TubeWallThk)");
            if (bEDR)
            {
                // The wall is worked out from OD and ID: (25 - 21) / 2 = 2 mm.
                Assert.Equal(828, hx.GetVariable("ExchPerf.500:Enum.305").Number);
                Assert.Equal(2, wall.Number, 6);
                Assert.Equal("mm", wall.Unit);
                Assert.DoesNotContain("detailed geometry", notes);
            }
            else
            {
                Assert.Equal(Variable.Empty, hx.GetVariable("ExchPerf.500:Enum.305").Number);
                Assert.Equal(Variable.Empty, wall.Number);
                Assert.Contains("The following detailed geometry of the heat exchanger E2 was not converted", notes);
            }
        }

        [Fact]
        public void OneSidedExchangerBecomesAHeaterOrACooler()
        {
            var simCase = new SimulationCaseClass();
            var heaterData = Exchanger("E3", HysysHeatExchangerType.HYSYS_HEATER);
            heaterData.Duty = new DoubleValue("kW", 200);
            heaterData.UTILITYTYPE = UtilityType.SteamCondensate;
            var coolerData = Exchanger("E4", HysysHeatExchangerType.HYSYS_COOLER);
            // HDTBB sets 5 C below the bubble point with no duty, which leads to the reference
            // cooler and the set operation checked below.
            coolerData.HDTBB = new DoubleValue("C", 5);

            new HYSYSHeatExchangerConverter(simCase, heaterData, true).Dispose();
            new HYSYSHeatExchangerConverter(simCase, coolerData, false).Dispose();

            // The heater takes the cold side and the duty, with its energy stream's utility.
            var heater = simCase.Flowsheet.Operations["HeaterOpObject"]["E3"] as HeaterOp;
            Assert.Equal("C1", Name(heater, ":MaterialStream.400"));
            Assert.Equal("C2", Name(heater, ":MaterialStream.401"));
            Assert.Equal(200, heater.GetVariable(":HeatFlow.510").Number);
            Assert.Equal("kW", heater.GetVariable(":HeatFlow.510").Unit);
            var q = heater.Attached[":EnergyStream.300"] as ProcessStream;
            Assert.Equal(7, q.GetVariable(":Enum.905").Number);
            // Neither one-sided item made a two-sided exchanger: the HeatExOpObject collection
            // stays empty after both conversions.
            Assert.Equal(0, simCase.Flowsheet.Operations["HeatExOpObject"].Count);

            // The cooler takes the hot side; 5 C below the bubble point (no duty) becomes a
            // reference cooler to a copy of the outlet at vapour fraction 0, and a set of -5 C.
            var cooler = simCase.Flowsheet.Operations["CoolerOpObject"]["E4"] as CoolerOp;
            Assert.Equal("H2", Name(cooler, ":MaterialStream.401"));
            // The reference cooler and the copied outlet are named from the prefixes Ref_ and
            // Dupl_ on the cooler's and outlet's names.
            var reference = simCase.Flowsheet.Operations["CoolerOpObject"]["Ref_E4"] as CoolerOp;
            Assert.Equal("Dupl_H2", Name(reference, ":MaterialStream.401"));
            Assert.Equal(0, Stream(simCase, "Dupl_H2", "VapourFraction").Number);
            var set = simCase.Flowsheet.Operations["SetOpObject"]["Oper_Set_E4"] as SetOp;
            Assert.Same(Stream(simCase, "H2", "Temperature"), set.TargetVariable);
            Assert.Equal("Dupl_H2", Name(set, ":FlowSheetObject.501"));
            // The offset is HDTBB with its sign flipped, so 5 C below the copied bubble-point
            // stream becomes -5 C on the outlet temperature.
            Assert.Equal(-5, ((Variable)set.Offset).Number);
            Assert.Equal("C", ((Variable)set.Offset).Unit);
        }

        [Fact]
        public void HeaterWithNoOutletStreamIsLeftHalfBuiltAndLogged()
        {
            var simCase = new SimulationCaseClass();
            var data = Exchanger("E5", HysysHeatExchangerType.HYSYS_HEATER);
            // Without a cold outlet the heater is still added with its inlet, but no energy stream
            // is attached and the failure is only logged.
            data.ColdSideOutletStreams.Clear();

            var log = TraceLog.Capture(() => new HYSYSHeatExchangerConverter(simCase, data, true).Dispose());

            var heater = simCase.Flowsheet.Operations["HeaterOpObject"]["E5"] as HeaterOp;
            Assert.Equal("C1", Name(heater, ":MaterialStream.400"));
            Assert.False(heater.Attached.ContainsKey(":EnergyStream.300"));
            Assert.Contains("Failed to create a HYSYS heater for the heat exchanger E5.", log);
        }

        [Fact]
        public void LngExchangerAttachesItsSidesAndSpecs()
        {
            var simCase = new SimulationCaseClass();
            var data = new HYSYSLNGHeatExchanger { UID = "LNG1", IsHeatLeak = true };
            data.ZONES = new IntValue { Value = 8 };
            // Each side is its own list of streams, so two hot sides and one cold side are given
            // here.
            data.HotSidesInletStreams.Add(new List<string> { "H1" });
            data.HotSidesOutletStreams.Add(new List<string> { "H2" });
            data.HotSidesInletStreams.Add(new List<string> { "H3" });
            data.HotSidesOutletStreams.Add(new List<string> { "H4" });
            data.ColdSidesInletStreams.Add(new List<string> { "C1" });
            data.ColdSidesOutletStreams.Add(new List<string> { "C2" });
            // Drops and duties are indexed within the hot or the cold group, so cold index 0 ends
            // up on the exchanger's side 2.
            data.HotSideDeltaPressures[0] = new DoubleValue("kPa", 10);
            data.HotSideDeltaPressures[1] = new DoubleValue("kPa", 20);
            data.ColdSideDeltaPressures[0] = new DoubleValue("kPa", 30);
            data.HotSideDuties[0] = new DoubleValue("kW", 500);

            new HYSYSLNGHeatExchangerConverter(simCase, data);

            var lng = simCase.Flowsheet.Operations["LngOpObject"]["LNG1"] as LngOp;
            Assert.Equal(2, lng.GetVariable("ExchPerf.500:Selection.300").Number);
            // Hot sides take 0 and 1, the cold side follows at 2 (a side is added for it).
            Assert.Equal("H4", Name(lng, ":MaterialStream.401.1"));
            Assert.Equal("C1", Name(lng, ":MaterialStream.400.2"));
            Assert.Equal(new[] { "AddSide" }, lng.Messages);
            Assert.Equal(1, lng.GetVariable(":Selection.501.2").Number);
            Assert.Equal(30, lng.GetVariable("ExchSide.500.2:PressureDrop.300").Number);

            // A hot duty is written negative; the two unspecified sides get a zero DT spec.
            var duty = lng.Specifications["Duty_Spec_Hot0"] as HysysObject;
            // A spec's stream text is built from the side's inlet and outlet names, H1-H2 for the
            // first hot side.
            Assert.Equal("H1-H2", duty.GetVariable(":ExtraData.398").Text);
            Assert.Equal(-500, duty.GetVariable(":ExtraData.200").Number);
            // The DT spec pairs the two unspecified sides by their outlet streams, H4 on the hot
            // side and C2 on the cold side.
            var dt = lng.Specifications["DT_Spec_0"] as HysysObject;
            Assert.Equal("H4", dt.GetVariable(":ExtraData.398").Text);
            Assert.Equal("C2", dt.GetVariable(":ExtraData.399").Text);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AirCoolerFillsTheDetailedOrTheSimpleModel(bool bEDR)
        {
            var simCase = new SimulationCaseClass();
            // A1 and T2 exist before the conversion, so the converter can read the air inlet's
            // temperature and flow, and T2's preset 60 C can be seen replaced or cleared.
            var air = simCase.Flowsheet.MaterialStreams.Add("A1", "") as ProcessStream;
            air.Temperature.SetValue(30, "C");
            air.ActualGasFlow.SetValue(300, "m3/h");
            var tubeOut = simCase.Flowsheet.MaterialStreams.Add("T2", "") as ProcessStream;
            tubeOut.Temperature.SetValue(60, "C");
            var data = new HYSYSAirCooler { UID = "AC1", FanNumber = 3, TubeRowNumber = 4, TubePassNumber = 2 };
            data.TubeSideInletStreams.Add("T1");
            data.TubeSideOutletStreams.Add("T2");
            data.AirSideInletStreams.Add("A1");
            // Configurations are written as rows-passes; with 4 rows and 2 passes the second entry
            // matches, which is index 1.
            data.TubeConfiguration.AddRange(new[] { "3-1", "4-2" });
            data.TTempSpec = new DoubleValue("C", 50);
            data.DP = new DoubleValue("kPa", 15);

            new HYSYSAirCoolerConverter(simCase, data, bEDR);

            var ac = simCase.Flowsheet.Operations["AirCoolerOpObject"]["AC1"] as AirCoolerOp;
            Assert.Equal("T1", Name(ac, ":MaterialStream.400"));
            // The air inlet's 30 C is copied onto the cooler itself in both modes.
            Assert.Equal(30, ac.GetVariable(":Temperature.500").Number);
            var notes = ac.GetVariable(":Notes.400").Text;
            if (bEDR)
            {
                Assert.Equal(2, ac.GetVariable(":Enum.500").Number);
                Assert.Equal(3, ac.GetVariable("AirCoolerDesign.300/ACOLPlusCalculation.300:ExtraData.800(FanPerBay)").Number);
                // With EDR, T2's preset 60 C is cleared and the 50 C target is only noted, not
                // set.
                Assert.Equal(Variable.Empty, Stream(simCase, "T2", "Temperature").Number);
                Assert.Contains("The keyword TTempSpec was not converted.", notes);
            }
            else
            {
                // The air flow is spread over the fans; rows-passes "4-2" is configuration 1.
                Assert.Equal(0, ac.GetVariable(":Enum.500").Number);
                Assert.Equal(3, ac.GetVariable(":Index.501").Number);
                // 300 m3/h of air over 3 fans gives 100 m3/h per fan, checked here at fan index 2.
                Assert.Equal(100, ac.GetVariable(":ActGasFlow.501.2").Number);
                Assert.Equal(1, ac.GetVariable(":Index.500").Number);
                Assert.Equal(15, ac.GetVariable(":PressureDrop.500.0").Number);
                Assert.Equal(50, Stream(simCase, "T2", "Temperature").Number);
                // Without EDR the draft keyword is noted as not converted, while the tube rows are
                // used and so are not noted.
                Assert.Contains("The keyword iDraft was not converted.", notes);
                Assert.DoesNotContain("nTubeRow", notes);
            }
        }

        [Fact]
        public void FiredHeaterAttachesItsStreamsAndFixedCombustionValues()
        {
            var simCase = new SimulationCaseClass();
            var fuel = simCase.Flowsheet.MaterialStreams.Add("F1", "") as ProcessStream;
            fuel.Temperature.SetValue(25, "C");
            // The fuel starts with a molar flow of 10, so the test can see that flow cleared once
            // the outlet temperature is fixed.
            fuel.MolarFlowValue = 10;
            var data = new HYSYSFiredHeater { UID = "FH1", TUBESIDETOUT = new DoubleValue("C", 350) };
            data.COMBSIDEINLETSTREAMS.Add("F1");
            // P2 and AIR are not added beforehand, yet the checks below find them in the
            // flowsheet, so the converter creates them.
            data.COMBSIDEOUTLETSTREAMS.Add("FLUE");
            data.TUBESIDEINLETSTREAMS.Add("P1");
            data.TUBESIDEOUTLETSTREAMS.Add("P2");
            data.AIRSIDESTREAMS.Add("AIR");

            new HYSYSFiredHeaterConverter(simCase, data);

            var fh = simCase.Flowsheet.Operations["DynamicFiredHeaterOpObject"]["FH1"] as FiredHeater;
            Assert.Equal("F1", Name(fh, ":MaterialStream.523.0"));
            Assert.Equal("P2", Name(fh, ":MaterialStream.501.0"));
            Assert.Equal("AIR", Name(fh, ":MaterialStream.507"));
            // A fixed outlet temperature frees the fuel flow; the air copies the fuel's temperature.
            Assert.Equal(350, Stream(simCase, "P2", "Temperature").Number);
            Assert.Equal(Variable.Empty, Stream(simCase, "F1", "MolarFlow").Number);
            Assert.Equal(25, Stream(simCase, "AIR", "Temperature").Number);
            // The efficiency of 60 and the excess air of 70 come from nowhere in the input data,
            // and the notes record that they were set.
            Assert.Equal(60, fh.CombustionEfficiencyValue);
            Assert.Equal(70, fh.ExcessAirPercentValue);
            Assert.StartsWith("The combustion efficiency of this fired heater", fh.GetVariable(":Notes.400").Text);
        }
    }
}
