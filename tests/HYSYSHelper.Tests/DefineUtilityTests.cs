using Aspentech.HYSYS;
using Common;
using HYSYSHelper;
using HYSYSObjects;
using Xunit;

namespace HYSYSHelper.Tests
{
    public class DefineUtilityTests
    {
        /// <summary>
        /// Column spec the define exports to; the first test checks that the sheet's result cell is
        /// bound to exactly this variable on T1.
        /// </summary>
        private const string Spec = "FlowSht.600/ColumnSpecs.600(Ovhd Rate):SpecValue.501";

        /// <summary>
        /// Converts one define as SetHYSYSCase's AddGlobalDefine does.
        /// </summary>
        private static void AddGlobalDefine(SimulationCaseClass simCase, HYSYSTree tree, string uid, DEFINE def, int mode)
        {
            // The converter keeps static state between calls. The finally runs the cleanup even
            // when the constructor throws, as the FormatException case makes it do, so the next
            // call in a test starts from the same state.
            HYSYSFlowsheetParameterConverter.ResetSpreadsheet();
            try
            {
                // Built only for its side effects: it writes into the case and sets
                // def.bConverted.
                new HYSYSFlowsheetParameterConverter(simCase, tree, uid, def, mode);
            }
            finally
            {
                HYSYSFlowsheetParameterConverter.EnableSpreadsheet();
                HYSYSFlowsheetParameterConverter.ResetStaticMembers();
            }
        }

        /// <summary>
        /// A case with column T1 and stream S1, and a define of T1's product spec from S1.
        /// </summary>
        private static DEFINE ColumnFromStream(out SimulationCaseClass simCase, out HYSYSTree tree, string operatorName, string constant)
        {
            // T1 must exist both as an operation in the case and as a column with the same UID in
            // the tree. A UID missing from the tree, such as T9, leaves the define unconverted.
            simCase = new SimulationCaseClass();
            simCase.Flowsheet.Operations.Add("T1", "DistillationObject");
            simCase.Flowsheet.MaterialStreams.Add("S1", "");
            tree = new HYSYSTree();
            tree._PFDObject.HYSYSColumns.Add(new HYSYSColumn { UID = "T1" });
            return new DEFINE
            {
                MainProperty = "PRODUCT(1)",
                sColumnSpecName = Spec,
                FirstRefType = "STREAM",
                FirstRefID = "S1",
                FirstRefProperty = "TEMP(C)",
                OperatorName = operatorName,
                SecondRefProperty = constant,
            };
        }

        private static SpreadsheetOp Spreadsheet(SimulationCaseClass simCase)
        {
            // Yields null when no GlobalDefines sheet was made; several tests assert exactly that.
            return simCase.Flowsheet.Operations["SpreadSheetOpObject"]["GlobalDefines"] as SpreadsheetOp;
        }

        [Fact]
        public void ColumnSpecFromStreamTemperaturePlusConstantBecomesSpreadsheetFormula()
        {
            SimulationCaseClass simCase;
            HYSYSTree tree;
            DEFINE def = ColumnFromStream(out simCase, out tree, "PLUS", "5");
            ((Application)simCase.Flowsheet.Application).UnitConversionSetManager
                .GetUnitConversionSet(UnitConversionType_enum.DeltaT).CurrentDisplayUnit.name = "C";

            // The delta-temperature display unit was set to C above, matching TEMP(C), so the
            // constant 5 reaches the formula unchanged.
            AddGlobalDefine(simCase, tree, "T1", def, 1);

            SpreadsheetOp sheet = Spreadsheet(simCase);
            Assert.Equal(20, sheet.NumberOfRows);
            Assert.Equal(5, sheet.NumberOfColumns);
            ProcessStream s1 = (ProcessStream)simCase.Flowsheet.MaterialStreams["S1"];
            Assert.Same(s1.Temperature, sheet.Cells["A1"].ImportedVariable);
            HysysObject tower = (HysysObject)simCase.Flowsheet.Operations["ColumnOp"]["T1"];
            Assert.Same(tower.Variables[Spec], sheet.Cells["A2"].ExportedVariable);
            // The constant is written in the display unit of the property.
            Assert.Equal("=A1+5", sheet.Cells["A2"].CellText);
            Assert.Equal(0, sheet.Variables[":Ignored.300"].Number);
            Assert.True(def.bConverted);
        }

