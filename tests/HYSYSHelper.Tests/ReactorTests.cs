/*
 * Builds HYSYS reaction sets and reactors through the converter constructors, then reads back the
 * variables, attachments and messages they leave on a SimulationCaseClass. The constructor gives
 * each test a case whose basis already holds the reaction set RS1, plus a feed F1 at 100 C, so the
 * reactor tests only build the unit and check it. Helpers look up operations by type and id, fetch
 * or add material streams by name, read a variable's number, and read an attached energy stream's
 * heat flow. Converter failures end up in the trace log, which TraceLog.Capture returns as a
 * string for the tests to search.
 */
using System;
using System.Collections.Generic;
using Aspentech.HYSYS;
using Common;
using HYSYSHelper;
using HYSYSObjects;
using Xunit;

namespace HYSYSHelper.Tests
{
    public class ReactorTests
    {
        /// <summary>
        /// The moniker of RS1 in the case, which every reactor that converts fully must carry at
        /// :RxnSet.400.
        /// </summary>
        private const string SetPath = "SimCase.200/FluidPkgMgr.300/RxnPackageManager.300/RxnSet.300(RS1)";
        private const string Rx = "RxnPackageManager.300/Rxn.300(";
        /// <summary>
        /// A reaction's place in the set is this prefix plus its zero-based position in
        /// HYSYSReactions.
        /// </summary>
        private const string Slot = "RxnPackageManager.300/RxnSet.300(RS1):Rxn.400.";
        private const string Comp = "ComponentList.200(Master Component List)/AbstractComp.300(";

        private static DoubleValue D(double value, string unit)
        {
            return new DoubleValue { Value = value, Unit = unit };
        }

        /// <summary>
        /// xUnit creates a new instance for every test, so each test gets a fresh case and a fresh
        /// RS1.
        /// </summary>
        private readonly SimulationCaseClass _Case = new SimulationCaseClass();
        private readonly HYSYSReactionSet _Set = new HYSYSReactionSet { ID = "RS1" };

        /// <summary>
        /// The case's basis holds the reaction set RS1 and a fluid package; F1 is a feed at 100 C.
        /// </summary>
        public ReactorTests()
        {
            _Case.BasisManager.FluidPackages.Items.Add(new FluidPackage { name = "Basis-1" });
            _Set.HYSYSReactions.Add(new HYSYSConversionReaction { ID = "R1", C0 = 0.5, Stoichiometry = { { "A", -1 }, { "B", 1 } } });
            // No default package is named, and the attach writes the first message on the reaction
            // package manager. That is why a later test finds its own message at index 1.
            new HYSYSReactionSetConverter(_Case.BasisManager, new List<HYSYSReactionSet> { _Set }, null);
            // Temperatures derived from the feed, such as the conversion reactor's 115 and the
            // Gibbs reactor's fallback, start from this 100 C.
            Stream("F1").Temperature.SetValue(100, "C");
        }

        private T Op<T>(string type, string uid) where T : HysysObject
        {
            return (T)_Case.Flowsheet.Operations[type][uid];
        }

        private ProcessStream Stream(string name)
        {
            // Returns the named stream, or adds it when the lookup gives null. Tests can therefore
            // read streams the converters created and create feeds they did not.
            return (ProcessStream)(_Case.Flowsheet.MaterialStreams[name] ?? _Case.Flowsheet.MaterialStreams.Add(name, ""));
        }

        private static double Num(HysysObject obj, string moniker)
        {
            return obj.GetVariable(moniker).Number;
        }

        private static Variable Heat(HysysObject op, string moniker)
        {
            // Follows the moniker to the attached energy stream and reads its heat flow, which is
            // where the converters put a reactor's duty.
            return ((ProcessStream)op.Attached[moniker]).GetVariable(":HeatFlow.501.0");
        }

