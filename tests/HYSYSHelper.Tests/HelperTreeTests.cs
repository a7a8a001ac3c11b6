/*
 * Runs HYSYSHelper.SetP2Tree over hand-built reader trees and checks three things: the HYSYSTree
 * it fills, the static HYSYSBaseObject.g_Map registry and the trace log. Each tree is made of
 * ReaderNode objects whose Convert2HYSYSObj returns a preset array, so the helper sees units and
 * streams exactly as they are built here. Because g_Map is static, each test clears it before
 * building, and the first two tests clear it again afterwards. The class joins the "g_Map" xUnit
 * collection, so it does not run in parallel with other tests in that collection.
 */
using System.Collections.Generic;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;
using Xunit;

namespace HYSYSHelper.Tests
{
    /// <summary>
    /// A node of the caller's tree, as the source model's reader makes them.
    /// </summary>
    public class ReaderNode : P2BaseObject
    {
        /// <summary>
        /// The objects this node yields on conversion, returned as they are. A node built without
        /// them, like the root below, returns null.
        /// </summary>
        public HYSYSBaseObject[] Objects;

        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            return Objects;
        }
    }

    [Collection("g_Map")]
    public class HelperTreeTests
    {
        private static ReaderNode Node(params HYSYSBaseObject[] objects)
        {
            return new ReaderNode { Objects = objects };
        }

        /// <summary>
        /// Records the stream's name on both ends, in the source's OutletStreams and the
        /// destination's InletStreams, so the units' port lists and the stream agree. A null end
        /// leaves that side open, as for the feed F1.
        /// </summary>
        private static HYSYSStream Stream(string name, HYSYSUnitOperationBase source, HYSYSUnitOperationBase destination)
        {
            HYSYSStream stream = new HYSYSStream { Stream = name, Source = source, Destination = destination };
            if (source != null)
            {
                source.OutletStreams.Add(name);
            }
            if (destination != null)
            {
                destination.InletStreams.Add(name);
            }
            return stream;
        }

        [Fact]
        public void SetP2TreeFillsTheTreeAndMendsIt()
        {
            HYSYSBaseObject.g_Map.Clear();
            HYSYSMixer mixer = new HYSYSMixer { UID = "M1" };
            HYSYSValve valve = new HYSYSValve { UID = "V1" };
            HYSYSColumn column = new HYSYSColumn { UID = "C1", IDENTIFICATION = CUnitOperation.COLUMN };
            HYSYSColumn stripper = new HYSYSColumn { UID = "SS1", IDENTIFICATION = CUnitOperation.SIDESTRIPPER };
            // The root has no objects of its own. Its first child carries the four units and its
            // second the streams, with the calculator nested one level lower, under the stream
            // node.
            ReaderNode root = new ReaderNode();
            root.Children.Add(Node(mixer, valve, column, stripper));
            // DR runs from the column into its side stripper, so it is internal to the column. D1
            // and P1 leave the column and the stripper for no unit.
            ReaderNode streams = Node(Stream("F1", null, mixer), Stream("S2", mixer, valve), Stream("S3", valve, column),
                Stream("DR", column, stripper), Stream("D1", column, null), Stream("P1", stripper, null));
            root.Children.Add(streams);
            // bConvert is false, so V9 below this calculator must not reach g_Map.
            P2StreamCalculator calculator = new P2StreamCalculator { UID = "SC1", bConvert = false };
            calculator.Children.Add(Node(new HYSYSValve { UID = "V9" }));
            streams.Children.Add(calculator);
            // rate names D1, one of the column's own streams, while other names S9, which the
            // column does not touch. duty and fromUnit likewise refer to the column and to the
            // mixer.
            Specification rate = new Specification { PrimaryID = "D1" };
            Specification other = new Specification { PrimaryID = "S9" };
            column.GlobalSpec.AddRange(new[] { rate, other });
            DEFINE duty = new DEFINE { FirstRefID = "C1" };
            DEFINE fromUnit = new DEFINE { FirstRefID = "M1" };
            column.GlobalDefine.AddRange(new[] { duty, fromUnit });

            HYSYSHelper helper = new HYSYSHelper();
            string log = TraceLog.Capture(() => helper.SetP2Tree(root));

            PFDObject pfd = helper._HYSYSTree._PFDObject;
            Assert.Equal(new[] { mixer }, pfd.HYSYSMixers);
            Assert.Equal(new[] { valve }, pfd.HYSYSValves);
            Assert.Equal(new[] { column }, pfd.HYSYSColumns);
            // g_Map keys are the kind and the id joined by a backslash.
            Assert.Same(mixer, HYSYSBaseObject.g_Map["UNITOPERATION\\M1"]);
            Assert.Same(pfd.Streams[0], HYSYSBaseObject.g_Map["STREAM\\F1"]);

            // The default package, the side stripper under its column, the internal draw removed.
            HYSYSFluidPackages packages = helper._HYSYSTree._BasicManager.Packages;
            // No unit here names a fluid package, so the helper creates SRK as the default and
            // flags it as created automatically.
            Assert.Equal("SRK", packages.DefaultMehodeName);
            Assert.Equal("SRK", packages.EOSFluidPackages[0].ThomoKey);
            Assert.True(packages.IsAtuoCreatedDefault);
            Assert.Equal(new[] { stripper }, column.SIDESTRIPPERS);
            Assert.Empty(pfd.HYSYSSideStrippers);
            // With the stripper folded in, the column's outside feeds are S3 and its outside
            // products are D1 plus the stripper's P1. Its own OutletStreams lose DR.
            Assert.Equal(new[] { "S3" }, column.HYSYSMainFlowsheetFeeds);
            Assert.Equal(new[] { "D1", "P1" }, column.HYSYSMainFlowsheetProducts);
            Assert.Equal(new[] { "D1" }, column.OutletStreams);
            Assert.DoesNotContain(pfd.Streams, s => s.Stream == "DR");
            // The specs and defines that refer only to the column and its streams are its own.
            Assert.Equal(new[] { rate }, column.LocalSpec);
            // Items the column does not own stay global, marked by bGlobalSpec and bGlobalDefine.
            Assert.True(other.bGlobalSpec);
            Assert.Equal(new[] { duty }, column.LocalDefine);
            Assert.True(fromUnit.bGlobalDefine);

            // The calculator that is not converted is skipped with its subtree, and logged.
            Assert.False(HYSYSBaseObject.g_Map.ContainsKey("UNITOPERATION\\V9"));
            Assert.Contains("The stream calculator SC1 was not converted.", log);
            HYSYSBaseObject.g_Map.Clear();
        }

        [Fact]
        public void LoopOfUnitsGetsARecycleOnTheTornStream()
        {
            HYSYSBaseObject.g_Map.Clear();
            HYSYSMixer mixer = new HYSYSMixer { UID = "M1", FluidPackage = "PKG1" };
            HYSYSValve valve = new HYSYSValve { UID = "V1", FluidPackage = "PKG2" };
            HYSYSSeparator flash = new HYSYSSeparator { UID = "T1" };
            // The loop M1 → S2 → V1 → S3 → T1 → S4 → M1 is the only cycle, so exactly one recycle
            // is expected.
            HYSYSStream s2 = Stream("S2", mixer, valve);
            s2.Composition.Data.Add("Methane", 1);
            ReaderNode root = new ReaderNode();
            root.Children.Add(Node(mixer, valve, flash, Stream("F1", null, mixer), s2, Stream("S3", valve, flash),
                Stream("S4", flash, mixer), Stream("L1", flash, null)));

            HYSYSHelper helper = new HYSYSHelper();
            helper.SetP2Tree(root);

            // S2 has a composition, so it has the fewest records in the loop and is torn.
            PFDObject pfd = helper._HYSYSTree._PFDObject;
            HYSYSRecycle recycle = Assert.Single(pfd.HYSYSRecycles);
            Assert.Equal("R_S2", recycle.UID);
            // The recycle takes S2 in and sends S_S2_R out. The valve's inlet is rewired from S2
            // to that copy, which breaks the loop.
            Assert.Equal(new[] { "S2" }, recycle.InletStreams);
            Assert.Equal(new[] { "S_S2_R" }, recycle.OutletStreams);
            Assert.Same(recycle, HYSYSBaseObject.g_Map["UNITOPERATION\\R_S2"]);
            Assert.Equal(new[] { "S_S2_R" }, valve.InletStreams);
            HYSYSStream outlet = pfd.Streams[pfd.Streams.Count - 1];
            Assert.Equal("S_S2_R", outlet.Stream);
            // The copy takes the valve's package PKG2 while S2 keeps the mixer's PKG1, so each
            // side of the tear matches the unit it touches.
            Assert.Equal("PKG2", outlet.FluidPackage);
            Assert.Equal("PKG1", s2.FluidPackage);
            Assert.Equal(298.0, outlet.Temp.Value);
            Assert.Equal("bar", outlet.Pressure.Unit);
            // The outlet is the torn stream's copy: it feeds the valve, comes from no unit and
            // carries the composition.
            Assert.Same(valve, outlet.Destination);
            Assert.Null(outlet.Source);
            Assert.Equal(1, outlet.Composition.Data["Methane"]);
            HYSYSBaseObject.g_Map.Clear();
        }

        [Fact]
        public void UninitHYSYSLeavesANewTreeAndANullTreeDoesNothing()
        {
            HYSYSBaseObject.g_Map.Clear();
            HYSYSHelper helper = new HYSYSHelper();
            helper._HYSYSTree._PFDObject.HYSYSMixers.Add(new HYSYSMixer { UID = "M1" });
            HYSYSTree old = helper._HYSYSTree;

            // UninitHYSYS replaces _HYSYSTree with a new instance, so the mixer added above is not
            // in it.
            helper.UninitHYSYS();
            Assert.NotSame(old, helper._HYSYSTree);
            Assert.Empty(helper._HYSYSTree._PFDObject.HYSYSMixers);

            // A null root makes no default package and traces nothing.
            string log = TraceLog.Capture(() => helper.SetP2Tree(null));
            Assert.Null(helper._HYSYSTree._BasicManager.Packages);
            Assert.Equal(string.Empty, log);
        }
    }
}