        [Fact]
        public void ValveDefineFromAValveBecomesSetOperationAndFromAReactorASpreadsheet()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            Valve v1 = (Valve)simCase.Flowsheet.Operations.Add("V1", "ValveOpObject");
            Valve v2 = (Valve)simCase.Flowsheet.Operations.Add("V2", "ValveOpObject");
            // A zero drop is the case the erasure checked below applies to.
            v2.PressureDrop.SetValue(0, "kPa");
            HYSYSTree tree = new HYSYSTree();
            tree._PFDObject.HYSYSValves.Add(new HYSYSValve { UID = "V1" });
            tree._PFDObject.HYSYSValves.Add(new HYSYSValve { UID = "V2" });
            DEFINE def = new DEFINE { MainProperty = "PRES", FirstRefType = "VALV", FirstRefID = "V1", FirstRefProperty = "PRES(bar)", OperatorName = "MINUS", SecondRefProperty = "0.5" };

            AddGlobalDefine(simCase, tree, "V2", def, 4);

            // A valve driven from another valve becomes a set operation named after the target and
            // its drop, and no spreadsheet is made.
            SetOp set = (SetOp)simCase.Flowsheet.Operations["SetOpObject"]["Set_V2_DP"];
            Assert.Same(v2.ProductPressure, set.TargetVariable);
            Assert.Same(v1, set.Attached[":FlowSheetObject.501"]);
            Assert.Equal(1, set.MultiplierValue);
            // MINUS 0.5 on PRES(bar) becomes an offset of -0.5 bar, written as -50 kPa (1 bar =
            // 100 kPa), with the multiplier left at 1.
            Assert.Equal(-50, ((Variable)set.Offset).Number, 6);
            Assert.Equal("kPa", ((Variable)set.Offset).Unit);
            // A zero pressure drop on the driven valve is erased so that the set fixes its pressure.
            Assert.Equal(Variable.Empty, ((Variable)v2.PressureDrop).Number);
            Assert.Null(Spreadsheet(simCase));
            Assert.True(def.bConverted);

            // A reactor's pressure is read on its first product, the vapour, into a spreadsheet.
            new HYSYSEquilibriumReactorConverter(simCase, new HYSYSEquilibriumReactor { UID = "EQR-1", V = "EV", L = "EL", InletStreams = { "F1" } });
            DEFINE fromReactor = new DEFINE { MainProperty = "PRES", FirstRefType = "EQUREACTOR", FirstRefID = "EQR-1", FirstRefProperty = "PRES(KPA)", OperatorName = "MINUS", SecondRefProperty = "15" };

            // The first define made no sheet, so this call creates the GlobalDefines sheet.
            AddGlobalDefine(simCase, tree, "V1", fromReactor, 4);

            SpreadsheetOp sheet = Spreadsheet(simCase);
            Assert.Same(((ProcessStream)simCase.Flowsheet.MaterialStreams["EV"]).Pressure, sheet.Cells["A1"].ImportedVariable);
            Assert.Same(v1.ProductPressure, sheet.Cells["A2"].ExportedVariable);
            Assert.Equal("=A1-15", sheet.Cells["A2"].CellText);
        }

        /// <summary>
        /// AVERAGE over a single reference keeps only =A1 and drops the constant; TIMES and RATIO
        /// keep 5 as the factor.
        /// </summary>
        [Theory]
        [InlineData("TIMES", "=A1*5")]
        [InlineData("RATIO", "=A1/5")]
        [InlineData("AVERAGE", "=A1")]
        public void OperatorWordsBecomeTheFormulasOperator(string operatorName, string formula)
        {
            SimulationCaseClass simCase;
            HYSYSTree tree;
            DEFINE def = ColumnFromStream(out simCase, out tree, operatorName, "5");

            AddGlobalDefine(simCase, tree, "T1", def, 1);

            Assert.Equal(formula, Spreadsheet(simCase).Cells["A2"].CellText);
        }