        [Fact]
        public void ReactionSetIsMadeWithItsReactionsAndAttachedToTheFluidPackage()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            simCase.BasisManager.FluidPackages.Items.Add(new FluidPackage { name = "Basis-1" });
            simCase.BasisManager.FluidPackages.Items.Add(new FluidPackage { name = "NRTL" });
            HYSYSReactionSet set = new HYSYSReactionSet { ID = "RS1" };
            HYSYSConversionReaction conv = new HYSYSConversionReaction { ID = "Rxn_1", C0 = 0.25, ReactionBasis = new HYSYSConversionReactionBasis { ReactionPhase = HYSYSConversionReactionPhase.VaporLiquidEquilibria }, Stoichiometry = { { "Methane", -1 }, { "Oxygen", -2 }, { "CO2", 1 } } };
            HYSYSEquilibriumReaction eq = new HYSYSEquilibriumReaction { ID = "EQ1", C0 = 0.5, KeqParams = new HYSYSKeqParameters { A = 1.5 }, Phase = EquilibriumReactionPhase.Heterogeneous, Stoichiometry = { { "A", -1 }, { "B", 1 } } };
            HYSYSKineticReaction ki = new HYSYSKineticReaction { ID = "K1", FrequencyFactor = 1e6, ActivationEnergy = D(50000, "kJ/kgmole"), Basis = RXBasis.MoleByVol, Stoichiometry = { { "A", -1 }, { "B", 1 } }, FwdOrder = new Dictionary<string, double> { { "B", 2 } } };
            set.HYSYSReactions.AddRange(new HYSYSReaction[] { conv, eq, ki });

            // NRTL is named as the default, so the set should go to the second package rather than
            // to Basis-1.
            new HYSYSReactionSetConverter(simCase.BasisManager, new List<HYSYSReactionSet> { set }, "NRTL");

            BasisManager basis = simCase.BasisManager;
            ReactionPackageManager rxm = basis.ReactionPackageManager;
            // Rxn_1 is looked up as Rxn-1: the underscore becomes a hyphen in every moniker built
            // from the id.
            ConversionReaction r0 = Assert.IsType<ConversionReaction>(rxm.Reactions["Rxn-1"]);
            // Reactions keep their list order in the set: the conversion reaction is at slot 0 and
            // the kinetic one, third in the list, is at slot 2.
            Assert.Same(r0, basis.Attached[Slot + "0"]);
            Assert.IsType<KineticReaction>(basis.Attached[Slot + "2"]);
            // Oxygen, the second stoichiometry entry, sits at index 1, and its coefficient -2 is
            // at the matching Index moniker.
            Assert.Equal(Comp + "Oxygen) ", basis.Attached[Rx + "Rxn-1):AbstractComp.400.1"]);
            Assert.Equal(-2, Num(basis, Rx + "Rxn-1):Index.500.1"));
            Assert.Equal(new[] { "BalanceStoich" }, r0.Messages);
            // conversion: no base component given, so the first reactant; 0.25 written as 25 %
            Assert.Equal(Comp + "Methane)", basis.Attached[Rx + "Rxn-1):Comp.500"]);
            Assert.Equal(1, Num(rxm, "Rxn.300(Rxn-1) :Selection.501"));
            // 0.25 becomes 25 because the conversion is written as a percent. EQ1's C0 of 0.5
            // likewise becomes 50 on its multiplier.
            Assert.Equal(25, Num(rxm, "Rxn.300(Rxn-1) :ExtraData.600.0"));
            // equilibrium
            Assert.Equal(0, Num(rxm, "Rxn.300(EQ1) :Selection.501"));
            Assert.Equal(1.5, Num(rxm, "Rxn.300(EQ1):Ratio.600"));
            Assert.Equal(50, Num(rxm, "Rxn.300(EQ1):Multiplier.600.0"));
            // kinetic
            Assert.Equal(1e6, Num(rxm, "Rxn.300(K1) :Ratio.600"));
            Assert.Equal(9, Num(rxm, "Rxn.300(K1):Selection.600"));
            // B's forward order of 2 lands at index 1, which is B's place in the stoichiometry.
            Assert.Equal(2, Num(rxm, "Rxn.300(K1):ExtraData.600.1"));
            // tracked, then attached to the named default package rather than the first one
            Assert.Equal("RxnSet.300(RS1)", rxm.Attached[":RxnSet.301"]);
            Assert.Equal(new[] { ":attachTrackedSetToFPkg \"NRTL\"" }, rxm.Messages);
        }

