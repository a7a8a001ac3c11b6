/*
 * Tests that HYSYSDistillationColumnConverter turns HYSYSColumn data into a column operation
 * inside a SimulationCaseClass. Each test builds a case holding the outer material streams, fills
 * the column data through the Feed and Product helpers, runs the converter, and then checks the
 * objects it made: tray sections, condensers, reboilers, inner and outer streams, their
 * attachments, variables and specifications. The stage numbers in the data count from 1 and
 * include any condenser, so the expected tray indices are shifted. The last test also reads the
 * trace log, which is why the tests run one at a time.
 */
using System.Collections.Generic;
using System.IO;
using Aspentech.HYSYS;
using Common;
using HYSYSHelper;
using HYSYSObjects;
using Xunit;

namespace HYSYSHelper.Tests
{
    public class ColumnTests
    {
        /// <summary>
        /// Adds each named material stream to the main flowsheet, so that the converter finds the
        /// outer streams that the column's feeds and products refer to.
        /// </summary>
        private static SimulationCaseClass CaseWith(params string[] streams)
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            foreach (string name in streams)
            {
                simCase.Flowsheet.MaterialStreams.Add(name, "");
            }
            return simCase;
        }

        /// <summary>
        /// The IDENTIFICATION is "COLUMN=" plus the UID. The stage count includes the condenser and
        /// the reboiler, so the tray section gets fewer trays when either one exists.
        /// </summary>
        private static HYSYSColumn Column(string uid, int stages, bool condenser, bool reboiler)
        {
            return new HYSYSColumn { UID = uid, IDENTIFICATION = "COLUMN=" + uid, stageNumber = stages, bCondenserExist = condenser, bReboilerExist = reboiler };
        }

        /// <summary>
        /// Registers a feed on a stage in three places the converter reads: the stage map, the
        /// inlet list and, unless main is false, the main-flowsheet feed list. Feeds that come only
        /// from a side stripper pass false, so they stay inside the column.
        /// </summary>
        private static void Feed(HYSYSColumn column, string name, int stage, bool main = true)
        {
            column.ColumnFeeds[name] = stage;
            column.InletStreams.Add(name);
            if (main)
            {
                column.HYSYSMainFlowsheetFeeds.Add(name);
            }
        }

        /// <summary>
        /// The phase letter goes in the value's Name, and the rate becomes the value of the
        /// draw-rate spec: the absorber's OFFGAS rate of 100 shows up as 100 kgmole/h on its spec.
        /// As with Feed, pass main as false for a product that stays inside the column.
        /// </summary>
        private static void Product(HYSYSColumn column, string name, int stage, string phase, double rate, bool main = true)
        {
            column.ColumnProducts[name] = new Dictionary<int, TypeUnitValue> { { stage, new TypeUnitValue("kgmole/h", "M", rate) { Name = phase } } };
            column.OutletStreams.Add(name);
            if (main)
            {
                column.HYSYSMainFlowsheetProducts.Add(name);
            }
        }

        private static ColumnOp Convert(SimulationCaseClass simCase, HYSYSColumn data, Dictionary<string, BackDoor> columns)
        {
            // The constructor does all the work and the object it makes is dropped. The results
            // are read back from the case, and from the columns map, which gets the column
            // flowsheet under the UID.
            new HYSYSDistillationColumnConverter(simCase, data, ref columns);
            // The operation is looked up by UID under its type code; the as cast gives null if it
            // is not a ColumnOp.
            return simCase.Flowsheet.Operations["DistillationObject"][data.UID] as ColumnOp;
        }