        [Fact]
        public void SecondReferenceIsJoinedByTheOperator()
        {
            SimulationCaseClass simCase;
            HYSYSTree tree;
            // Here the constant slot holds a property. Once SecondRefType and SecondRefID are set
            // below, it is read on the second reference.
            DEFINE def = ColumnFromStream(out simCase, out tree, "MINUS", "TEMP(C)");
            // The second reference is a mixer whose pressure-drop define put a valve after it: its
            // temperature is read on the valve's product.
            HYSYSMixer mixer = new HYSYSMixer { UID = "M2" };
            mixer.InletStreams.Add("S5");
            mixer.OutletStreams.Add("S2");
            mixer.GlobalDefine.Add(new DEFINE { MainProperty = "DP", OperatorName = "MINUS", FirstRefID = "S5", FirstRefProperty = "PRES(PSI)", SecondRefProperty = "10" });
            // The mixer is converted and added to the tree before the define, so M2 can be found
            // by UID and its outlet S2 exists in the case.
            new HYSYSMixerConverter(simCase, mixer);
            tree._PFDObject.HYSYSMixers.Add(mixer);
            def.SecondRefType = "MIXER";
            def.SecondRefID = "M2";

            AddGlobalDefine(simCase, tree, "T1", def, 1);

            SpreadsheetOp sheet = Spreadsheet(simCase);
            Assert.Same(((ProcessStream)simCase.Flowsheet.MaterialStreams["S2"]).Temperature, sheet.Cells["A2"].ImportedVariable);
            // The second reference takes A2, so the result moves down to A3.
            Assert.Equal("=A1-A2", sheet.Cells["A3"].CellText);
        }

        [Fact]
        public void DefinesItCannotConvertStayUnconvertedAndItLogsNothing()
        {
            SimulationCaseClass simCase;
            HYSYSTree tree;
            DEFINE def = ColumnFromStream(out simCase, out tree, "PLUS", "5");
            string log = TraceLog.Capture(() =>
            {
                // A UID the tree doesn't hold, and a mode the converter doesn't know.
                AddGlobalDefine(simCase, tree, "T9", def, 1);
                AddGlobalDefine(simCase, tree, "T1", def, 19);
                Assert.Null(Spreadsheet(simCase));

                // A column define with no spec to export to: the sheet is made, no cell is written.
                def.sColumnSpecName = string.Empty;
                AddGlobalDefine(simCase, tree, "T1", def, 1);
                SpreadsheetOp sheet = Spreadsheet(simCase);
                Assert.Empty(sheet.Cells);

                // A factor that is not a number throws out of the converter, for the caller to catch.
                def.sColumnSpecName = Spec;
                def.OperatorName = "TIMES";
                def.SecondRefProperty = "two";
                Assert.Throws<System.FormatException>(() => AddGlobalDefine(simCase, tree, "T1", def, 1));
            });

            // Even the call that created an empty sheet leaves bConverted false.
            Assert.False(def.bConverted);
            // The converter logs nothing; SetHYSYSCase reports the unconverted define.
            Assert.DoesNotContain("T1", log);
            Assert.DoesNotContain("T9", log);
        }

        [Fact]
        public void UtilitiesAreAddedOnTheirStreamsWithTheirValues()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            ProcessStream s1 = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add("S1", "");
            simCase.Flowsheet.FluidPackage.Components.Add("Methane", "");
            simCase.Flowsheet.FluidPackage.Components.Add("Ethane", "");
            HYSYSTree tree = new HYSYSTree();
            // More than 100 points, so 150 is written as the point count and :Boolean.500 is set
            // to 1. At 100 or fewer neither is written.
            HYSYSPhaseEnvelope envelope = new HYSYSPhaseEnvelope { UID = "PE1", StreamName = "S1", Points = 150 };
            envelope.ConvertNotes.Add("From the source's envelope.");
            tree._PFDObject.HYSYSPhaseEnvelopes.Add(envelope);
            tree._PFDObject.HYSYSHydrateUtilitys.Add(new HYSYSHydrateUtility { UID = "HY1", StreamName = "S1", InitPressure = new DoubleValue("bar", 20) });
            // No stream is named for KV1, yet it is asserted below to be attached to S1.
            tree._PFDObject.HYSYSPropertyTableUtilitys.Add(new HYSYSPropertyTableUtility { UID = "KV1", Kvalue = true, PRESSURE = new DoubleValue("kPa", 500), COMPi = "Methane", COMPj = "Ethane" });
            // S2 is not added to the case beforehand; the utility still ends up on the case's S2.
            tree._PFDObject.HYSYSDerpessureUtilitys.Add(new HYSYSDerpessureUtility { UID = "DP1", StreamName = "S2" });

            new HYSYSUtilityConverter(simCase, tree);

            EnvelopeUtility pe = (EnvelopeUtility)simCase.UtilityObjects["PE1"];
            Assert.Same(s1, pe.AttachedStream);
            Assert.Equal(150, pe.Variables[":Index.551"].Number);
            Assert.Equal(1, pe.Variables[":Boolean.500"].Number);
            // Each convert note is followed by a newline in the notes text.
            Assert.Equal("From the source's envelope.\n", pe.Variables[":Notes.400"].Text);

