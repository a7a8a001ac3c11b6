/*
 * Drives HYSYSComponentConverter and the activity-property converter over in-memory cases, then
 * checks what lands in the fluid packages, the basis manager and the oil manager. MakeCase builds
 * the case, the matching list of case packages and the static g_Map entry for the converted
 * packages, so it runs before each conversion that uses it. That entry stays in g_Map after the
 * test. Several tests capture the trace log and look for localized P2Globalization messages,
 * because unconverted data is reported there. The last test calls SetThermoProperty on a
 * HYSYSHelper whose case is injected by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;
using Xunit;
using static HYSYSObjects.HYSYSComponent;

namespace HYSYSHelper.Tests
{
    public class ComponentTests
    {
        /// <summary>
        /// A case holding the named fluid packages (name, HYSYS key), the converted packages with
        /// the first one as default, and the list of case packages as SetHYSYSCase keeps it.
        /// </summary>
        private static SimulationCaseClass MakeCase(out List<FluidPackage> list, out HYSYSFluidPackages packages, params string[] namesAndKeys)
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            list = new List<FluidPackage>();
            // The default package name is the first name given, so the first pair becomes the
            // default unless a test changes it afterwards, as one test below does.
            packages = new HYSYSFluidPackages { DefaultMehodeName = namesAndKeys[0] };
            // Arguments come in pairs of name and HYSYS key, so the loop steps by two and the
            // count must be even for i + 1 to stay in range.
            for (int i = 0; i < namesAndKeys.Length; i += 2)
            {
                FluidPackage fp = new FluidPackage { name = namesAndKeys[i] };
                simCase.BasisManager.FluidPackages.Items.Add(fp);
                list.Add(fp);
                packages.EOSFluidPackages.Add(new HYSYSFluidPackage(namesAndKeys[i], false, false, namesAndKeys[i + 1], null, null, namesAndKeys[i]));
            }
            // g_Map is static library state, so this entry outlives the test; each MakeCase call
            // overwrites it with the new packages.
            HYSYSBaseObject.g_Map["FluidPackages"] = packages;
            return simCase;
        }

        private static string[] Names(FluidPackage fp)
        {
            // Names is cast to a string array so xUnit compares the component names element by
            // element and in order.
            return (string[])fp.Components.Names;
        }

        [Fact]
        public void LibraryComponentsAreAddedByNameAndHyposGetTheGivenProperties()
        {
            SimulationCaseClass simCase = MakeCase(out List<FluidPackage> list, out HYSYSFluidPackages packages, "SRK", "SRK");
            HYSYSComponent comps = new HYSYSComponent();
            comps.TraditionalComponents.AddRange(new[] { "Methane", "Ethane" });
            // AddedProperties lists which of the hypo's values were given; each listed one is
            // expected on the HYP1 component with its unit.
            HYSYSNoLibrary hyp = new HYSYSNoLibrary { Name = "HYP1", MW = 120, NBP = new DoubleValue("C", 150), STDDENSITY = new DoubleValue("kg/m3", 780) };
            hyp.AddedProperties.AddRange(new[] { "MW", "NBP", "STDDENSITY" });
            comps.NoLibraries = new List<HYSYSNoLibrary> { hyp };
            // The petroleum's boiling point is given in F and it has no density, so the converter
            // must change the unit and supply a density.
            comps.Petroleums = new List<HYSYSPetrol> { new HYSYSPetrol { Name = "NBP700", MW = 250, NBP = new DoubleValue("F", 700) } };

            new HYSYSComponentConverter(simCase, list, comps, packages, false);

            // Library names come first, in the order given, then the no-library hypo, then the
            // petroleum, all in the single package.
            Assert.Equal(new[] { "Methane", "Ethane", "HYP1", "NBP700" }, Names(list[0]));
            // The no-library hypo is looked up in a group named NoLibrary, while the petroleum is
            // found further down in a group named hypo.
            Component c = (simCase.BasisManager.HypoGroups["NoLibrary"] as HypoGroup).HypoComponents["HYP1"] as Component;
            Assert.Equal(120, c.Variables["MolecularWeight"].Number);
            Assert.Equal(150, c.Variables["NormalBoilingPoint"].Number);
            Assert.Equal("C", c.Variables["NormalBoilingPoint"].Unit);
            Assert.Equal(780, c.Variables["StdLiquidDensity"].Number);
            Assert.Equal("kg/m3", c.Variables["StdLiquidDensity"].Unit);
            // The petroleum's boiling point goes in C; past 370 C without a density it gets 1000 kg/m3.
            HypoGroup petrols = simCase.BasisManager.HypoGroups["hypo"] as HypoGroup;
            Component p = petrols.HypoComponents["NBP700"] as Component;
            // 700 F is (700 - 32) × 5 / 9 = 371.11 C, which is past 370 C, so the 1000 kg/m3
            // density applies; the check is to two decimals.
            Assert.Equal(371.11, p.Variables["NormalBoilingPoint"].Number, 2);
            Assert.Equal("C", p.Variables["NormalBoilingPoint"].Unit);
            Assert.Equal(1000, p.Variables["StdLiquidDensity"].Number);
            Assert.Equal(250, p.Variables["MolecularWeight"].Number);
            // Estimating the petroleum hypos shows up as a ':EstimateHypos' message on their
            // group.
            Assert.Contains(":EstimateHypos", petrols.Messages);
            // The default package becomes the main flowsheet's.
            Assert.Same(list[0], simCase.Flowsheet.FluidPackage);
            // Assert.Same proves that the flowsheet and the basis manager's CompList moniker hold
            // the very same package object, list[0].
            Assert.Same(list[0], simCase.BasisManager.Attached[":CompList.301"]);
        }

        [Fact]
        public void AssaysGetTheirCurveLightEndsAndBulkProperties()
        {
            SimulationCaseClass simCase = MakeCase(out List<FluidPackage> list, out HYSYSFluidPackages packages, "SRK", "SRK");
            P2Component p2 = new P2Component();
            p2.Components.AddRange(new[] { "C1", "C2" });
            p2.HYSYSNames["C1"] = "Methane";
            p2.HYSYSNames["C2"] = "Ethane";
            HYSYSComponent comps = new HYSYSComponent();
            comps.TraditionalComponents.AddRange(new[] { "Methane", "Ethane" });
            HYSYSAssay tbp = new HYSYSAssay
            {
                AssayName = "A1",
                DistillationType = DistillationTypeEnum.TBP,
                AssayBasis = "LV",
                AssayBoillingPercent = new double[] { 0, 50, 100 },
                BoilingTempValues = new double[] { 20, 200, 400 },
                DistillationTempUnit = "C",
                BulkMassDensity = new DoubleValue("kg/m3", 850),
                MWAverage = 210,
                Settings = new HYSYSAssaySettings { Characterize = "CAVETT" },
                LightEndData = new HYSYSLightEnds
                {
                    PERCENT = new QualifierValue("W", "5"),
                    COMPOSITION = new Dictionary<int, double> { { 1, 2 }, { 2, 6 } },
                    COMPOSITIONBasis = "W",
                },
            };
            HYSYSAssay d86 = new HYSYSAssay { AssayName = "A2", DistillationType = DistillationTypeEnum.D86, AssayBasis = "WT", AssayBoillingPercent = new double[] { 10, 90 } };
            comps.Assays = new List<HYSYSAssay> { tbp, d86 };
            // The blend names stream FEED8, which the next line registers in g_Map as a
            // HYSYSStream; the blend is later expected to be installed on that stream.
            comps.Blends = new List<HYSYSBlend> { new HYSYSBlend { BlendName = "B1", AssaysName = "A1", StreamName = "FEED8" } };
            HYSYSBaseObject.g_Map["STREAM\\FEED8"] = new HYSYSStream { Stream = "FEED8" };

            new HYSYSComponentConverter(simCase, list, comps, packages, false);

            OilManager oil = simCase.BasisManager.OilManager;
            AssayTBP a1 = oil.Assays["A1"] as AssayTBP;
            Assert.Equal("A1", a1.Variables[":Name.200"].Text);
            Assert.Equal(-1, a1.Variables[":Selection.201"].Number);
            // The boiling percents go to indices 0 to 2 of ExtraData.230 and the temperatures to
            // the same indices of ExtraData.231, so index 2 holds 100 percent at 400 C.
            Assert.Equal(new double[] { 0, 50, 100 }, new[] { 0, 1, 2 }.Select(i => a1.Variables[":ExtraData.230." + i].Number));
            Assert.Equal(400, a1.Variables[":ExtraData.231.2"].Number);
            Assert.Equal("C", a1.Variables[":ExtraData.231.2"].Unit);
            Assert.Equal(850, a1.Variables[":StdLiqMassDen.200"].Number);
            Assert.Equal("kg/m3", a1.Variables[":StdLiqMassDen.200"].Unit);
            Assert.Equal(210, a1.Variables[":MoleWeight.200"].Number);
            // Light ends on a weight basis: normalised (2/8, 6/8) times the 5 percent.
            Assert.Equal(-3, a1.Variables[":Selection.211"].Number);
            // The weight composition 2 and 6 sums to 8, so 2/8 × 5 = 1.25 and 6/8 × 5 = 3.75; the
            // 5 percent itself goes to Index.207.
            Assert.Equal(1.25, a1.Variables[":ExtraData.200.0"].Number);
            Assert.Equal(3.75, a1.Variables[":ExtraData.200.1"].Number);
            Assert.Equal(5, a1.Variables[":Index.207"].Number);
            Assert.Equal(2, a1.Messages.Count(m => m == "ExecuteAssay"));
            // The first assay's CAVETT setting makes the correlation set that every assay uses.
            CorrelationSet set = oil.CorrelationSets["AssayCorrSet"] as CorrelationSet;
            // Only A1 carries Settings, yet the set named AssayCorrSet is built from it and
            // attached to A1 through its correlation-set moniker.
            Assert.Equal(2, set.Variables[":Selection.200.0"].Number);
            Assert.Same(set, a1.Attached[":CorrelationSet.201"]);
            AssayD86 a2 = oil.Assays["A2"] as AssayD86;
            Assert.Equal(-3, a2.Variables[":Selection.201"].Number);
            Assert.Equal(90, a2.Variables[":ExtraData.230.1"].Number);
            Blend blend = oil.Blends["B1"] as Blend;
            // AssaysName is a single name on the blend data but comes out as a one-item list of
            // assay names on the blend.
            Assert.Equal(new[] { "A1" }, blend.AssayNames);
            Assert.Equal("FEED8", blend.InstalledStream);
            // IsChangingOil is false after the conversion, so the oil change has been ended once
            // the assays and blends are in place.
            Assert.False(simCase.BasisManager.IsChangingOil);
        }

        [Fact]
        public void ActivityPropertiesWriteTheSimplifiedInputAndTheImportFails()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSFluidPackages packages = new HYSYSFluidPackages { HasAspenPlusActivityProperty = true };
            // The lines carry stray spaces, an MWAVG keyword and two ENTHALPY lines in different
            // letter case, to exercise the rewriting.
            packages.StringsForAspenPlus = new List<string> { "  TITLE PROJECT=P8", "MWAVG 1, 100 ", "ENTHALPY(V)=SRK", " enthalpy(l)=SRK", "METHOD SYSTEM=NRTL" };
            HYSYSActivityPropertyConverter converter = null;

            string log = TraceLog.Capture(() => converter = new HYSYSActivityPropertyConverter(simCase.BasisManager, packages));

            // The simplified input is written under the user's documents folder, so the test reads
            // it back from disk.
            string file = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\AspenTech\\Pro2Converter\\Temp\\simple.inp";
            // The expected file has trimmed lines, MWAVG turned into MW and both ENTHALPY lines
            // dropped whatever their case, leaving three of the five lines.
            Assert.Equal(new[] { "TITLE PROJECT=P8", "MW 1, 100", "METHOD SYSTEM=NRTL" }, File.ReadAllLines(file));
            // The import is expected to fail: ImportSuccesse is false, the failure text is in the
            // log and the basis manager receives no messages.
            Assert.False(converter.ImportSuccesse);
            Assert.Contains(P2Globalization.GetString("ConvertPropFailed"), log);
            Assert.Empty(simCase.BasisManager.Messages);
        }

        [Fact]
        public void AnAcidGasFirstPackageLeavesHyposAndAmmoniaToTheOthers()
        {
            // Both packages are expected to get the three library components, but only the second,
            // SRK2, also gets the hypo HYP2.
            SimulationCaseClass simCase = MakeCase(out List<FluidPackage> list, out HYSYSFluidPackages packages, "AG", "AcidGasPkg", "SRK2", "SRK");
            HYSYSComponent comps = new HYSYSComponent();
            comps.TraditionalComponents.AddRange(new[] { "Methane", "Ammonia", "H2S" });
            HYSYSNoLibrary hyp = new HYSYSNoLibrary { Name = "HYP2", NBP = new DoubleValue("C", 90) };
            hyp.AddedProperties.Add("NBP");
            comps.NoLibraries = new List<HYSYSNoLibrary> { hyp };

            new HYSYSComponentConverter(simCase, list, comps, packages, false);

            Assert.Equal(new[] { "Methane", "Ammonia", "H2S" }, Names(list[0]));
            Assert.Equal(new[] { "Methane", "Ammonia", "H2S", "HYP2" }, Names(list[1]));
        }

        [Fact]
        public void AssaysNeedBlendsAndTwoBoilingPointsAndUnconvertedLightEndsAreLogged()
        {
            SimulationCaseClass simCase = MakeCase(out List<FluidPackage> list, out HYSYSFluidPackages packages, "SRK", "SRK");
            // With no blends given, neither assay is made, not even A3 with its two boiling
            // points, as the zero count below shows.
            HYSYSAssay one = new HYSYSAssay { AssayName = "ONE", AssayBoillingPercent = new double[] { 50 } };
            HYSYSAssay a3 = new HYSYSAssay { AssayName = "A3", AssayBoillingPercent = new double[] { 10, 90 } };
            a3.LightEndData = new HYSYSLightEnds { StreamName = "FEED9", COMPOSITION = new Dictionary<int, double> { { 1, 1 } }, COMPOSITIONBasis = "W" };
            HYSYSComponent comps = new HYSYSComponent { Assays = new List<HYSYSAssay> { one, a3 } };

            new HYSYSComponentConverter(simCase, list, comps, packages, false);
            Assert.Equal(0, simCase.BasisManager.OilManager.Assays.Count);

            // A blend naming a stream that doesn't exist is enough to let A3 through, yet no blend
            // is made from it.
            comps.Blends = new List<HYSYSBlend> { new HYSYSBlend { StreamName = "NOSUCHSTREAM" } };
            P2Stream streams = new P2Stream();
            streams.Streams.Add(new P2Stream.AssayStream { Stream = "FEED9", Rate = new TypeUnitValue { Type = "W", Unit = "kg/h", Value = 100 } });
            string log = TraceLog.Capture(() => new HYSYSComponentConverter(simCase, list, comps, packages, false));

            // Only the assay with two points is made; the case computes no bulk density, so the
            // light ends' share of the stream can't be found.
            Assert.Equal(new[] { "A3" }, (string[])simCase.BasisManager.OilManager.Assays.Names);
            Assert.Equal(0, simCase.BasisManager.OilManager.Blends.Count);
            Assert.Contains("PROPERTY STREAM \"FEED9\"  LIGHTEND " + P2Globalization.GetString("WasNotConverted"), log);

            // With no packages to fill and no assays or blends, the oil change still ends.
            new HYSYSComponentConverter(simCase, new List<FluidPackage>(), new HYSYSComponent(), packages, false);
            Assert.False(simCase.BasisManager.IsChangingOil);
        }

        [Fact]
        public void ADefaultMethodThatIsNotInTheCaseIsReplacedAndLogged()
        {
            SimulationCaseClass simCase = MakeCase(out List<FluidPackage> list, out HYSYSFluidPackages packages, "AMINE", "DBR Amine package", "PR1", "Peng-Robinson");
            packages.DefaultMehodeName = "NRTL1";

            // Components are passed as null here; the conversion still has to choose a default
            // package.
            string log = TraceLog.Capture(() => new HYSYSComponentConverter(simCase, list, null, packages, false));

            // NRTL1 isn't among the case packages, so PR1, the second package, becomes the
            // flowsheet's package, and the log names both NRTL1 and PR1.
            Assert.Same(list[1], simCase.Flowsheet.FluidPackage);
            Assert.Contains(string.Format(P2Globalization.GetString("DefaultMethodNotConverted"), "NRTL1", "PR1"), log);
        }

        [Fact]
        public void ThermoPropertyMakesEachPackageInTheCaseByItsModel()
        {
            SimulationCaseClass simCase = new SimulationCaseClass();
            HYSYSHelper helper = new HYSYSHelper();
            // The case that InitHYSYS would have opened.
            typeof(HYSYSHelper).GetField("_SimCase", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(helper, simCase);
            HYSYSFluidPackages packages = new HYSYSFluidPackages();
            packages.EOSFluidPackages.Add(new HYSYSFluidPackage("PR", false, true, "Peng-Robinson", null, null, "PR1"));
            packages.ActivityFluidPackages.Add(new HYSYSFluidPackage("VANLAAR", true, false, "van Laar", null, null, "VL1"));

            helper.SetThermoProperty(packages);

            // An activity model is picked from the selection list, any other by its name.
            FluidPackage vl = simCase.BasisManager.FluidPackages[0] as FluidPackage;
            Assert.Equal("VL1", vl.name);
            Assert.Equal(3, vl.Variables[":Enum.613"].Number);
            // The activity model's name goes to the package editor's name variable, while the EOS
            // model shows up as PropertyPackageName.
            Assert.Equal("van Laar", vl.Variables["PropPkg.300/ComPropPkgEditor.300 :Name.205"].Text);
            FluidPackage pr = simCase.BasisManager.FluidPackages[1] as FluidPackage;
            Assert.Equal("PR1", pr.name);
            Assert.Equal(1, pr.Variables[":Enum.613"].Number);
            Assert.Equal("Peng-Robinson", pr.PropertyPackageName);
        }
    }
}