        [Fact]
        public void ReactionTypeAndIdDecideTheReactionObjectAndItsStoichiometry()
        {
            HYSYSReactionSet set = new HYSYSReactionSet { ID = "RS2" };
            HYSYSReaction plain = new HYSYSReaction { ID = "P1", Stoichiometry = { { "A", -1 } } };
            set.HYSYSReactions.Add(plain);
            set.HYSYSReactions.Add(new HYSYSConversionReaction { ID = "Shift-1", ReactionBasis = new HYSYSConversionReactionBasis { BaseComponent = "CO" } });

            // Missing is not a package of the case, so the attach falls back to the first package.
            string log = TraceLog.Capture(() => new HYSYSReactionSetConverter(_Case.BasisManager, new List<HYSYSReactionSet> { set }, "Missing"));

            BasisManager basis = _Case.BasisManager;
            // a SHIFT- reaction gets the fixed water gas shift stoichiometry
            Assert.Equal(Comp + "Hydrogen) ", basis.Attached[Rx + "Shift-1):AbstractComp.400.3"]);
            Assert.Equal(1, Num(basis, Rx + "Shift-1):Index.500.3"));
            Assert.Equal(5, Num(basis.ReactionPackageManager, "Rxn.300(Shift-1) :Selection.501"));
            // a reaction of no known type makes no reaction object: its setup fails and is logged
            Assert.Null(basis.ReactionPackageManager.Reactions["P1"]);
            Assert.False(basis.Attached.ContainsKey("RxnPackageManager.300/RxnSet.300(RS2):Rxn.400.0"));
            Assert.Contains("Failed to set the reaction P1 in the reaction set RS2.", log);
            // a default package not in the case: the first package
            Assert.Equal(":attachTrackedSetToFPkg \"Basis-1\"", basis.ReactionPackageManager.Messages[1]);
        }

        [Fact]
        public void ConversionReactorIsMadeWithItsStreamsSetAndSpecs()
        {
            // L has spaces around it, but the stream is expected to be named L1.
            HYSYSConversionReactor data = new HYSYSConversionReactor { UID = "CRX1", V = "V1", L = " L1 ", AttachedDTFEED = D(27, "F"), AttachedPressure = D(300, "kPa"), Duty = D(2000, "kW"), ReactionSet = _Set, InletStreams = { "F1" }, ConvertNotes = { "note" } };

            new HYSYSConversionReactorConverter(_Case, data);

            ConversionReactor op = Op<ConversionReactor>("ConversionReactorOp", "CRX1");
            Assert.Same(Stream("F1"), op.Attached[":MaterialStream.502.0"]);
            ProcessStream l = (ProcessStream)op.Attached[":MaterialStream.500"];
            Assert.Equal("L1", l.name);
            // 115 is the feed's 100 C plus 27 F taken as a temperature difference: 27 × 5 / 9 =
            // 15, and 100 + 15 = 115.
            Assert.Equal(115, Num(l, "Temperature"));
            Assert.Equal(300, Num(l, "Pressure"));
            // Only a pressure is given, so the pressure drop stays empty rather than zero.
            Assert.Equal(Variable.Empty, Num(op, ":PressureDrop.500"));
            Assert.Equal(2000, Heat(op, ":EnergyStream.503").Number);
            Assert.Equal(SetPath, op.Attached[":RxnSet.400"]);
            // Each note is written followed by a newline.
            Assert.Equal("note\n", op.Variables[":Notes.400"].Text);
        }