        [Fact]
        public void ColumnWithCondenserAndReboilerIsBuiltUpToItsReboilerWhoseMethodNamesTheWpfMessageBox()
        {
            SimulationCaseClass simCase = CaseWith("FEED", "DIST", "BTMS");
            // Ten stages with both a condenser and a reboiler leave 10 - 2 = 8 trays, which the
            // assertion below checks.
            HYSYSColumn data = Column("T1", 10, true, true);
            data.CondenserType = HYSYSCondenserTypeEnum.OverheadLiquid;
            data.CondenserPressureDrop = new DoubleValue("kPa", 10);
            data.CondenserEstimateTemp = new DoubleValue("C", 40);
            Feed(data, "FEED", 5);
            Product(data, "DIST", 1, "L", 0);
            Product(data, "BTMS", 10, "L", 0);
            Dictionary<string, BackDoor> columns = new Dictionary<string, BackDoor>();

            // SetReboiler names System.Windows.MessageBox (for a thermosyphon reboiler): Mono
            // has no WPF, so that method can't be compiled and the converter stops there.
            FileNotFoundException wpf = Assert.Throws<FileNotFoundException>(() => new HYSYSDistillationColumnConverter(simCase, data, ref columns));
            Assert.Contains("PresentationFramework", wpf.Message);

            // The column and its tray section were made before the converter stopped, so they can
            // still be checked.
            ColumnOp column = simCase.Flowsheet.Operations["DistillationObject"]["T1"] as ColumnOp;
            TraySection tray = column.ColumnFlowsheet.Operations["TraySectionObject"]["TS-1"] as TraySection;
            Assert.Equal(8, tray.NumberOfTrays);
            Assert.Same(simCase.Flowsheet.MaterialStreams["FEED"], column.Attached[":Stream.500.0"]);
            // Stage 5 is the fourth tray, because the condenser is stage 1, so the feed goes to
            // the tray at index 3.
            Assert.Same(tray.SeparationStages[3], column.Attached[":SepStage.500.0"]);

            Condenser condenser = column.ColumnFlowsheet.Operations["TotalCondenserObject"]["T1_Condenser"] as Condenser;
            // The converter also stores the condenser on the data object, in the field whose name
            // is spelled this way.
            Assert.Same(condenser, data.conderser);
            Assert.Same(tray.Attached[":MaterialStream.503"], condenser.Attached[":MaterialStream.502.0"]);
            Assert.Same(tray.Attached[":MaterialStream.500"], condenser.Attached[":MaterialStream.600"]);
            Assert.Same(column.ColumnFlowsheet.MaterialStreams["DIST"], condenser.Attached[":MaterialStream.500"]);
            Assert.Same(simCase.Flowsheet.MaterialStreams["DIST"], column.TopLiquidProduct);
            // The condenser duty is a main-flowsheet energy stream named after the column.
            Assert.Same(simCase.Flowsheet.EnergyStreams["Q-Condenser_T1"], column.Attached[":Stream.511.1"]);
            Assert.Equal(10, condenser.Variables[":PressureDrop.500"].Number);
            Assert.Equal("kPa", condenser.Variables[":PressureDrop.500"].Unit);
            Assert.Equal(40, condenser.Variables["SepStage.500:Temperature.300"].Number);
            // The columns map stays empty because the conversion stopped before the column
            // flowsheet was recorded in it.
            Assert.Empty(columns);
        }

        private static HYSYSColumn Absorber()
        {
            // With no condenser or reboiler, each of the five stages is a tray, so stage n maps to
            // tray index n - 1.
            HYSYSColumn data = Column("ABS", 5, false, false);
            Feed(data, "LEANOIL", 1);
            Feed(data, "GAS", 5);
            Product(data, "OFFGAS", 1, "V", 100);
            Product(data, "RICHOIL", 5, "L", 0);
            // A product drawn from a middle stage becomes a side draw rather than a top or bottom
            // product.
            Product(data, "SIDE", 3, "L", 20);
            return data;
        }