            HydrateUtility hy = (HydrateUtility)simCase.UtilityObjects["HY1"];
            Assert.Same(s1, hy.AttachedStream);
            Assert.Equal(3, hy.Variables[":Index.503"].Number);
            Assert.Equal(20, hy.Variables[":Pressure.535"].Number);
            Assert.Equal("bar", hy.Variables[":Pressure.535"].Unit);

            PropertyTable kv = (PropertyTable)simCase.UtilityObjects["KV1"];
            Assert.Same(s1, kv.AttachedStream);
            Assert.Equal(2, kv.Variables[":Enum.500"].Number);
            Assert.Equal(500, kv.Variables[":ExtraData.506.0"].Number);
            Assert.Equal("C", kv.Variables[":ExtraData.503"].Unit);
            // The order matters: one dependent property per component, COMPi before COMPj, then
            // the execute message.
            Assert.Equal(new[]
            {
                "AddNewDepProp KValue.501.0(Methane) Comp K Value - Mixed Liquid (Methane)",
                "AddNewDepProp KValue.501.1(Ethane) Comp K Value - Mixed Liquid (Ethane)",
                "ExecutePropertyTable",
            }, kv.Messages);

            DepressuringUtility dp = (DepressuringUtility)simCase.UtilityObjects["DP1"];
            Assert.Same(simCase.Flowsheet.MaterialStreams["S2"], dp.AttachedStream);
        }

        [Fact]
        public void HeatCurveTableTakesItsRangeFromTheStreamOrNotesWhatIsMissing()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSTree tree = new HYSYSTree();
            // g_Map is static and shared, so these entries are removed in the finally, even if an
            // assertion fails.
            HYSYSBaseObject.g_Map["STREAM\\HC_S1"] = new HYSYSStream { Stream = "HC_S1", Temp = new DoubleValue("C", 20) };
            HYSYSBaseObject.g_Map["STREAM\\HC_S2"] = new HYSYSStream { Stream = "HC_S2" };
            try
            {
                // The range starts at the stream temperature and runs over 10 steps of 5 C: 20 to
                // 20 + 5 * (11 - 1) = 70.
                tree._PFDObject.HYSYSPropertyTableUtilitys.Add(new HYSYSPropertyTableUtility { UID = "HC1", IsHCurve = true, StreamID = "HC_S1", DT = new DoubleValue("C", 5), Points = 11 });
                tree._PFDObject.HYSYSPropertyTableUtilitys.Add(new HYSYSPropertyTableUtility { UID = "HC2", IsHCurve = true, StreamID = "HC_S2", DT = new DoubleValue("C", 5), Points = 11 });
                // 100 points or fewer leave the envelope's point setting alone.
                tree._PFDObject.HYSYSPhaseEnvelopes.Add(new HYSYSPhaseEnvelope { UID = "PE2", StreamName = "HC_S1", Points = 100 });

                new HYSYSUtilityConverter(simCase, tree);

                PropertyTable hc1 = (PropertyTable)simCase.UtilityObjects["HC1"];
                Assert.Same(simCase.Flowsheet.MaterialStreams["HC_S1"], hc1.AttachedStream);
                Assert.Equal(20, hc1.Variables[":ExtraData.501"].Number);
                Assert.Equal(70, hc1.Variables[":ExtraData.503"].Number);
                Assert.Equal(11, hc1.Variables[":ExtraData.504.0"].Number);
                Assert.Equal(new[] { "AddNewDepProp HeatFlow Heat Flow", "ExecutePropertyTable" }, hc1.Messages);

                PropertyTable hc2 = (PropertyTable)simCase.UtilityObjects["HC2"];
                // HC2's stream has no temperature, so no range is written and a note is added
                // instead.
                Assert.False(hc2.Variables.ContainsKey(":ExtraData.501"));
                Assert.StartsWith("Stream HC_S2 Temperature is empty", hc2.Variables[":Notes.400"].Text);

                Assert.False(((HysysObject)simCase.UtilityObjects["PE2"]).Variables.ContainsKey(":Index.551"));
            }
            finally
            {
                HYSYSBaseObject.g_Map.Remove("STREAM\\HC_S1");
                HYSYSBaseObject.g_Map.Remove("STREAM\\HC_S2");
            }
        }
    }
}