        [Fact]
        public void EquilibriumReactorIsMadeWithItsStreamsSetAndSpecs()
        {
            HYSYSEquilibriumReactor data = new HYSYSEquilibriumReactor { UID = "ERX1", V = "V1", L = "L1", AttachedTemperature = D(250, "F"), DP = D(20, "kPa"), Duty = D(-5, "MW"), ReactionSet = _Set, InletStreams = { "F1", "F2" } };

            new HYSYSEquilibriumReactorConverter(_Case, data);

            EquilibriumReactor op = Op<EquilibriumReactor>("EquilibriumReactorOp", "ERX1");
            // F2 did not exist beforehand; the converter adds it and attaches it as the second
            // feed, at index 1.
            Assert.Equal("F2", ((ProcessStream)op.Attached[":MaterialStream.502.1"]).name);
            Variable t = ((ProcessStream)op.Attached[":MaterialStream.501"]).GetVariable("Temperature");
            // The temperature keeps its F unit and is not turned into C.
            Assert.Equal(250, t.Number);
            Assert.Equal("F", t.Unit);
            Assert.Equal(20, Num(op, ":PressureDrop.500"));
            // A negative duty passes through with its sign.
            Assert.Equal(-5, Heat(op, ":EnergyStream.503").Number);
            Assert.Equal(SetPath, op.Attached[":RxnSet.400"]);
        }

        [Fact]
        public void GibbsReactorIsMadeWithItsStreamsSetAndSpecs()
        {
            HYSYSGibbsReactor data = new HYSYSGibbsReactor { UID = "GRX1", V = "V1", L = "L1", W = "W1", AttachedTemperature = D(800, "C"), AttachedPressure = D(2, "bar"), Duty = D(10, "kW"), MaxIteration = 50, InertComponents = new[] { 3 }, ReactionSet = _Set, InletStreams = { "F1" } };
            data.CompFixedSpec.Add(2, D(1.5, "kgmole/h"));

            new HYSYSGibbsReactorConverter(_Case, data);

            GibbsReactor op = Op<GibbsReactor>("GibbsReactorOp", "GRX1");
            Assert.Equal("W1", ((ProcessStream)op.Attached[":MaterialStream.610"]).name);
            ProcessStream v = (ProcessStream)op.Attached[":MaterialStream.501"];
            Assert.Equal(800, Num(v, "Temperature"));
            Assert.Equal(2, Num(v, "Pressure"));
            Assert.Equal(10, Heat(op, ":EnergyStream.503").Number);
            Assert.Equal(50, Num(op, ":Count.700.0"));
            // Inert component 3 lands at index 2, and the fixed flow of component 2 lands at index
            // 1. Component numbers are therefore one higher than the moniker indexes.
            Assert.Equal(1, Num(op, ":Boolean.609.2"));
            Assert.Equal(1.5, Num(op, ":MolarFlow.608.1"));
            Assert.Equal(2, Num(op, ":Selection.601"));
            Assert.Equal(SetPath, op.Attached[":RxnSet.400"]);
        }

        [Fact]
        public void GibbsReactorWithoutTemperatureTakesTheFeedsUnlessAdiabatic()
        {
            // The two reactors differ only in IsAdiabatic. Appending the bool to the names gives
            // GFalse/VFalse and GTrue/VTrue, while L and W are shared.
            foreach (bool adiabatic in new[] { false, true })
            {
                HYSYSGibbsReactor data = new HYSYSGibbsReactor { UID = "G" + adiabatic, V = "V" + adiabatic, L = "L", W = "W", IsAdiabatic = adiabatic, InletStreams = { "F1" } };
                new HYSYSGibbsReactorConverter(_Case, data);
            }

            // With no temperature given, the non-adiabatic reactor copies F1's 100 onto its vapour
            // product, while the adiabatic one leaves it empty.
            Assert.Equal(100, Num(Stream("VFalse"), "Temperature"));
            Assert.Equal(Variable.Empty, Num(Stream("VTrue"), "Temperature"));
        }

