/*
 * Tests that each unit-operation converter turns its source data into simulator operations inside
 * a fresh simulation case. Each test fills a source object, calls a converter constructor only for
 * what it writes into the case, then reads the operation back by its type key and UID. It checks
 * which streams are attached at which port keys, and which variables were written. Numeric checks
 * convert stored values into a fixed unit first, so they hold whatever unit the converter chose to
 * store. The cutter test puts fluid packages into the static HYSYSBaseObject.g_Map, which the
 * other tests leave alone.
 */
using System.Linq;
using Aspentech.HYSYS;
using Common;
using HYSYSHelper;
using HYSYSObjects;
using P2DataMapResult;
using Xunit;

namespace HYSYSHelper.Tests
{
    public class SimpleUnitsTests
    {
        /// <summary>
        /// Looks up an operation by type key and UID. The `as` cast gives null if the operation
        /// there is of another type, so a wrong type key or class shows up as a null in the
        /// assertions that follow.
        /// </summary>
        private static T Op<T>(SimulationCaseClass simCase, string type, string uid) where T : class
        {
            return simCase.Flowsheet.Operations[type][uid] as T;
        }

        /// <summary>
        /// Returns the stream as object so Assert.Same compares references. The tests never add S1
        /// to S7 themselves, so they exist only because the converter created them.
        /// </summary>
        private static object Stream(SimulationCaseClass simCase, string name)
        {
            return simCase.Flowsheet.MaterialStreams[name];
        }

        /// <summary>
        /// The number and unit a variable holds, converted by hand into the unit given.
        /// </summary>
        private static double In(UnitClassEnum unitClass, Variable v, string unit)
        {
            // The unit is passed in as well as the number, so a check such as 344.74 kPa passes
            // whether the converter stored psi or kPa.
            return HYSYSUOMMap.GetConvertedValue(unitClass, new DoubleValue(v.Unit, v.Number), unit).Value;
        }

        [Fact]
        public void MixerAttachesFeedsInOrderProductAndNotesAndAPressureDropDefineAddsAValve()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSMixer plain = new HYSYSMixer { UID = "M1" };
            plain.InletStreams.AddRange(new[] { "S1", "S2", "S3" });
            plain.OutletStreams.Add("S4");
            plain.ConvertNotes.Add("first note");

            // The converter object is dropped at once; all its output goes into simCase.
            new HYSYSMixerConverter(simCase, plain);

            MixerOp m1 = Op<MixerOp>(simCase, "MixerOpObject", "M1");
            // Inlets attach at indexed keys ":Stream.501.n" in list order (S1 to 0, S2 to 1, S3 to
            // 2). The single product attaches at ":Stream.500".
            Assert.Same(Stream(simCase, "S1"), m1.Attached[":Stream.501.0"]);
            Assert.Same(Stream(simCase, "S2"), m1.Attached[":Stream.501.1"]);
            Assert.Same(Stream(simCase, "S3"), m1.Attached[":Stream.501.2"]);
            Assert.Same(Stream(simCase, "S4"), m1.Attached[":Stream.500"]);
            // Each convert note is written followed by a newline.
            Assert.Equal("first note\n", m1.Variables[":Notes.400"].Text);

            // DP(M2) = P(S5) minus 10 psi: the product goes through a valve whose outlet pressure
            // a Set ties to S5's, offset by -10 psi in kPa (a drop: the gauge unit adds no offset).
            HYSYSMixer withDefine = new HYSYSMixer { UID = "M2" };
            withDefine.InletStreams.AddRange(new[] { "S5", "S6" });
            withDefine.OutletStreams.Add("S7");
            DEFINE dp = new DEFINE { MainProperty = "DP", OperatorName = "MINUS", FirstRefID = "S5", FirstRefProperty = "PRES(PSIG)", SecondRefProperty = "10" };
            withDefine.GlobalDefine.Add(dp);

            // Runs against the same case as M1, so the second mixer's streams and ops sit beside
            // the first's.
            new HYSYSMixerConverter(simCase, withDefine);

