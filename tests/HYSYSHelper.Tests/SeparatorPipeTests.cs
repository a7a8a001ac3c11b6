/*
 * Runs the separator, component splitter and pipe converters against a new SimulationCaseClass and
 * checks stream attachments, written variables, notes and the Set operations that some specs
 * create. The builder helpers name every stream after the unit id, so assertions can look streams
 * up by name after the converter has created them. The component splitter cases share a component
 * list whose order differs from the source numbering, so those tests also check how component
 * numbers map onto case positions. AssertValue compares a number to six places and its unit
 * exactly.
 */
using System.Collections.Generic;
using Aspentech.HYSYS;
using Common;
using HYSYSHelper;
using HYSYSObjects;
using P2Objects;
using Xunit;

namespace HYSYSHelper.Tests
{
    public class SeparatorPipeTests
    {
        private static ProcessStream Stream(SimulationCaseClass simCase, string name)
        {
            return simCase.Flowsheet.Streams[name] as ProcessStream;
        }

        private static T Op<T>(SimulationCaseClass simCase, string type, string uid) where T : class
        {
            return simCase.Flowsheet.Operations[type][uid] as T;
        }

        private static void AssertValue(double number, string unit, Variable v)
        {
            // Six decimal places absorb rounding from unit conversions.
            Assert.Equal(number, v.Number, 6);
            Assert.Equal(unit, v.Unit);
        }

        private static UnitTypeValue U(double value, string unit)
        {
            return new UnitTypeValue { Value = value, UnitType = unit };
        }

        private static HYSYSSeparator Separator(string uid, HYSYSSeparatorType type)
        {
            // Naming streams after the unit lets one case hold several separators, F3 to F5,
            // without clashes.
            var data = new HYSYSSeparator { UID = uid, SeparatorType = type, VapourOutletStream = uid + "V", LiquidOutletStream = uid + "L" };
            data.InletStreams.Add(uid + "F");
            return data;
        }

        [Fact]
        public void FlashTankAttachesFeedsProductsEnergyStreamAndItsPressureAndDuty()
        {
            var simCase = new SimulationCaseClass();
            HYSYSSeparator data = Separator("F1", HYSYSSeparatorType.Tank);
            // A second feed, which must land at index 1 of the feed moniker.
            data.InletStreams.Add("F1G");
            data.EnergyStream = "Q1";
            // IsAdiabatic is set, yet the 120 kW duty still ends up on Q1.
            data.IsAdiabatic = true;
            data.OutletStreamPressure = new DoubleValue("kPa", 500);
            data.Duty = new DoubleValue("kW", 120);
            data.ConvertNotes.Add("a note");

            new SeparatorConverter(simCase, data);

            var tank = Op<Separator>(simCase, "FlashTankObject", "F1");
            Assert.Same(Stream(simCase, "F1F"), tank.Attached[":MaterialStream.502.0"]);
            Assert.Same(Stream(simCase, "F1G"), tank.Attached[":MaterialStream.502.1"]);
            Assert.Same(Stream(simCase, "F1V"), tank.Attached[":MaterialStream.501"]);
            Assert.Same(Stream(simCase, "F1L"), tank.Attached[":MaterialStream.500"]);
            Assert.Same(Stream(simCase, "Q1"), tank.Attached[":EnergyStream.503"]);
            // The outlet pressure is written on the vapour product and keeps kPa.
            AssertValue(500, "kPa", Stream(simCase, "F1V").GetVariable("Pressure"));
            AssertValue(120, "kW", Stream(simCase, "Q1").GetVariable(":HeatFlow.501.0"));
            Assert.Equal("a note\n", tank.GetVariable(":Notes.400").Text);
        }

        [Fact]
        public void ThreePhaseSeparatorAttachesItsWaterProductAndItsTemperatureSpec()
        {
            var simCase = new SimulationCaseClass();
            HYSYSSeparator data = Separator("F2", HYSYSSeparatorType.Three);
            data.HeavyLiquidtStream = "F2W";
            data.EnergyStream = "Q2";
            data.HasSpec = true;
            // With HasSpec set, the outlet temperature goes onto the vapour product.
            data.OutLetStreamTemp = new DoubleValue("C", 40);

            new SeparatorConverter(simCase, data);

            var sep = Op<Separator>(simCase, "Sep3OpObject", "F2");
            Assert.Same(Stream(simCase, "F2W"), sep.Attached[":MaterialStream.610"]);
            Assert.Same(Stream(simCase, "Q2"), sep.Attached[":EnergyStream.503"]);
            AssertValue(40, "C", Stream(simCase, "F2V").GetVariable("Temperature"));
        }