        [Fact]
        public void CSTReactorIsMadeWithItsStreamsSetAndSpecs()
        {
            HYSYSCSTReactor data = new HYSYSCSTReactor { UID = "CSTR1", VapourOutlet = "V1", LquidOutlet = "L1", EnergyName = "Q1", ProductPressure = D(150, "kPa"), DeltaPresure = D(10, "kPa"), Duty = D(30, "kW"), Volumn = D(4, "m3"), LiquidVolumnPercent1 = 0.5, IsSinglePhase = true, ReactionSet = _Set, InletStreams = { "F1" } };

            new HYSYSCSTReactorConverter(_Case, data);

            KineticReactor op = Op<KineticReactor>("KineticReactorOp", "CSTR1");
            // The operation's name is also written as a text variable.
            Assert.Equal("CSTR1", op.Variables[":Name.0"].Text);
            // the product pressure goes on the liquid product and the pressure drop stays cleared
            Assert.Equal(150, ((ProcessStream)op.Attached[":MaterialStream.500"]).GetVariable("Pressure").Number);
            Assert.Equal(Variable.Empty, Num(op, ":PressureDrop.500"));
            Assert.Equal(30, Heat(op, ":EnergyStream.503").Number);
            Assert.Equal(4, Num(op, ":Volume.500"));
            // 0.5 becomes 50 on the percent moniker, and IsSinglePhase gives 1 on the boolean.
            Assert.Equal(50, Num(op, ":Percent.501"));
            Assert.Equal(1, Num(op, ":Boolean.600"));
            Assert.Equal(SetPath, op.Attached[":RxnSet.400"]);
        }

        [Fact]
        public void PlugFlowReactorIsMadeWithItsStreamsSetAndSpecs()
        {
            HYSYSPlugFlowReactor data = new HYSYSPlugFlowReactor { UID = "PFR1", Product = "P1", EnergyName = "Q1", Duty = D(-7, "kW"), DeltaPresure = D(5, "kPa"), IsEngun = true, TubleLength = D(12, "m"), NumberOfTubes = 40, PackedBedVoidFraction = D(1.5, ""), ReactionSet = _Set, InletStreams = { "F1" } };

            new HYSYSPlugFlowReactorConverter(_Case, data);

            PFReactor op = Op<PFReactor>("PFReactorOp", "PFR1");
            Assert.Same(Stream("F1"), op.Attached[":MaterialStream.501.0"]);
            Assert.Equal("P1", ((ProcessStream)op.Attached[":MaterialStream.500"]).name);
            // This reactor takes its duty, with its sign, on the energy stream at .500.
            Assert.Equal(-7, Heat(op, ":EnergyStream.500").Number);
            Assert.Equal(12, Num(op, ":Length.500"));
            Assert.Equal(40, Num(op, ":Count.500"));
            Assert.Equal(5, Num(op, ":PressureDrop.500"));
            // a pressure drop given: no Ergun equation; a void fraction above 1 is left out
            Assert.Equal(0, Num(op, ":Selection.556"));
            Assert.False(op.Variables.ContainsKey(":Fraction.500"));
            Assert.Equal(SetPath, op.Attached[":RxnSet.400"]);
        }

        [Fact]
        public void ReactorWhoseReactionSetIsNotInTheCaseIsLogged()
        {
            HYSYSReactionSet missing = new HYSYSReactionSet { ID = "RS9" };
            HYSYSConversionReactor conv = new HYSYSConversionReactor { UID = "CRX9", V = "V9", L = "L9", ReactionSet = missing, InletStreams = { "F1" }, ConvertNotes = { "kept" } };
            HYSYSPlugFlowReactor pfr = new HYSYSPlugFlowReactor { UID = "PFR9", Product = "P9", EnergyName = "Q9", ReactionSet = missing, ConvertNotes = { "lost" } };

            // Both converters run inside one capture, so both failure lines land in the same log.
            string log = TraceLog.Capture(() =>
            {
                new HYSYSConversionReactorConverter(_Case, conv);
                new HYSYSPlugFlowReactorConverter(_Case, pfr);
            });

            // the conversion reactor logs the failed attach and goes on with its notes
            ConversionReactor cop = Op<ConversionReactor>("ConversionReactorOp", "CRX9");
            // RS9 was never converted into the case, so the attach fails and nothing is stored at
            // the set moniker.
            Assert.False(cop.Attached.ContainsKey(":RxnSet.400"));
            Assert.Equal("kept\n", cop.Variables[":Notes.400"].Text);
            Assert.Contains("Failed to attach the reaction set to the conversion reactor CRX9.", log);
            // the plug flow reactor's attach is not guarded: the rest of its setup is dropped
            PFReactor pop = Op<PFReactor>("PFReactorOp", "PFR9");
            Assert.False(pop.Variables.ContainsKey(":Notes.400"));
            Assert.Contains("Failed to convert the Plug Flow Reactor PFR9.", log);
        }
    }
}