            MixerOp m2 = Op<MixerOp>(simCase, "MixerOpObject", "M2");
            Valve valve = Op<Valve>(simCase, "ValveOpObject", "V_M2");
            // With a pressure drop defined, the mixer's product is a new stream between mixer and
            // valve, not S7.
            ProcessStream between = m2.Attached[":Stream.500"] as ProcessStream;
            Assert.NotSame(Stream(simCase, "S7"), between);
            Assert.Same(between, valve.Attached[":MaterialStream.500"]);
            Assert.Same(Stream(simCase, "S7"), valve.Attached[":MaterialStream.501"]);
            SetOp set = Op<SetOp>(simCase, "SetOpObject", "Set_M2_DP");
            // The Set targets the pressure of the final outlet S7, with S5 as its source stream.
            Assert.Same(((ProcessStream)Stream(simCase, "S7")).Pressure, set.TargetVariable);
            Assert.Same(Stream(simCase, "S5"), set.Attached[":FlowSheetObject.501"]);
            // -10 psi × 6.89476 kPa/psi = -68.948 kPa, stored as the offset with a multiplier of
            // 1.
            Assert.Equal(1, set.MultiplierValue);
            Variable offset = set.Variables["Offset"];
            Assert.Equal("kPa", offset.Unit);
            Assert.Equal(-68.948, offset.Number, 3);
            // Both flags are set by the converter: the define is marked as used and the mixer data
            // records the added valve.
            Assert.True(dp.bConverted);
            Assert.True(withDefine.OutletValveAdded);
        }

        [Fact]
        public void TeeAttachesItsOutletsAndWritesSplitFractions()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSSplitter data = new HYSYSSplitter { UID = "T1" };
            data.InletStreams.Add("F");
            data.OutletStreams.AddRange(new[] { "A", "B" });
            // Values are plain percentages with no unit and no reference name.
            data.LocalSpec.Add(new Specification { SpecType = SpecificationType.Specification, Operator = Specification.OperatorType.Percentage, PrimaryID = "A", PrimaryPropertyName = "RATE", ReferenceName = "", Value = new DoubleValue("", 30) });
            data.LocalSpec.Add(new Specification { SpecType = SpecificationType.Specification, Operator = Specification.OperatorType.Percentage, PrimaryID = "B", PrimaryPropertyName = "RATE", ReferenceName = "", Value = new DoubleValue("", 90) });

            new HYSYSSplitterConverter(simCase, data);

            TeeOp tee = Op<TeeOp>(simCase, "TeeOpObject", "T1");
            Assert.Same(Stream(simCase, "F"), tee.Attached[":MaterialStream.500"]);
            Assert.Same(Stream(simCase, "A"), tee.Attached[":MaterialStream.501.0"]);
            Assert.Same(Stream(simCase, "B"), tee.Attached[":MaterialStream.501.1"]);
            // Percentages of all outlets become fractions of the feed.
            Assert.Equal(0.25, tee.Variables[":Ratio.500.0"].Number, 9);
            Assert.Equal(0.75, tee.Variables[":Ratio.500.1"].Number, 9);

            // A component's mass rate is taken over that component's mass fraction of the feed:
            // 50 kg/h of the second component, half the mass, out of 200 kg/h is a ratio of 0.5.
            HYSYSSplitter byMass = new HYSYSSplitter { UID = "T2" };
            byMass.InletStreams.Add("F2");
            byMass.OutletStreams.AddRange(new[] { "C", "D" });
            byMass.LocalSpec.Add(new Specification { SpecType = SpecificationType.Specification, Operator = Specification.OperatorType.Percentage, PrimaryID = "C", PrimaryPropertyName = "RATE(WT,kg/h)", ReferenceStartComponent = 2, ReferenceName = "", Value = new DoubleValue("kg/h", 50) });
            ((ProcessStream)simCase.Flowsheet.MaterialStreams.Add("F2", "")).GetVariable(":MassFlow.502.0").SetValue(200 / 3600.0, "kg/s");
            ProcessStream outlet = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add("C", "");
            // The fractions are written on outlet C before conversion. With the mole fraction of
            // 0.25 the ratio would be 50/(200 × 0.25) = 1, so the expected 0.5 shows the mass
            // fraction is the one used.
            outlet.GetVariable(":MoleFraction.530.0.1").SetValue(0.25, "");
            outlet.ComponentMassFraction.SetValues(new[] { 0.5, 0.5 }, "");

            new HYSYSSplitterConverter(simCase, byMass);