        [Fact]
        public void SeparatorModesEntrainmentsDefinesAndSpecs()
        {
            var simCase = new SimulationCaseClass();

            // Bubble point: no vapour flow; a rate and a fraction carried over.
            HYSYSSeparator bubble = Separator("F3", HYSYSSeparatorType.Tank);
            // The bubble point fixes the vapour product's molar flow at zero.
            bubble.IsBubble = true;
            bubble.InletDeltaPressure = new DoubleValue("kPa", 20);
            // A rate entry sets the carry-over enum to 3 and puts the rate, with its unit, at
            // ExtraData index 0. The fraction entry writes its value at Fraction index 3.
            bubble.Entrainments = new List<HYSYSSeparator.HYSYSEntrainment>
            {
                new HYSYSSeparator.HYSYSEntrainment { FROM = "L", TO = "V", RATE = new TypeUnitValue("kgmole/h", "M", 5) },
                new HYSYSSeparator.HYSYSEntrainment { FROM = "W", TO = "L", FRACTION = 0.01 },
            };
            new SeparatorConverter(simCase, bubble);
            var f3 = Op<Separator>(simCase, "FlashTankObject", "F3");
            AssertValue(20, "kPa", f3.GetVariable(":PressureDrop.500"));
            Assert.Equal(0, Stream(simCase, "F3V").GetVariable("MolarFlow").Number);
            Assert.Equal(3, f3.GetVariable("CarryOverCalculation.500:Enum.600").Number);
            AssertValue(5, "kgmole/h", f3.GetVariable("CarryOverCalculation.500 :ExtraData.600.0"));
            // The fraction entry comes last, so its selection is the one left.
            Assert.Equal(1, f3.GetVariable(":Selection.504").Number);
            Assert.Equal(0.01, f3.GetVariable("CarryOverCalculation.500 :Fraction.600.3").Number);

            // Dew point; a pressure define clears the pressure drop; a spec's temperature is in C.
            HYSYSSeparator dew = Separator("F4", HYSYSSeparatorType.Tank);
            dew.IsDew = true;
            dew.InletDeltaPressure = new DoubleValue("kPa", 30);
            // The define fixes S9's pressure, so the 30 kPa pressure drop is cleared rather than
            // written.
            dew.GlobalDefine.Add(new DEFINE { MainProperty = "PRES", FirstRefID = "S9" });
            // 122 F is written in C: (122 − 32) × 5 / 9 = 50.
            dew.SPEC = new Specification { SpecType = SpecificationType.SystemSpec, Operator = Specification.OperatorType.AssignmentOperator, PrimaryID = "S9", PrimaryPropertyName = "TEMP", Value = new DoubleValue("F", 122) };
            new SeparatorConverter(simCase, dew);
            var f4 = Op<Separator>(simCase, "FlashTankObject", "F4");
            Assert.Equal(0, Stream(simCase, "F4L").GetVariable("MolarFlow").Number);
            Assert.Equal(Variable.Empty, f4.GetVariable(":PressureDrop.500").Number);
            AssertValue(50, "C", Stream(simCase, "S9").GetVariable("Temperature"));

            // A ratio of two stream rates: a Set ties the vapour's mass flow to the feed's.
            HYSYSSeparator ratio = Separator("F5", HYSYSSeparatorType.Tank);
            // A DivOperator spec dividing F5V's mass rate by F5F's builds a Set named Set_F5_Rate
            // whose multiplier is the spec value 2.
            ratio.SPEC = new Specification { SpecType = SpecificationType.SystemSpec, Operator = Specification.OperatorType.DivOperator, PrimaryName = "STREAM", PrimaryID = "F5V", PrimaryPropertyName = "RATE(WT)", ReferenceName = "STREAM", ReferenceID = "F5F", ReferencePropertyName = "RATE(WT)", OperatorName = "DIVIDE", Value = new DoubleValue("", 2) };
            new SeparatorConverter(simCase, ratio);
            var set = Op<SetOp>(simCase, "SetOpObject", "Set_F5_Rate");
            Assert.Same(Stream(simCase, "F5V").MassFlow, set.TargetVariable);
            Assert.Same(Stream(simCase, "F5F"), set.SourceObject);
            Assert.Equal(2, set.MultiplierValue);
        }