        [Fact]
        public void AbsorberIsMadeWithItsTraysStreamsPressuresEstimatesAndSpecs()
        {
            SimulationCaseClass simCase = CaseWith("LEANOIL", "GAS", "OFFGAS", "RICHOIL", "SIDE");
            HYSYSColumn data = Absorber();
            data.ColumnTopPressure = new DoubleValue("kPa", 200);
            data.ColumnBottomPressure = new DoubleValue("kPa", 220);
            data.TempProfileEstimate[1] = new DoubleValue("C", 30);
            // A duty of 50 kW with id 1 on stage 3, which gives the inner and outer energy streams
            // named ABS_Duty_1.
            data.DutySpec[1] = new Dictionary<int, TypeUnitValue> { { 3, new TypeUnitValue("kW", "", 50) { Name = "Q1" } } };
            // Two heat loss specs, ids 1 and 2, on stages 2 and 4. The test expects the energy
            // streams ABS_HLG_1 and ABS_HLG_2.
            data.HeatLossGainSpec[1] = new Dictionary<int, DoubleValue> { { 2, new DoubleValue("kW", 5) } };
            data.HeatLossGainSpec[2] = new Dictionary<int, DoubleValue> { { 4, new DoubleValue("kW", 8) } };
            // A temperature of 104 F is expected back as 40 C: (104 - 32) / 1.8 = 40.
            data.LocalSpec.Add(new Specification { SpecType = SpecificationType.MS, PrimaryID = "OFFGAS", PrimaryPropertyName = "TEMP", PrimaryPHASE = "T", ReferenceName = "", Operator = Specification.OperatorType.EQ, Value = new DoubleValue("F", 104) });
            // A rate in kg/h of 6000 is expected as 6000 / 3600, about 1.6667, which is the same
            // rate per second.
            data.LocalSpec.Add(new Specification { SpecType = SpecificationType.MS, PrimaryID = "RICHOIL", PrimaryPropertyName = "RATE(WT)", PrimaryPHASE = "L", Operator = Specification.OperatorType.FUNC, Value = new DoubleValue("kg/h", 6000) });
            data.LocalSpec.Add(new Specification { SpecType = SpecificationType.MS, PrimaryID = "OFFGAS", PrimaryPropertyName = "ENTROPY", PrimaryPHASE = "V", Operator = Specification.OperatorType.FUNC, Value = new DoubleValue("Btu/lb-F", 1) });
            Dictionary<string, BackDoor> columns = new Dictionary<string, BackDoor>();

            ColumnOp column = Convert(simCase, data, columns);

            // The map holds the column's inner flowsheet, not the ColumnOp itself.
            Assert.Same(column.ColumnFlowsheet, columns["ABS"]);
            Assert.Contains("StartNewTemplate", column.Messages);
            TraySection tray = column.ColumnFlowsheet.Operations["TraySectionObject"]["TS-1"] as TraySection;
            Assert.Equal(5, tray.NumberOfTrays);
            Assert.Same(simCase.Flowsheet.MaterialStreams["LEANOIL"], column.Attached[":Stream.500.0"]);
            Assert.Same(tray.SeparationStages[0], column.Attached[":SepStage.500.0"]);
            Assert.Same(simCase.Flowsheet.MaterialStreams["GAS"], column.Attached[":Stream.500.1"]);
            Assert.Same(tray.SeparationStages[4], column.Attached[":SepStage.500.1"]);
            Assert.Same(simCase.Flowsheet.MaterialStreams["OFFGAS"], column.TopVapourProduct);
            Assert.Same(simCase.Flowsheet.MaterialStreams["RICHOIL"], column.BtmLiquidProduct);
            Assert.Empty(column.ColumnFlowsheet.OperationList.FindAll(o => o is Condenser || o is Reboiler));
            // The side draw: an inner stream drawn from tray 3, linked to the outer one.
            Assert.Same(column.ColumnFlowsheet.MaterialStreams["SIDE"], tray.Attached[":MaterialStream.505.0"]);
            Assert.Same(tray.SeparationStages[2], tray.Attached[":SepStage.501.0"]);
            Assert.Same(simCase.Flowsheet.MaterialStreams["SIDE"], column.Attached[":Stream.511.2"]);
            // The side duty: an inner energy stream into tray 3, its outer one the third feed.
            Assert.Same(column.ColumnFlowsheet.EnergyStreams["ABS_Duty_1"], tray.Attached[":Stream.504.0"]);
            Assert.Same(simCase.Flowsheet.EnergyStreams["ABS_Duty_1"], column.Attached[":Stream.500.2"]);
            // Each heat loss takes its own slot after the tray section's one feed.
            Assert.Same(simCase.Flowsheet.EnergyStreams["ABS_HLG_1"], column.Attached[":Stream.607.1"]);
            Assert.Same(tray.SeparationStages[1], column.Attached[":SepStage.607.1"]);
            Assert.Same(simCase.Flowsheet.EnergyStreams["ABS_HLG_2"], column.Attached[":Stream.607.2"]);
            Assert.Same(tray.SeparationStages[3], column.Attached[":SepStage.607.2"]);

            Assert.Equal(200, tray.Variables[":Pressure.500.0"].Number);
            Assert.Equal(220, tray.Variables[":Pressure.500.4"].Number);
            Assert.Equal("kPa", tray.Variables[":Pressure.500.4"].Unit);
            Assert.Equal(30, tray.Variables["SepStage.508.0:Temperature.300"].Number);
            Assert.Equal(250, column.Variables["FlowSht.600:Count.500.1"].Number);

            // The stream temperature spec, 104 F, on the stage its stream is drawn from.
            ColumnSpecification temp = column.ColumnFlowsheet.Specifications["ABS_Tray1_Temp"] as ColumnSpecification;
            Assert.True(temp.IsActive);
            Assert.Same(tray.SeparationStages[0], temp.Attached[":SepStage.200"]);
            Assert.Equal(40, temp.Variables[":ExtraData.200"].Number, 6);
            Assert.Equal("C", temp.Variables[":ExtraData.200"].Unit);
            // The overhead's draw rate, kept inactive: a column's top draw is not fixed.
            ColumnSpecification draw = column.ColumnFlowsheet.Specifications["ABS_DrawFlowRate_OFFGAS"] as ColumnSpecification;
            Assert.False(draw.IsActive);
            Assert.Equal(100, draw.Variables[":ExtraData.200"].Number);
            Assert.Equal("kgmole/h", draw.Variables[":ExtraData.200"].Unit);
            Assert.Equal(3, draw.Variables[":Selection.300"].Number);
            // A side draw's rate spec is active, unlike the spec for the top product.
            Assert.True((column.ColumnFlowsheet.Specifications["ABS_DrawFlowRate_SIDE"] as ColumnSpecification).IsActive);
            // A rate in kg/h is a mass draw spec (selection 4), whatever basis the name gives.
            ColumnSpecification mass = column.ColumnFlowsheet.Specifications["ABS_DrawFlowRate_RICHOIL"] as ColumnSpecification;
            Assert.Equal(4, mass.Variables[":Selection.300"].Number);
            Assert.Equal(6000 / 3600.0, mass.Variables[":ExtraData.200"].Number, 9);
            // An entropy per degree: 1 Btu/lb-F is 4.1868 kJ/kg-C.
            Variable entropy = (column.ColumnFlowsheet.Specifications["ABS_OFFGAS_Mass Entropy"] as ColumnSpecification).Variables[":ExtraData.200"];
            Assert.Equal(4.1868, entropy.Number, 9);
            Assert.Equal("kJ/kg-C", entropy.Unit);
        }