            // 0.5 × 200 = 100 kg/h of the second component in the feed, and 50/100 = 0.5.
            Assert.Equal(0.5, Op<TeeOp>(simCase, "TeeOpObject", "T2").Variables[":Ratio.500.0"].Number, 9);
        }

        [Fact]
        public void ValveWritesOutletPressureOrTemperature()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            // A plain "psi" is taken as absolute pressure, with no atmosphere added.
            HYSYSValve byPressure = new HYSYSValve { UID = "V1", ATTACHED_PRESSURE = new DoubleValue("psi", 50) };
            byPressure.InletStreams.Add("S1");
            byPressure.OutletStreams.Add("S2");
            byPressure.ConvertNotes.Add("valve note");
            new HYSYSValveConverter(simCase, byPressure);

            Valve v1 = Op<Valve>(simCase, "ValveOpObject", "V1");
            Assert.Same(Stream(simCase, "S1"), v1.Attached[":MaterialStream.500"]);
            Assert.Same(Stream(simCase, "S2"), v1.Attached[":MaterialStream.501"]);
            Variable outletP = ((ProcessStream)Stream(simCase, "S2")).Pressure as Variable;
            // 50 psi × 6.89476 ≈ 344.74 kPa, written on the outlet stream rather than on the
            // valve.
            Assert.Equal(344.74, In(UnitClassEnum.PRESSURE, outletP, "kPa"), 2);
            // When the outlet pressure is given, the valve's pressure drop is left unset
            // (Variable.Empty).
            Assert.Equal(Variable.Empty, v1.Variables[":PressureDrop.500"].Number);
            Assert.Equal("valve note\n", v1.Variables[":Notes.400"].Text);

            HYSYSValve byTemperature = new HYSYSValve { UID = "V3", ATTACHED_Temperature = new DoubleValue("F", 212) };
            byTemperature.InletStreams.Add("S5");
            byTemperature.OutletStreams.Add("S6");
            new HYSYSValveConverter(simCase, byTemperature);

            Variable outletT = ((ProcessStream)Stream(simCase, "S6")).Temperature as Variable;
            // (212 − 32) × 5/9 = 100 °C, written as the outlet stream's temperature.
            Assert.Equal(100, In(UnitClassEnum.TEMPERATURE, outletT, "C"), 9);
        }

        [Fact]
        public void PumpGetsItsStreamsAnEnergyStreamOutletPressureAndEfficiency()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSPump data = new HYSYSPump { UID = "P1", ATTACHED_PRESSURE = new DoubleValue("barg", 5), AdiabaticEfficiency = 75 };
            data.InletStreams.Add("S1");
            data.OutletStreams.Add("S2");

            new HYSYSPumpConverter(simCase, data);

            PumpOp pump = Op<PumpOp>(simCase, "PumpOpObject", "P1");
            Assert.Same(Stream(simCase, "S1"), pump.Attached[":MaterialStream.500"]);
            Assert.Same(Stream(simCase, "S2"), pump.Attached[":MaterialStream.501"]);
            // The pump's energy stream is expected first in the flowsheet's energy-stream list.
            Assert.Same(simCase.Flowsheet.EnergyStreams[0], pump.Attached[":EnergyStream.502"]);
            // Efficiency stays a percent, 75, and is not turned into a fraction.
            Assert.Equal(75, pump.Variables[":Percent.500"].Number);
            Assert.Equal(Variable.Empty, pump.Variables[":PressureDrop.500"].Number);
            Variable outletP = ((ProcessStream)Stream(simCase, "S2")).Pressure as Variable;
            // A gauge unit adds one atmosphere: 5 barg = 500 kPa + 101.325 = 601.325 kPa absolute.
            Assert.Equal(601.325, In(UnitClassEnum.PRESSURE, outletP, "kPa"), 3);
        }

        [Fact]
        public void CompressorGetsItsStreamsEfficiencySpeedOutletPressureAndPower()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSCompressor data = new HYSYSCompressor
            {
                UID = "K1",
                AdiabaticEfficiency = 72,
                RPM = 3000,
                AttachedPressure = new UnitTypeValue { UnitType = "PSIG", Value = 50 },
                Duty = new UnitTypeValue { UnitType = "HP", Value = 100 },
            };
            data.InletStreams.Add("S1");
            data.OutletStreams.Add("S2");

            new HYSYSCompressorConverter(simCase, data);

            // Compressors are stored under the type key "CompressorObject" and attach at indexed
            // stream keys ".500.0" and ".501.0".
            CompressOp compressor = Op<CompressOp>(simCase, "CompressorObject", "K1");
            Assert.Same(Stream(simCase, "S1"), compressor.Attached[":MaterialStream.500.0"]);
            Assert.Same(Stream(simCase, "S2"), compressor.Attached[":MaterialStream.501.0"]);
            Assert.Equal(72, compressor.Variables[":Index.500"].Number);
            Variable speed = compressor.Variables[":Frequency.500"];
            Assert.Equal(3000, speed.Number);
            // The source RPM unit is written in the simulator's spelling, "rpm".
            Assert.Equal("rpm", speed.Unit);
            Variable outletP = ((ProcessStream)Stream(simCase, "S2")).Pressure as Variable;
            Assert.Equal("psig", outletP.Unit);
            // The outlet pressure keeps its gauge unit "psig". Converting gives 50 psi = 344.738
            // kPa plus 101.325 = 446.063 kPa.
            Assert.Equal(446.063, In(UnitClassEnum.PRESSURE, outletP, "kPa"), 3);
            ProcessStream energy = compressor.Attached[":EnergyStream.502"] as ProcessStream;
            // The duty goes onto the attached energy stream's power variable: 100 HP × 0.7457 =
            // 74.570 kW.
            Assert.Equal(74.570, In(UnitClassEnum.DUTY, energy.Variables[":Power.501"], "kW"), 3);
        }

        [Fact]
        public void ExpanderGetsItsStreamsEfficiencyPressureDropAndPower()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSExpander data = new HYSYSExpander { UID = "X1", AdiabaticEfficiency = 80, AttachedDP = new DoubleValue("bar", 5), Duty = new DoubleValue("MMBtu/h", 1) };
            data.InletStreams.Add("S1");
            data.OutletStreams.Add("S2");

            new HYSYSExpanderConverter(simCase, data);

            // Expanders are keyed "ExpandOp", not "...Object" like the other operations.
            ExpandOp expander = Op<ExpandOp>(simCase, "ExpandOp", "X1");
            Assert.Same(Stream(simCase, "S1"), expander.Attached[":MaterialStream.500.0"]);
            Assert.Same(Stream(simCase, "S2"), expander.Attached[":MaterialStream.501.0"]);
            Assert.Equal(80, expander.Variables[":Index.500"].Number);
            // A drop in bar carries no atmosphere: 5 bar × 100 = 500 kPa.
            Assert.Equal(500, In(UnitClassEnum.PRESSUREDROP, expander.Variables[":PressureDrop.500"], "kPa"), 9);
            ProcessStream energy = expander.Attached[":EnergyStream.502"] as ProcessStream;
            // 1 MMBtu/h is about 293.07 kW, stored on the energy stream's power variable.
            Assert.Equal(293.07, In(UnitClassEnum.DUTY, energy.Variables[":Power.501"], "kW"), 2);
        }

        [Fact]
        public void CutterJoinsTwoStreamsAndTiesTheOutletPressureOnADewPointTransfer()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            // Registers package "PR2" in the case basis so the converter can find it by name.
            simCase.BasisManager.FluidPackages.Add("PR2", "PR");
            HYSYSFluidPackages packages = new HYSYSFluidPackages();
            packages.EOSFluidPackages.Add(new HYSYSFluidPackage("PR", false, false, "PR", null, null, "PR2"));
            // g_Map is static and shared across tests, so the entry is removed right after
            // conversion.
            HYSYSBaseObject.g_Map["FluidPackages"] = packages;
            HYSYSCutter data = new HYSYSCutter { UID = "CUT1", TransferBasis = TransferBasisEnum.DewWithSetP, FluidPackage = "PR2" };
            data.InletStreams.Add("S1");
            data.OutletStreams.Add("S2");

            new HYSYSCutterConverter(simCase, data);
            HYSYSBaseObject.g_Map.Remove("FluidPackages");

            StreamCutterOp cutter = Op<StreamCutterOp>(simCase, "StreamCutterOp", "CUT1");
            ProcessStream s2 = (ProcessStream)Stream(simCase, "S2");
            Assert.Same(Stream(simCase, "S1"), cutter.Attached[":Stream.500"]);
            Assert.Same(s2, cutter.Attached[":Stream.501"]);
            // The outlet takes the package given; the flowsheet's own keeps its name.
            Assert.Equal("PR2", s2.FluidPackage.name);
            Assert.Same(simCase.BasisManager.FluidPackages["PR2"], s2.FluidPackage);
            Assert.NotEqual("PR2", simCase.Flowsheet.FluidPackage.name);
            // The DewWithSetP basis is expected to write 3 into the transition's enum variable.
            Assert.Equal(3, cutter.Variables["Transition.500(FluidPkgTransitionObject):Enum.300"].Number);
            // A dew-point transfer sets the outlet's vapour fraction to 1.
            Assert.Equal(1, s2.VapourFraction.Value);
            // Single() also asserts that the cutter created exactly one Set in the case.
            SetOp set = simCase.Flowsheet.Operations["SetOpObject"].Cast<SetOp>().Single();
            Assert.EndsWith("_Set_Ref", set.name);
            // The Set ties the outlet's pressure to the inlet S1, holding pressure across the
            // package change.
            Assert.Same(s2.Pressure, set.TargetVariable);
            Assert.Same(Stream(simCase, "S1"), set.Attached[":FlowSheetObject.501"]);
        }
    }
}
