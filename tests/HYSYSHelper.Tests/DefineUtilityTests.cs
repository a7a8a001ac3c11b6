/*
 * Tests that build in-memory simulation cases, hand source DEFINE records and utility records to
 * the converters, and check the spreadsheet cells, set operations and utility objects that result.
 * The converter keeps static sheet state between calls, so every define goes through one of two
 * helpers: AddGlobalDefine for a single define, or AddGlobalDefines for a batch that shares one
 * sheet. Each helper resets that state before converting and re-enables and resets it afterwards.
 * In a batch, the cell addresses asserted in a test count through all of its defines in the order
 * they are passed. Utility tests run HYSYSUtilityConverter once over the tree and read each object
 * back from simCase.UtilityObjects by UID.
 */
using System.Linq;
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
        /// Column defines export to this spec variable path on the tower; the column tests assert
        /// that tower.Variables[Spec] is the cell's exported variable, and an empty spec name means
        /// no cell is written.
        /// </summary>
        private const string Spec = "FlowSht.600/ColumnSpecs.600(Ovhd Rate):SpecValue.501";

        /// <summary>
        /// Converts one define as SetHYSYSCase's AddGlobalDefine does.
        /// </summary>
        private static void AddGlobalDefine(SimulationCaseClass simCase, HYSYSTree tree, string uid, DEFINE def, int mode)
        {
            // The reset comes first, and EnableSpreadsheet and ResetStaticMembers run in a finally
            // block. Even when the converter throws, as in the FormatException case, the next call
            // starts from reset static state.
            HYSYSFlowsheetParameterConverter.ResetSpreadsheet();
            try
            {
                // The constructor does all the work, and its results are read back from simCase
                // and def.bConverted, so the instance itself is discarded.
                new HYSYSFlowsheetParameterConverter(simCase, tree, uid, def, mode);
            }
            finally
            {
                HYSYSFlowsheetParameterConverter.EnableSpreadsheet();
                HYSYSFlowsheetParameterConverter.ResetStaticMembers();
            }
        }

        /// <summary>
        /// Converts defines in one run as AddGlobalDefine does: they share the sheet and its
        /// caches, and a define that throws is left unconverted.
        /// </summary>
        private static void AddGlobalDefines(SimulationCaseClass simCase, HYSYSTree tree, params (string Uid, DEFINE Def, int Mode)[] defines)
        {
            // The sheet is reset only once for the whole batch, so each define continues the cell
            // sequence of the ones before it. For example, a second two-cell define lands in A3
            // and A4.
            HYSYSFlowsheetParameterConverter.ResetSpreadsheet();
            foreach ((string Uid, DEFINE Def, int Mode) define in defines)
            {
                // Catching per define lets one failing define keep bConverted false without
                // stopping the rest of the batch.
                try
                {
                    new HYSYSFlowsheetParameterConverter(simCase, tree, define.Uid, define.Def, define.Mode);
                }
                catch (System.Exception)
                {
                }
            }
            // No finally block is needed here because every throw is already caught inside the
            // loop, so these two calls always run.
            HYSYSFlowsheetParameterConverter.EnableSpreadsheet();
            HYSYSFlowsheetParameterConverter.ResetStaticMembers();
        }

        /// <summary>
        /// A case with column T1 and stream S1, and a define of T1's product spec from S1.
        /// </summary>
        private static DEFINE ColumnFromStream(out SimulationCaseClass simCase, out HYSYSTree tree, string operatorName, string constant)
        {
            // T1 is registered both as a case operation and as a tree column, because the
            // converter finds the driven unit through the tree; a UID missing from the tree, such
            // as T9, produces no sheet.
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

        /// <summary>
        /// Tests use a null result to assert that no define produced a spreadsheet, as in the
        /// valve-to-valve and unknown-mode cases.
        /// </summary>
        private static SpreadsheetOp Spreadsheet(SimulationCaseClass simCase)
        {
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

            // With DeltaT shown in C and the reference read as TEMP(C), the constant 5 needs no
            // conversion, so the formula carries +5.
            AddGlobalDefine(simCase, tree, "T1", def, 1);

            SpreadsheetOp sheet = Spreadsheet(simCase);
            // A new sheet is 5 columns by 20 rows; the E20 overflow test shows it growing rows
            // past that.
            Assert.Equal(20, sheet.NumberOfRows);
            Assert.Equal(5, sheet.NumberOfColumns);
            ProcessStream s1 = (ProcessStream)simCase.Flowsheet.MaterialStreams["S1"];
            // A1 holds the first reference as an import, and A2 holds the formula and exports it
            // to the column spec.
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
            // Set to zero in kPa here so the assertion below can show that a zero pressure drop is
            // cleared to Variable.Empty.
            v2.PressureDrop.SetValue(0, "kPa");
            HYSYSTree tree = new HYSYSTree();
            tree._PFDObject.HYSYSValves.Add(new HYSYSValve { UID = "V1" });
            tree._PFDObject.HYSYSValves.Add(new HYSYSValve { UID = "V2" });
            DEFINE def = new DEFINE { MainProperty = "PRES", FirstRefType = "VALV", FirstRefID = "V1", FirstRefProperty = "PRES(bar)", OperatorName = "MINUS", SecondRefProperty = "0.5" };

            // Mode 4 is what these tests pass whenever the driven unit is a valve. With a valve as
            // the source, the result is a SetOp named Set_V2_DP rather than spreadsheet cells.
            AddGlobalDefine(simCase, tree, "V2", def, 4);

            SetOp set = (SetOp)simCase.Flowsheet.Operations["SetOpObject"]["Set_V2_DP"];
            Assert.Same(v2.ProductPressure, set.TargetVariable);
            Assert.Same(v1, set.Attached[":FlowSheetObject.501"]);
            Assert.Equal(1, set.MultiplierValue);
            // MINUS 0.5 on PRES(bar) becomes an offset of -0.5 bar, stored as -50 kPa: 0.5 × 100 =
            // 50, and the sign comes from MINUS.
            Assert.Equal(-50, ((Variable)set.Offset).Number, 6);
            Assert.Equal("kPa", ((Variable)set.Offset).Unit);
            // A zero pressure drop on the driven valve is erased so that the set fixes its pressure.
            Assert.Equal(Variable.Empty, ((Variable)v2.PressureDrop).Number);
            Assert.Null(Spreadsheet(simCase));
            Assert.True(def.bConverted);

            // A reactor's pressure is read on its first product, the vapour, into a spreadsheet.
            new HYSYSEquilibriumReactorConverter(simCase, new HYSYSEquilibriumReactor { UID = "EQR-1", V = "EV", L = "EL", InletStreams = { "F1" } });
            DEFINE fromReactor = new DEFINE { MainProperty = "PRES", FirstRefType = "EQUREACTOR", FirstRefID = "EQR-1", FirstRefProperty = "PRES(KPA)", OperatorName = "MINUS", SecondRefProperty = "15" };

            // V1 is now the driven valve. This is the first define in the case to need a sheet, so
            // its cells start again at A1.
            AddGlobalDefine(simCase, tree, "V1", fromReactor, 4);

            SpreadsheetOp sheet = Spreadsheet(simCase);
            Assert.Same(((ProcessStream)simCase.Flowsheet.MaterialStreams["EV"]).Pressure, sheet.Cells["A1"].ImportedVariable);
            Assert.Same(v1.ProductPressure, sheet.Cells["A2"].ExportedVariable);
            Assert.Equal("=A1-15", sheet.Cells["A2"].CellText);
        }

        /// <summary>
        /// Each operator word maps to one formula operator. With a single reference, AVERAGE yields
        /// the reference cell alone and the constant is dropped.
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
            // SecondRefProperty holds a property here rather than a number, so the second
            // reference gets its own cell (A2) and the formula moves to A3.
            DEFINE def = ColumnFromStream(out simCase, out tree, "MINUS", "TEMP(C)");
            // The second reference is a mixer whose pressure-drop define put a valve after it: its
            // temperature is read on the valve's product.
            HYSYSMixer mixer = new HYSYSMixer { UID = "M2" };
            mixer.InletStreams.Add("S5");
            mixer.OutletStreams.Add("S2");
            mixer.GlobalDefine.Add(new DEFINE { MainProperty = "DP", OperatorName = "MINUS", FirstRefID = "S5", FirstRefProperty = "PRES(PSI)", SecondRefProperty = "10" });
            // The mixer is converted before the define so that the unit it adds is already in the
            // case when the define reads M2's temperature.
            new HYSYSMixerConverter(simCase, mixer);
            tree._PFDObject.HYSYSMixers.Add(mixer);
            def.SecondRefType = "MIXER";
            def.SecondRefID = "M2";

            AddGlobalDefine(simCase, tree, "T1", def, 1);

            SpreadsheetOp sheet = Spreadsheet(simCase);
            // The second reference's import is S2, the mixer's listed outlet, read into A2 right
            // after S1 in A1.
            Assert.Same(((ProcessStream)simCase.Flowsheet.MaterialStreams["S2"]).Temperature, sheet.Cells["A2"].ImportedVariable);
            Assert.Equal("=A1-A2", sheet.Cells["A3"].CellText);
        }

        /// <summary>
        /// Each valve is registered in both the tree and the case, because the converter needs both
        /// to find and drive it.
        /// </summary>
        private static Valve AddValve(SimulationCaseClass simCase, HYSYSTree tree, string uid)
        {
            tree._PFDObject.HYSYSValves.Add(new HYSYSValve { UID = uid });
            return (Valve)simCase.Flowsheet.Operations.Add(uid, "ValveOpObject");
        }

        /// <summary>
        /// A two-sided exchanger with its four streams: uid + "HI", "HO", "CI", "CO".
        /// </summary>
        private static HeatExchanger AddExchanger(SimulationCaseClass simCase, HYSYSTree tree, string uid)
        {
            HeatExchanger hx = (HeatExchanger)simCase.Flowsheet.Operations.Add(uid, "HeatExOpObject");
            hx.ShellSideFeed = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add(uid + "HI", "");
            hx.ShellSideProduct = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add(uid + "HO", "");
            hx.TubeSideFeed = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add(uid + "CI", "");
            hx.TubeSideProduct = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add(uid + "CO", "");
            HYSYSHeatExchanger data = new HYSYSHeatExchanger { UID = uid };
            data.HotSideOutletStreams.Add(uid + "HO");
            data.ColdSideOutletStreams.Add(uid + "CO");
            tree._PFDObject.HYSYSHeatExchanges.Add(data);
            return hx;
        }

        [Fact]
        public void ApproachDefinesJoinTheExchangersTemperatureToTheBracketedReferenceAndShareCellsByStream()
        {
            SimulationCaseClass simCase;
            HYSYSTree tree;
            // A plain define reads E2's hot outlet temperature first, into a cell of its own.
            DEFINE plain = ColumnFromStream(out simCase, out tree, "TIMES", "2");
            plain.FirstRefID = "E2HO";
            HeatExchanger e1 = AddExchanger(simCase, tree, "E1");
            HeatExchanger e2 = AddExchanger(simCase, tree, "E2");
            // HICO drives E1 as its cold outlet from the HOCI approach on E2. The asserts read
            // this as E1's hot inlet less (E2 hot outlet − E2 cold inlet).
            DEFINE hico = new DEFINE { MainProperty = "HICO", FirstRefType = "HX", FirstRefID = "E2", FirstRefProperty = "HOCI" };
            // HOCO drives E2's hot outlet from E1's HICO approach, which the asserts read as E2's
            // cold outlet plus (E1 hot inlet − E1 cold outlet).
            DEFINE hoco = new DEFINE { MainProperty = "HOCO", FirstRefType = "HX", FirstRefID = "E1", FirstRefProperty = "HICO" };

            // Cell trace: the plain define takes A1 and A2. HICO imports E2 HO at A3 and E2 CI at
            // A4, exports E1 CO at A5, and imports E1 HI at A6. HOCO imports E1 CO at A7, exports
            // E2 HO at A8, and imports E2 CO at A9, reusing A6 for E1 HI. E2 HO is imported again
            // at A3 despite A1, so only the approach defines share cells by stream.
            AddGlobalDefines(simCase, tree, ("T1", plain, 1), ("E1", hico, 11), ("E2", hoco, 11));

            SpreadsheetOp sheet = Spreadsheet(simCase);
            Assert.Same(e2.ShellSideProduct.Temperature, sheet.Cells["A1"].ImportedVariable);
            Assert.Same(e2.ShellSideProduct.Temperature, sheet.Cells["A3"].ImportedVariable);
            Assert.Same(e2.TubeSideFeed.Temperature, sheet.Cells["A4"].ImportedVariable);
            // E1's cold outlet is its hot inlet less E2's approach.
            Assert.Same(e1.TubeSideProduct.Temperature, sheet.Cells["A5"].ExportedVariable);
            Assert.Same(e1.ShellSideFeed.Temperature, sheet.Cells["A6"].ImportedVariable);
            Assert.Equal("=A6-(A3-A4)", sheet.Cells["A5"].CellText);
            // E2's hot outlet is its cold outlet plus E1's approach, whose hot inlet keeps its cell.
            Assert.Same(e1.TubeSideProduct.Temperature, sheet.Cells["A7"].ImportedVariable);
            Assert.Same(e2.ShellSideProduct.Temperature, sheet.Cells["A8"].ExportedVariable);
            Assert.Same(e2.TubeSideProduct.Temperature, sheet.Cells["A9"].ImportedVariable);
            Assert.Equal("=A9+(A6-A7)", sheet.Cells["A8"].CellText);
            Assert.True(hico.bConverted);
            Assert.True(hoco.bConverted);
        }

        [Fact]
        public void SourcesAreReadOnTheirOwnUnitTrayByTray()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HysysObject tower = (HysysObject)simCase.Flowsheet.Operations.Add("T1", "DistillationObject");
            ProcessStream s1 = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add("S1", "");
            ProcessStream heated = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add("HO", "");
            simCase.Flowsheet.Operations.Add("H1", "HeaterOpObject");
            HYSYSTree tree = new HYSYSTree();
            // Ten stages with both condenser and reboiler fix how tray numbers and the bottom
            // stage map onto ColumnStage indices.
            tree._PFDObject.HYSYSColumns.Add(new HYSYSColumn { UID = "T1", stageNumber = 10, bCondenserExist = true, bReboilerExist = true });
            HYSYSHeatExchanger heater = new HYSYSHeatExchanger { UID = "H1", ExchangerType = HysysHeatExchangerType.Heater };
            heater.ColdSideOutletStreams.Add("HO");
            tree._PFDObject.HYSYSHeatExchanges.Add(heater);
            Valve v1 = AddValve(simCase, tree, "V1");
            Valve v2 = AddValve(simCase, tree, "V2");
            Valve v3 = AddValve(simCase, tree, "V3");
            Valve v4 = AddValve(simCase, tree, "V4");
            AddValve(simCase, tree, "V5");
            // Trays 3 and 7 map to stage indices 2 and 6, each one less than the tray number.
            DEFINE tray3 = new DEFINE { MainProperty = "TEMP", FirstRefType = "COLUMN", FirstRefID = "T1", FirstRefProperty = "TEMP(C)", TrayNumber = 3 };
            DEFINE tray7 = new DEFINE { MainProperty = "TEMP", FirstRefType = "COLUMN", FirstRefID = "T1", FirstRefProperty = "TEMP(C)", TrayNumber = 7 };
            DEFINE fromTray = new DEFINE { MainProperty = "PRES", FirstRefType = "COLUMN", FirstRefID = "T1", FirstRefProperty = "PRES(KPA)", TrayNumber = 3 };
            DEFINE toTray = new DEFINE { MainProperty = "PRES", FirstRefType = "STREAM", FirstRefID = "S1", FirstRefProperty = "PRES(KPA)", TrayNumber = 3 };
            DEFINE top = new DEFINE { MainProperty = "PRES", FirstRefType = "COLUMN", FirstRefID = "T1", FirstRefProperty = "PTOP(KPA)" };
            DEFINE dp = new DEFINE { MainProperty = "PRES", FirstRefType = "COLUMN", FirstRefID = "T1", FirstRefProperty = "DPCOL(KPA)" };
            // The driven unit is a valve: the bubble point is read on the heater named.
            DEFINE bubble = new DEFINE { MainProperty = "TEMP", FirstRefType = "HX", FirstRefID = "H1", FirstRefProperty = "CDTB(C)" };

            // Cell trace: tray3 takes A1 and A2, tray7 A3 and A4, fromTray A5 and A6, toTray A7
            // and A8, top A9 and A10, dp A11 to A13, and bubble A14 and A15. Tray 3's pressure is
            // therefore imported at A5 and exported at A8.
            AddGlobalDefines(simCase, tree, ("V1", tray3, 4), ("V2", tray7, 4), ("V1", fromTray, 4), ("T1", toTray, 1), ("V5", top, 4), ("V3", dp, 4), ("V4", bubble, 4));

            SpreadsheetOp sheet = Spreadsheet(simCase);
            // Tray numbers count the condenser: tray 3 is stage 2.
            Assert.Same(tower.Variables["FlowSht.600/ColumnStage.500.2/SepStage.300/Fluid.300:Temperature.0"], sheet.Cells["A1"].ImportedVariable);
            Assert.Same(tower.Variables["FlowSht.600/ColumnStage.500.6/SepStage.300/Fluid.300:Temperature.0"], sheet.Cells["A3"].ImportedVariable);
            Assert.Same(v2.ProductTemperature, sheet.Cells["A4"].ExportedVariable);
            // Tray 3's pressure, once read for V1, is then driven from S1.
            Assert.Same(tower.Variables["FlowSht.600/ColumnStage.500.2:Pressure.300"], sheet.Cells["A5"].ImportedVariable);
            Assert.Same(s1.Pressure, sheet.Cells["A7"].ImportedVariable);
            Assert.Same(tower.Variables["FlowSht.600/ColumnStage.500.2:Pressure.300"], sheet.Cells["A8"].ExportedVariable);
            Assert.True(toTray.bConverted);
            // The pressure difference, after a plain read of the top: the bottom stage, 8 of 10 with
            // condenser and reboiler, less the top.
            Assert.Same(tower.Variables["FlowSht.600/ColumnStage.500.1:Pressure.300"], sheet.Cells["A11"].ImportedVariable);
            Assert.Same(tower.Variables["FlowSht.600/ColumnStage.500.8:Pressure.300"], sheet.Cells["A12"].ImportedVariable);
            Assert.Same(v3.ProductPressure, sheet.Cells["A13"].ExportedVariable);
            // The difference formula is the bottom cell less the top cell, written as a sum with
            // the top negated.
            Assert.Equal("=(-A11+A12)", sheet.Cells["A13"].CellText);
            // A bubble-point read makes a new material stream attached to the heater's outlet HO.
            // Its vapour fraction is 0, and its temperature is imported as the source.
            ProcessStream reference = (ProcessStream)((HysysCollection)simCase.Flowsheet.MaterialStreams).Items.Single(s => s.Attached.ContainsKey(":MaterialStream.500.500"));
            Assert.Same(heated, reference.Attached[":MaterialStream.500.500"]);
            Assert.Equal(0, reference.VapourFractionValue);
            Assert.Same(reference.Temperature, sheet.Cells["A14"].ImportedVariable);
            Assert.Same(v4.ProductTemperature, sheet.Cells["A15"].ExportedVariable);
            Assert.True(bubble.bConverted);
        }

        [Fact]
        public void DrivenVariablesAreTheOnesNamedAndSetsTakeTheConstantAsOffsetOrFactor()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            ((Application)simCase.Flowsheet.Application).UnitConversionSetManager
                .GetUnitConversionSet(UnitConversionType_enum.DeltaT).CurrentDisplayUnit.name = "C";
            ProcessStream s1 = (ProcessStream)simCase.Flowsheet.MaterialStreams.Add("S1", "");
            HYSYSTree tree = new HYSYSTree();
            Separator[] flashes = new Separator[2];
            for (int i = 0; i < 2; i++)
            {
                string uid = "F" + (i + 1);
                flashes[i] = (Separator)simCase.Flowsheet.Operations.Add(uid, "FlashTankObject");
                // Each flash gets a stream attached at :MaterialStream.501. The flash-to-flash set
                // below targets this stream's temperature (F2V) for F2.
                flashes[i].SendAttachObject(":MaterialStream.501", simCase.Flowsheet.MaterialStreams.Add(uid + "V", ""));
                tree._PFDObject.HysysSeparators.Add(new HYSYSSeparator { UID = uid });
            }
            PumpOp pump = (PumpOp)simCase.Flowsheet.Operations.Add("P1", "PumpOpObject");
            // A zero pressure drop on the pump is set here so the test can show it cleared once
            // the pump's outlet pressure is driven.
            pump.GetVariable(":PressureDrop.500").SetValue(0, "kPa");
            tree._PFDObject.HYSYSPumps.Add(new HYSYSPump { UID = "P1" });
            simCase.Flowsheet.Operations.Add("L1", "LngOpObject");
            LngOp lng = (LngOp)simCase.Flowsheet.Operations.Add("L2", "LngOpObject");
            tree._PFDObject.HYSYSLNGHXs.Add(new HYSYSLNGHeatExchanger { UID = "L2" });
            AddValve(simCase, tree, "V1");
            Valve v2 = AddValve(simCase, tree, "V2");
            Valve v3 = AddValve(simCase, tree, "V3");
            // flashDP uses mode 2 to drive F1's vessel pressure drop as S1's pressure × 0.1,
            // giving cells A1 and A2.
            DEFINE flashDP = new DEFINE { MainProperty = "DP", FirstRefType = "STREAM", FirstRefID = "S1", FirstRefProperty = "PRES(KPA)", OperatorName = "TIMES", SecondRefProperty = "0.1" };
            DEFINE pumpOut = new DEFINE { MainProperty = "PRES", FirstRefType = "STREAM", FirstRefID = "S1", FirstRefProperty = "PRES(KPA)" };
            DEFINE warmer = new DEFINE { MainProperty = "TEMP", FirstRefType = "STREAM", FirstRefID = "S1", FirstRefProperty = "TEMP(F)", OperatorName = "PLUS", SecondRefProperty = "9" };
            // duty uses mode 12 to drive L2 from L1's duty. With an LNG unit as both source and
            // driven unit, the result is a set rather than cells.
            DEFINE duty = new DEFINE { MainProperty = "TDUTY", FirstRefType = "LNG", FirstRefID = "L1", FirstRefProperty = "TDUTY(KW)", OperatorName = "TIMES", SecondRefProperty = "2" };
            DEFINE valvePlus = new DEFINE { MainProperty = "PRES", FirstRefType = "VALV", FirstRefID = "V1", FirstRefProperty = "PRES(bar)", OperatorName = "PLUS", SecondRefProperty = "0.5" };
            DEFINE flashPlus = new DEFINE { MainProperty = "TEMP", FirstRefType = "FLAS", FirstRefID = "F1", FirstRefProperty = "TEMP(F)", OperatorName = "PLUS", SecondRefProperty = "9" };

            // Defines from a stream become sheet cells (A1 to A6, two per define). The ones whose
            // source is the same kind of unit as the driven unit become sets named Set_<uid>_DP.
            AddGlobalDefines(simCase, tree, ("F1", flashDP, 2), ("P1", pumpOut, 3), ("V3", warmer, 4), ("L2", duty, 12), ("V2", valvePlus, 4), ("F2", flashPlus, 2));

            SpreadsheetOp sheet = Spreadsheet(simCase);
            Assert.Same(flashes[0].VesselPressureDrop, sheet.Cells["A2"].ExportedVariable);
            Assert.Equal("=A1*0.1", sheet.Cells["A2"].CellText);
            Assert.Same(pump.ProductPressure, sheet.Cells["A4"].ExportedVariable);
            Assert.Equal(Variable.Empty, pump.Variables[":PressureDrop.500"].Number);
            // A temperature constant is a difference: 9 F is 5 C.
            Assert.Same(v3.ProductTemperature, sheet.Cells["A6"].ExportedVariable);
            // The DeltaT display unit is C, so the F constant converts as a difference with no
            // offset: 9 × 5/9 = 5.
            Assert.Equal("=A5+5", sheet.Cells["A6"].CellText);

            SetOp set = (SetOp)simCase.Flowsheet.Operations["SetOpObject"]["Set_L2_DP"];
            Assert.Same(lng.Duty, set.TargetVariable);
            // TIMES puts the constant into the multiplier and leaves the offset empty; PLUS and
            // MINUS put it into the offset with a multiplier of 1.
            Assert.Equal(2, set.MultiplierValue);
            Assert.Equal(Variable.Empty, ((Variable)set.Offset).Number);
            set = (SetOp)simCase.Flowsheet.Operations["SetOpObject"]["Set_V2_DP"];
            // PLUS 0.5 on PRES(bar) gives +50 kPa, the mirror of the −50 from MINUS in the valve
            // test.
            Assert.Equal(50, ((Variable)set.Offset).Number, 6);
            Assert.Equal("kPa", ((Variable)set.Offset).Unit);
            set = (SetOp)simCase.Flowsheet.Operations["SetOpObject"]["Set_F2_DP"];
            Assert.Same(((ProcessStream)simCase.Flowsheet.MaterialStreams["F2V"]).Temperature, set.TargetVariable);
            // The flash offset of 5 C is again 9 F converted as a difference, written in the
            // DeltaT display unit.
            Assert.Equal(5, ((Variable)set.Offset).Number, 6);
            Assert.Equal("C", ((Variable)set.Offset).Unit);
        }

        [Fact]
        public void CellsPastE20GoOnDownColumnEAndGrowTheSheet()
        {
            SimulationCaseClass simCase;
            HYSYSTree tree;
            // The same DEFINE object is converted 51 times, and each run still writes its own two
            // cells.
            DEFINE def = ColumnFromStream(out simCase, out tree, "TIMES", "5");

            // Each define takes two cells: 51 take 102, two past the sheet's 5 by 20.
            AddGlobalDefines(simCase, tree, Enumerable.Repeat(("T1", def, 1), 51).ToArray());

            SpreadsheetOp sheet = Spreadsheet(simCase);
            Assert.Equal(102, sheet.Cells.Count);
            Assert.Equal(22, sheet.NumberOfRows);
            // Cells fill A1 to A20, then columns B to E. The first 100 cells end at E20, so cell
            // 101 is E21, holding the import, and cell 102 is E22, holding the formula on E21.
            Assert.Equal("=E21*5", sheet.Cells["E22"].CellText);
        }

        [Fact]
        public void DefinesItCannotConvertStayUnconvertedAndItLogsNothing()
        {
            SimulationCaseClass simCase;
            HYSYSTree tree;
            DEFINE def = ColumnFromStream(out simCase, out tree, "PLUS", "5");
            // TraceLog.Capture returns the trace output written while the action runs, so the
            // asserts below can check that no UID appears in it.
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
                // The FormatException passes through AddGlobalDefine's finally block, so the
                // static sheet state is still reset after it.
                Assert.Throws<System.FormatException>(() => AddGlobalDefine(simCase, tree, "T1", def, 1));
            });

            // After all four attempts, def.bConverted has stayed false.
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
            // More than 100 points are written to the envelope: 150 lands in :Index.551 and turns
            // :Boolean.500 on.
            HYSYSPhaseEnvelope envelope = new HYSYSPhaseEnvelope { UID = "PE1", StreamName = "S1", Points = 150 };
            envelope.ConvertNotes.Add("From the source's envelope.");
            tree._PFDObject.HYSYSPhaseEnvelopes.Add(envelope);
            tree._PFDObject.HYSYSHydrateUtilitys.Add(new HYSYSHydrateUtility { UID = "HY1", StreamName = "S1", InitPressure = new DoubleValue("bar", 20) });
            // The K-value table names two components. The asserted messages show one AddNewDepProp
            // per component, COMPi then COMPj, followed by one ExecutePropertyTable.
            tree._PFDObject.HYSYSPropertyTableUtilitys.Add(new HYSYSPropertyTableUtility { UID = "KV1", Kvalue = true, PRESSURE = new DoubleValue("kPa", 500), COMPi = "Methane", COMPj = "Ethane" });
            // The depressuring utility names S2, which the test never adds. The assert checks only
            // that it is attached to the object the stream collection returns for S2.
            tree._PFDObject.HYSYSDerpessureUtilitys.Add(new HYSYSDerpessureUtility { UID = "DP1", StreamName = "S2" });

            new HYSYSUtilityConverter(simCase, tree);

            EnvelopeUtility pe = (EnvelopeUtility)simCase.UtilityObjects["PE1"];
            Assert.Same(s1, pe.AttachedStream);
            Assert.Equal(150, pe.Variables[":Index.551"].Number);
            Assert.Equal(1, pe.Variables[":Boolean.500"].Number);
            // Each convert note is written to :Notes.400 followed by a newline.
            Assert.Equal("From the source's envelope.\n", pe.Variables[":Notes.400"].Text);

            HydrateUtility hy = (HydrateUtility)simCase.UtilityObjects["HY1"];
            Assert.Same(s1, hy.AttachedStream);
            Assert.Equal(3, hy.Variables[":Index.503"].Number);
            // The hydrate utility's initial pressure is kept in the unit it came with (20 bar)
            // rather than being converted.
            Assert.Equal(20, hy.Variables[":Pressure.535"].Number);
            Assert.Equal("bar", hy.Variables[":Pressure.535"].Unit);

            PropertyTable kv = (PropertyTable)simCase.UtilityObjects["KV1"];
            Assert.Same(s1, kv.AttachedStream);
            Assert.Equal(2, kv.Variables[":Enum.500"].Number);
            Assert.Equal(500, kv.Variables[":ExtraData.506.0"].Number);
            Assert.Equal("C", kv.Variables[":ExtraData.503"].Unit);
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
            // g_Map is static and keyed by "STREAM\\" plus the stream name. The finally block
            // removes both entries so later tests do not see these streams.
            HYSYSBaseObject.g_Map["STREAM\\HC_S1"] = new HYSYSStream { Stream = "HC_S1", Temp = new DoubleValue("C", 20) };
            HYSYSBaseObject.g_Map["STREAM\\HC_S2"] = new HYSYSStream { Stream = "HC_S2" };
            try
            {
                tree._PFDObject.HYSYSPropertyTableUtilitys.Add(new HYSYSPropertyTableUtility { UID = "HC1", IsHCurve = true, StreamID = "HC_S1", DT = new DoubleValue("C", 5), Points = 11 });
                tree._PFDObject.HYSYSPropertyTableUtilitys.Add(new HYSYSPropertyTableUtility { UID = "HC2", IsHCurve = true, StreamID = "HC_S2", DT = new DoubleValue("C", 5), Points = 11 });
                // 100 points or fewer leave the envelope's point setting alone.
                tree._PFDObject.HYSYSPhaseEnvelopes.Add(new HYSYSPhaseEnvelope { UID = "PE2", StreamName = "HC_S1", Points = 100 });

                new HYSYSUtilityConverter(simCase, tree);

                PropertyTable hc1 = (PropertyTable)simCase.UtilityObjects["HC1"];
                Assert.Same(simCase.Flowsheet.MaterialStreams["HC_S1"], hc1.AttachedStream);
                Assert.Equal(20, hc1.Variables[":ExtraData.501"].Number);
                // The curve starts at the stream's 20 C and spans DT × (Points − 1): 20 + 5 × (11
                // − 1) = 70.
                Assert.Equal(70, hc1.Variables[":ExtraData.503"].Number);
                Assert.Equal(11, hc1.Variables[":ExtraData.504.0"].Number);
                Assert.Equal(new[] { "AddNewDepProp HeatFlow Heat Flow", "ExecutePropertyTable" }, hc1.Messages);

                PropertyTable hc2 = (PropertyTable)simCase.UtilityObjects["HC2"];
                // HC_S2 has no temperature, so no start value is written, and a note saying so is
                // written instead.
                Assert.False(hc2.Variables.ContainsKey(":ExtraData.501"));
                Assert.StartsWith("Stream HC_S2 Temperature is empty", hc2.Variables[":Notes.400"].Text);

                // PE2 has exactly 100 points, which is not above 100, so :Index.551 is never
                // created.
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