        [Fact]
        public void SideStripperAndPumpAroundAreAttachedToTheMainColumn()
        {
            SimulationCaseClass simCase = CaseWith("FEED", "OVHD", "BTMS", "KERO");
            HYSYSColumn data = Column("C1", 10, false, false);
            Feed(data, "FEED", 10);
            // The stripper's vapour returns to tray 4 of the main column. It is kept off the
            // main-flowsheet lists because it exists only inside the column.
            Feed(data, "SSVAP", 4, false);
            Product(data, "OVHD", 1, "V", 0);
            Product(data, "BTMS", 10, "L", 0);
            // The liquid drawn from tray 5 feeds the stripper, so it too stays inside the column.
            Product(data, "SSFEED", 5, "L", 0, false);
            // Kerosene leaves the main flowsheet from the stripper's bottom, so it is listed only
            // as a main-flowsheet product and not as a product of this column's trays.
            data.HYSYSMainFlowsheetProducts.Add("KERO");
            // A liquid pump-around from tray 6 to tray 3. With no condenser these are tray indices
            // 5 and 2.
            data.PA.Add(new PumpAround { SourceTrayNo = 6, TargetTrayNo = 3, DrawPhase = "L" });
            // A negative duty of -500 kW on stage 3, where the pump-around returns, so the
            // converter makes its exchanger a cooler and ties this duty spec to the pump-around.
            data.DutySpec[1] = new Dictionary<int, TypeUnitValue> { { 3, new TypeUnitValue("kW", "", -500) { Name = "Q1" } } };
            // The stripper has three stages and a reboiler, so its tray section gets 3 - 1 = 2
            // trays.
            HYSYSColumn stripper = Column("SS1", 3, false, true);
            Feed(stripper, "SSFEED", 1, false);
            Product(stripper, "SSVAP", 1, "V", 0, false);
            Product(stripper, "KERO", 3, "L", 0, false);
            data.SIDESTRIPPERS.Add(stripper);
            // A temperature spec on KERO, which the converter places on the stripper's stage 3.
            // That stage is its reboiler.
            data.LocalSpec.Add(new Specification { SpecType = SpecificationType.MS, PrimaryID = "KERO", PrimaryPropertyName = "TEMP", PrimaryPHASE = "L", ReferenceName = "", Operator = Specification.OperatorType.EQ, Value = new DoubleValue("C", 200) });

            ColumnOp column = Convert(simCase, data, new Dictionary<string, BackDoor>());

            ColumnFlowsheet inside = column.ColumnFlowsheet;
            TraySection main = inside.Operations["TraySectionObject"]["TS-1"] as TraySection;
            TraySection side = inside.Operations["TraySectionObject"]["SS1"] as TraySection;
            Assert.Equal(10, main.NumberOfTrays);
            Assert.Equal(2, side.NumberOfTrays);
            Assert.Equal("SS1", (inside.SideStrippers[0] as ColumnUserSideStripper).name);

            // The pump-around from tray 6 to tray 3: a cooler, since its duty is negative.
            CoolerOp cooler = inside.Operations["CoolerOpObject"]["C1_PA_6_TO_3"] as CoolerOp;
            // The cooler's inlet is the draw on tray index 5, and its outlet below is the return
            // to tray index 2.
            Assert.Same(cooler.Attached[":MaterialStream.400"], main.Attached[":MaterialStream.505.0"]);
            Assert.Same(main.SeparationStages[5], main.Attached[":SepStage.501.0"]);
            Assert.Same(cooler.Attached[":MaterialStream.401"], main.Attached[":Stream.504.0"]);
            Assert.Same(main.SeparationStages[2], main.Attached[":SepStage.500.0"]);
            HysysObject pumpAround = inside.LiquidPumpArounds[0] as HysysObject;
            Assert.Equal("C1_PA_6_TO_3", pumpAround.name);
            ColumnSpecification duty = inside.Specifications["C1_PA_3_Duty"] as ColumnSpecification;
            Assert.Same(pumpAround, duty.Attached[":ColumnUserPumpAround.300"]);
            Assert.Equal(-500, duty.Variables[":ExtraData.200"].Number);
            Assert.Equal("kW", duty.Variables[":ExtraData.200"].Unit);

            // The stripper is fed by the main column's draw on tray 5 and returns its vapour to
            // tray 4; its kettle reboiler gives the kerosene product to the main flowsheet.
            ProcessStream ssFeed = inside.MaterialStreams["SSFEED"] as ProcessStream;
            Assert.Same(ssFeed, side.LiquidFeedStream);
            Assert.Same(ssFeed, main.Attached[":MaterialStream.505.1"]);
            Assert.Same(main.SeparationStages[4], main.Attached[":SepStage.501.1"]);
            ProcessStream ssVap = inside.MaterialStreams["SSVAP"] as ProcessStream;
            Assert.Same(ssVap, side.VapourProductStream);
            Assert.Same(ssVap, main.Attached[":Stream.504.1"]);
            Assert.Same(main.SeparationStages[3], main.Attached[":SepStage.500.1"]);
            Reboiler reboiler = inside.Operations["BPReboilerObject"]["SS1_Reboiler"] as Reboiler;
            Assert.Same(side.Attached[":MaterialStream.502"], reboiler.Attached[":MaterialStream.502.0"]);
            Assert.Same(side.Attached[":MaterialStream.501"], reboiler.Attached[":MaterialStream.501"]);
            Assert.Same(inside.MaterialStreams["KERO"], reboiler.Attached[":MaterialStream.500"]);
            Assert.Same(simCase.Flowsheet.MaterialStreams["KERO"], column.Attached[":Stream.511.3"]);
            Assert.Same(inside.EnergyStreams["SS1_Reb_Q"], reboiler.Attached[":EnergyStream.503"]);
            // The kerosene's temperature spec is on the stripper's stage 3, its reboiler.
            Assert.Equal("UnitOpObject.400(SS1_Reboiler)/SepStage.500", inside.Attached["ColumnSpec.500(SS1_Tray3_Temp):SepStage.200"]);
        }