        private static SimulationCaseClass CaseWithComponents()
        {
            var simCase = new SimulationCaseClass();
            // The case lists Propane, Methane and Ethane at places 0, 1 and 2, while source
            // components C1, C2 and C3 are Methane, Ethane and Propane. Source 1 therefore maps to
            // place 1, source 2 to place 2 and source 3 to place 0.
            Components comps = simCase.Flowsheet.FluidPackage.ComponentList.Components;
            comps.Add("Propane", "");
            comps.Add("Methane", "");
            comps.Add("Ethane", "");
            P2Component p2 = new P2Component();
            p2.Components.AddRange(new[] { "C1", "C2", "C3" });
            p2.HYSYSNames["C1"] = "Methane";
            p2.HYSYSNames["C2"] = "Ethane";
            p2.HYSYSNames["C3"] = "Propane";
            return simCase;
        }

        private static HYSYSComponentSplitter Splitter(SimulationCaseClass simCase, string uid)
        {
            // The feed is made up front at 80 and 500 so that product temperatures and pressures
            // can be derived from it as differences.
            ProcessStream feed = simCase.Flowsheet.MaterialStreams.Add(uid + "F", "") as ProcessStream;
            feed.GetVariable(":Temperature.501.0").Value = 80;
            feed.GetVariable(":Pressure.501.0").Value = 500;
            var data = new HYSYSComponentSplitter { UID = uid };
            data.InletStreams.Add(uid + "F");
            data.OVHDStreams.Add(uid + "O");
            data.BTMStreams.Add(uid + "B");
            return data;
        }

        private static Specification Split(string type, string first, string last, string value)
        {
            // Component numbers and the value stay strings here. With a null last component, the
            // split covers only the first one.
            return new Specification { STCASPECTYPE = type, STCASPECFIRSTCOMP = first, STCASPECLASTCOMP = last, STCASPECVALUE = value };
        }

        [Fact]
        public void ComponentSplitterAttachesItsStreamsAndWritesSplitsAndConditions()
        {
            SimulationCaseClass simCase = CaseWithComponents();
            HYSYSComponentSplitter data = Splitter(simCase, "CS1");
            data.OVHDDP = new DoubleValue("psig", 5);
            data.OVHDDT = new DoubleValue("F", 18);
            data.DUTY = new DoubleValue("kW", 15);
            // Components 1 to 2 send 0.9 overhead, and component 3 sends 0.3 to the bottoms.
            data.OVHDSpecs.Add(Split("FRAC", "1", "2", "0.9"));
            data.BTMSSpecs.Add(Split("FRAC", "3", null, "0.3"));

            new HYSYSComponentSplitterConverter(simCase, data);

            var op = Op<FractOp>(simCase, "FractOpObject", "CS1");
            ProcessStream ovhd = Stream(simCase, "CS1O");
            ProcessStream btms = Stream(simCase, "CS1B");
            Assert.Same(Stream(simCase, "CS1F"), op.Attached[":MaterialStream.500.0"]);
            Assert.Same(ovhd, op.Attached[":MaterialStream.503.0"]);
            Assert.Same(btms, op.Attached[":MaterialStream.502"]);
            // Source components 1, 2, 3 are case places 1, 2, 0; 0.3 to the bottoms is 0.7 overhead.
            Assert.Equal(0.9, op.GetVariable(":MoleFraction.503.0.1").Number);
            Assert.Equal(0.9, op.GetVariable(":MoleFraction.503.0.2").Number);
            Assert.Equal(0.7, op.GetVariable(":MoleFraction.503.0.0").Number, 9);
            // Differences, not gauge pressures or temperatures: 500 kPa less 5 psi, 80 C plus 18 F.
            Assert.Equal(465.526, ovhd.GetVariable(":Pressure.501.0").Number, 3);
            AssertValue(90, "", ovhd.GetVariable(":Temperature.501.0"));
            ProcessStream energy = op.Attached[":EnergyStream.503.0"] as ProcessStream;
            // The duty goes on an energy stream attached to the splitter.
            AssertValue(15, "kW", energy.GetVariable(":HeatFlow.501.0"));
        }

