using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Common;
using HYSYSObjects;
using Xunit;

namespace HYSYSHelper.Tests
{
    [Collection("g_Map")]
    public class HelperTests
    {
        /// <summary>
        /// Starts the tear-stream program as StartDoTear does and reads its result file as
        /// GetCutStreams does.
        /// </summary>
        private static List<string> RunDoTear(string streamsDat)
        {
            string folder = Path.Combine(Path.GetTempPath(), "HelperTestsDoTear");
            Directory.CreateDirectory(folder);
            string streamFile = Path.Combine(folder, "Streams.dat");
            string cutFile = Path.Combine(folder, "CutResults.dat");
            File.WriteAllText(streamFile, streamsDat);
            File.Delete(cutFile);

            Process p = new Process();
            p.StartInfo.FileName = BaseObject.ApplicationFolder + "\\dotear.exe";
            p.StartInfo.Arguments = "\"" + streamFile + "\" \"" + cutFile + "\"";
            p.Start();
            Assert.True(p.WaitForExit(20000));

            List<string> names = new List<string>();
            bool data = false;
            foreach (string line in File.ReadAllLines(cutFile))
            {
                if (data && line != "")
                {
                    names.Add(line.Trim());
                }
                if (line.Contains("TEAR STREAM"))
                {
                    data = true;
                }
                if (data && line == "")
                {
                    data = false;
                }
            }
            return names;
        }

        [Fact]
        public void DoTearCutsEveryLoopAtItsStreamWithFewestRecords()
        {
            // Loop M1 -> V1 -> F1 -> M1 (S2, S3 at 14 records, S4 at 28), and loop X1 <-> X2.
            string streams =
                "S1   ----   M1     14\n" +
                "S2   M1   V1     14\n" +
                "S3   V1   F1     14\n" +
                "S4   F1   M1     28\n" +
                "S5   F1   ----     14\n" +
                "T1   X1   X2     10\n" +
                "T2   X2   X1     6\n";
            Assert.Equal(new[] { "S2", "T2" }, RunDoTear(streams));

            // Two loops sharing S2: cutting it alone is cheaper than one stream in each loop.
            string shared =
                "S2   M1   V1     20\n" +
                "S3   V1   M1     14\n" +
                "S6   V1   P1     14\n" +
                "S7   P1   M1     14\n";
            Assert.Equal(new[] { "S2" }, RunDoTear(shared));

            // No loop: the result holds no stream.
            Assert.Empty(RunDoTear("S1   ----   M1     14\nS2   M1   ----     14\n"));
        }

        [Fact]
        public void ColumnKeepsMainFlowsheetStreamsAndSortsItsSpecsAndDefines()
        {
            HYSYSColumn column = new HYSYSColumn { UID = "C1", IDENTIFICATION = CUnitOperation.COLUMN };
            HYSYSColumn stripper = new HYSYSColumn { UID = "SS1", IDENTIFICATION = CUnitOperation.SIDESTRIPPER };
            column.SIDESTRIPPERS.Add(stripper);
            column.InletStreams.AddRange(new[] { "F1", "V" });
            column.OutletStreams.AddRange(new[] { "D1", "B1", "DR" });
            column.ColumnFeeds.Add("F1", 5);
            column.ColumnFeeds.Add("V", 3);
            stripper.InletStreams.Add("DR");
            stripper.OutletStreams.AddRange(new[] { "V", "P" });
            List<HYSYSStream> streams = new List<HYSYSStream>
            {
                new HYSYSStream { Stream = "F1", Destination = column },
                new HYSYSStream { Stream = "D1", Source = column },
                new HYSYSStream { Stream = "B1", Source = column },
                new HYSYSStream { Stream = "DR", Source = column, Destination = stripper },
                new HYSYSStream { Stream = "V", Source = stripper, Destination = column },
                new HYSYSStream { Stream = "P", Source = stripper },
            };

            // As SeparateColumnMainFeedsProducts calls them.
            column.PickupColumnMainFeedsAndProducts(streams);
            Assert.Equal(new[] { "F1" }, column.HYSYSMainFlowsheetFeeds);
            Assert.Equal(new[] { "D1", "B1", "P" }, column.HYSYSMainFlowsheetProducts);
            column.RemoveInternalStreams(new List<string> { "V", "DR" });
            Assert.Equal(new[] { "F1" }, column.InletStreams);
            Assert.Equal(new[] { "D1", "B1" }, column.OutletStreams);
            Assert.Equal(3, column.ColumnFeeds["V"]);

            // As SeparateColumnSpecsAndDefines calls them: local ones refer only to the column,
            // its side columns and their streams (internal ones included).
            Specification rate = new Specification { PrimaryID = "D1" };
            Specification ratio = new Specification { PrimaryID = "P", ReferenceID = "V" };
            Specification other = new Specification { PrimaryID = "S9" };
            column.GlobalSpec.AddRange(new[] { rate, ratio, other });
            Specification stripperRate = new Specification { PrimaryID = "P" };
            stripper.GlobalSpec.Add(stripperRate);
            DEFINE duty = new DEFINE { FirstRefID = "C1" };
            DEFINE fromUnit = new DEFINE { FirstRefID = "E1" };
            DEFINE calculator = new DEFINE { FirstRefID = "D1", bLinkToCalculator = true };
            column.GlobalDefine.AddRange(new[] { duty, fromUnit, calculator });

            column.SeparateGlobalAndLocalSpecs();
            column.SeparateGlobalAndLocalDefines();

            Assert.Equal(new[] { rate, ratio }, column.LocalSpec);
            Assert.True(other.bGlobalSpec);
            Assert.False(rate.bGlobalSpec);
            Assert.Equal(new[] { stripperRate }, stripper.LocalSpec);
            Assert.Equal(new[] { duty }, column.LocalDefine);
            Assert.True(fromUnit.bGlobalDefine && calculator.bGlobalDefine);
            Assert.Equal(3, column.GlobalDefine.Count);
        }

        [Fact]
        public void StreamIsFoundByNameAndClonedAsARecycleOutlet()
        {
            HYSYSBaseObject.g_Map.Clear();
            HYSYSMixer mixer = new HYSYSMixer { UID = "M1" };
            HYSYSValve valve = new HYSYSValve { UID = "V1" };
            HYSYSStream stream = new HYSYSStream { Stream = "S2", Source = mixer, Destination = valve, Temp = new DoubleValue("C", 40) };
            stream.Composition.Basis = CompostionBasisTypes.FRAC;
            stream.Composition.Data.Add("Methane", 1);
            HYSYSBaseObject.g_Map.Add("STREAM\\S2", stream);

            Assert.Same(stream, HYSYSStream.GetStreamByName("S2"));
            Assert.Null(HYSYSStream.GetStreamByName("S9"));

            // As HandleRecycles uses it: the clone feeds the same unit, has no source, and its
            // composition is its own.
            HYSYSStream clone = HYSYSStream.Clone(stream);
            clone.Stream = "S_S2_R";
            clone.Composition.Data["Methane"] = 0.5;
            Assert.Same(valve, clone.Destination);
            Assert.Null(clone.Source);
            Assert.Same(stream.Temp, clone.Temp);
            Assert.Equal(CompostionBasisTypes.FRAC, clone.Composition.Basis);
            Assert.Equal(1, stream.Composition.Data["Methane"]);
            Assert.Equal("S2", stream.Stream);
            HYSYSBaseObject.g_Map.Clear();
        }
    }
}