        [Fact]
        public void SpecsThatCannotBeMappedLeaveTheColumnMadeAndAreLoggedAndNoted()
        {
            SimulationCaseClass simCase = CaseWith("LEANOIL", "GAS", "OFFGAS", "RICHOIL", "SIDE");
            HYSYSColumn data = Absorber();
            // A viscosity spec, which the converter has no mapping for. Its expression text is
            // what appears in the notes.
            data.LocalSpec.Add(new Specification { SpecType = SpecificationType.MS, PrimaryID = "OFFGAS", PrimaryPropertyName = "VISC", PrimaryPHASE = "V", Operator = Specification.OperatorType.EQ, P2SpecExpression = "OFFGAS.VISC = 0.01", Value = new DoubleValue("CP", 0.01) });
            // A global spec that relates two streams. The converter logs it as not converted and
            // does not map it.
            data.GlobalSpec.Add(new Specification { bGlobalSpec = true, P2SpecExpression = "OFFGAS.RATE = FEED2.RATE" });
            Dictionary<string, BackDoor> columns = new Dictionary<string, BackDoor>();
            // Capture returns what was written to the trace log while the conversion ran. This
            // needs the tests to run one at a time, or another test's output could mix in.
            string log = TraceLog.Capture(() => Convert(simCase, data, columns));

            // Specs that cannot be mapped do not stop the conversion: the column is still
            // recorded.
            Assert.True(columns.ContainsKey("ABS"));
            Assert.Contains("The global specification OFFGAS.RATE = FEED2.RATE of the column ABS was not converted.", log);
            // The notes are kept as the text of the column's Notes variable. Both the local and
            // the global messages are appended there, while the log checked above shows the global
            // one.
            string notes = (simCase.Flowsheet.Operations["DistillationObject"]["ABS"] as ColumnOp).Variables[":Notes.400"].Text;
            Assert.Contains("The local specification OFFGAS.VISC = 0.01 of the column ABS was not converted.", notes);
            Assert.Contains("The global specification OFFGAS.RATE = FEED2.RATE of the column ABS was not converted.", notes);
        }
    }
}