        [Fact]
        public void ComponentSplitterRules()
        {
            SimulationCaseClass simCase = CaseWithComponents();
            HYSYSComponentSplitter data = Splitter(simCase, "CS2");
            data.OVHDDP = new DoubleValue("kPa", 600);
            data.BTMSDT = new DoubleValue("C", 5);
            // A RATE split is not converted; it is only noted.
            data.OVHDSpecs.Add(Split("RATE", "1", null, "3"));
            simCase.Flowsheet.MaterialStreams.Add("CS2O", "");
            // A flow set on the product beforehand must be cleared by the converter.
            Stream(simCase, "CS2O").GetVariable(":MolarFlow.502.0").Value = 10;

            new HYSYSComponentSplitterConverter(simCase, data);

            var op = Op<FractOp>(simCase, "FractOpObject", "CS2");
            // A product's old flow is cleared; a pressure drop past zero and a rate split are noted.
            Assert.Equal(Variable.Empty, Stream(simCase, "CS2O").GetVariable(":MolarFlow.502.0").Number);
            // The 80 C feed plus the 5 C bottoms difference gives 85.
            AssertValue(85, "", Stream(simCase, "CS2B").GetVariable(":Temperature.501.0"));
            // A 600 kPa drop on a 500 kPa feed would fall below zero, so OVHDDP is noted as not
            // converted, followed by the note for the rate split.
            Assert.Equal("The keyword OVHDDP was not converted.\n" + P2Globalization.GetString("STCALRateNotConverted") + "\n", op.GetVariable(":Notes.400").Text);

            // Without any product temperature it is total overhead.
            new HYSYSComponentSplitterConverter(simCase, Splitter(simCase, "CS3"));
            var cs3 = Op<FractOp>(simCase, "FractOpObject", "CS3");
            // CS3 has no specs and no product temperatures.
            Assert.Equal(1, cs3.GetVariable(":Selection.503").Number);
        }

        [Fact]
        public void ComponentSplitterWithAnUnreadableComponentNumberLogsAndGoesOn()
        {
            SimulationCaseClass simCase = CaseWithComponents();
            HYSYSComponentSplitter data = Splitter(simCase, "CS4");
            // "first" cannot be read as a component number, so setting the splits fails. The
            // failure is logged, and the notes are still written afterwards.
            data.OVHDSpecs.Add(Split("FRAC", "first", null, "0.5"));
            data.ConvertNotes.Add("kept");

            string log = TraceLog.Capture(() => new HYSYSComponentSplitterConverter(simCase, data));

            Assert.Contains("Failed to set the splits of the Component Splitter CS4.", log);
            var op = Op<FractOp>(simCase, "FractOpObject", "CS4");
            Assert.Equal("kept\n", op.GetVariable(":Notes.400").Text);
        }

        /// <summary>
        /// Every pipe starts with a 250 m length and a 40 kW duty, which the tests change as
        /// needed.
        /// </summary>
        private static HYSYSPipe Pipe(string uid)
        {
            var data = new HYSYSPipe { UID = uid };
            data.InletStreams.Add(uid + "I");
            data.OutletStreams.Add(uid + "O");
            data.LENGTH = U(250, "m");
            data.DUTY = U(40, "kW");
            return data;
        }

        [Fact]
        public void PipeAttachesItsStreamsAndWritesItsSegment()
        {
            var simCase = new SimulationCaseClass();
            HYSYSPipe data = Pipe("P1");
            data.BBDPCORR = true;
            data.ELEVATION = U(12, "m");
            data.DIAMETER = U(100, "mm");
            // One nominal size, 4 in, keyed to schedule 80.
            data.NPS = new Dictionary<DoubleValue, int> { { new DoubleValue("in", 4), 80 } };

            new HYSYSPipeConverter(simCase, data);

            var pipe = Op<PipeSegment>(simCase, "PipeSegObject", "P1");
            Assert.Same(Stream(simCase, "P1I"), pipe.Attached[":MaterialStream.500"]);
            Assert.Same(Stream(simCase, "P1O"), pipe.Attached[":MaterialStream.501"]);
            ProcessStream energy = pipe.Attached[":EnergyStream.502"] as ProcessStream;
            // The 40 kW duty appears as −40 kW on the energy stream, so its sign is flipped.
            AssertValue(-40, "kW", energy.GetVariable("HeatFlow"));
            // BBDPCORR selects the Beggs and Brill correlation.
            Assert.Equal("Beggs and Brill (1979)", pipe.PipeCorr);
            Assert.Equal(0, pipe.GetVariable(":Boolean.601").Number);
            AssertValue(250, "m", pipe.GetVariable(":Length.551.0"));
            AssertValue(12, "m", pipe.GetVariable(":Length.550.0"));
            AssertValue(100, "mm", pipe.GetVariable(":SmallLength.550.0"));
            // 100 mm is 3.94 in inside: a 4.5 in outside diameter.
            AssertValue(4.5, "in", pipe.GetVariable(":SmallLength.551.0"));
            Assert.Equal(2, pipe.GetVariable(":Selection.513").Number);
            // The segment is added, shown and given its nominal diameter by messages, in this
            // order.
            Assert.Equal(new[] { "AddSegment", "ViewSegment 1 0", "SelectNomDiam 0 4" }, pipe.Messages);
        }

        [Fact]
        public void PipeThermalChoicesPressureDropAndZeroLength()
        {
            var simCase = new SimulationCaseClass();

            // A heat transfer coefficient, a pressure drop instead of the length, a schedule unknown.
            HYSYSPipe htc = Pipe("P2");
            // Without BBDPCORR, the correlation is HTFS, Homogeneous Flow.
            htc.HTC = U(5, "W/m2-K");
            htc.TAMB = U(15, "C");
            htc.UseDP = true;
            // UseDP writes the 35 kPa drop in place of working from the length.
            htc.DP = U(35, "kPa");
            // Schedule 10 is not one the converter writes; it ends up only as a note.
            htc.NPS = new Dictionary<DoubleValue, int> { { new DoubleValue("in", 4), 10 } };
            new HYSYSPipeConverter(simCase, htc);
            var p2 = Op<PipeSegment>(simCase, "PipeSegObject", "P2");
            Assert.Equal("HTFS, Homogeneous Flow", p2.PipeCorr);
            Assert.Equal(1, p2.GetVariable(":Selection.509").Number);
            AssertValue(5, "W/m2-K", p2.GetVariable(":HeatTranCoeff.500"));
            AssertValue(15, "C", p2.GetVariable(":Temperature.500"));
            AssertValue(35, "kPa", p2.GetVariable(":PressureDrop.500"));
            // The U value warning comes first, then the schedule note, each ending in a newline.
            Assert.Equal(P2Globalization.GetString("PipeUValueWarning") + "\nThe keyword Schedule was not converted.\n", p2.GetVariable(":Notes.400").Text);

            // Isothermal: a Set carries the inlet temperature to the outlet; no length: a fitting.
            HYSYSPipe iso = Pipe("P3");
            // ISOTHERMAL builds Set_P3_Temperature, which ties P3O's temperature to P3I with
            // multiplier 1.
            iso.ISOTHERMAL = true;
            // A zero length makes the segment a fitting, and no length variable is written.
            iso.LENGTH.Value = 0;
            new HYSYSPipeConverter(simCase, iso);
            var p3 = Op<PipeSegment>(simCase, "PipeSegObject", "P3");
            var set = Op<SetOp>(simCase, "SetOpObject", "Set_P3_Temperature");
            Assert.Same(Stream(simCase, "P3O").Temperature, set.TargetVariable);
            Assert.Same(Stream(simCase, "P3I"), set.Attached[":FlowSheetObject.501"]);
            Assert.Equal(1, set.MultiplierValue);
            Assert.Equal("/FittingType.100.68", p3.Attached[":FittingType.500.0"]);
            Assert.False(p3.Variables.ContainsKey(":Length.551.0"));
        }
    }
}
