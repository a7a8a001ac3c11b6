/*
 * Builds a small flowsheet by hand: two feeds into a mixer, then a valve, then a flash separator.
 * It wraps these objects in a two-level tree of ExampleNode and passes the tree to
 * HYSYSHelper.SetP2Tree. It then prints the fluid package name, the mixers, valves, separators and
 * streams, and the recycle count found in the helper's PFD object. Last, it writes the mixer into
 * a new SimulationCaseClass with HYSYSMixerConverter and prints each operation with the items
 * attached to it.
 */
using System;
using System.Linq;
using Aspentech.HYSYS;
using Common;
using HYSYSObjects;
using P2Objects;

namespace Example
{
    /// <summary>
    /// A node of the source model's tree: it stands in for the model's reader, handing its
    /// objects over when converted.
    /// </summary>
    public class ExampleNode : P2BaseObject
    {
        /// <summary>
        /// Stays null unless set; the root node below never sets it, so its Convert2HYSYSObj
        /// returns null.
        /// </summary>
        public HYSYSBaseObject[] Objects;

        public override HYSYSBaseObject[] Convert2HYSYSObj()
        {
            return Objects;
        }
    }

    public static class Program
    {
        /// <summary>
        /// Records the connection by name on both ends: Stream("MIXED", mixer, valve) adds "MIXED"
        /// to mixer.OutletStreams and to valve.InletStreams. A null end is skipped, which makes the
        /// stream a feed or a product.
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

        public static void Main()
        {
            // Two feeds, a mixer, a valve and a flash tank.
            HYSYSMixer mixer = new HYSYSMixer { UID = "MIX1" };
            HYSYSValve valve = new HYSYSValve { UID = "VLV1" };
            HYSYSSeparator flash = new HYSYSSeparator { UID = "FLASH1" };
            // Feeds have no source; temperature and pressure are set after the stream is made.
            HYSYSStream feed1 = Stream("FEED1", null, mixer);
            feed1.Temp = new DoubleValue("C", 25);
            feed1.Pressure = new DoubleValue("kPa", 1000);
            HYSYSStream feed2 = Stream("FEED2", null, mixer);
            feed2.Temp = new DoubleValue("C", 80);
            feed2.Pressure = new DoubleValue("kPa", 1200);

            // The root carries no objects of its own; its two children hold the operations and the
            // streams.
            ExampleNode tree = new ExampleNode();
            tree.Children.Add(new ExampleNode { Objects = new HYSYSBaseObject[] { mixer, valve, flash } });
            // The Stream calls in this initializer run before SetP2Tree, so the mixer, valve and
            // flash already list every inlet and outlet name when the helper reads the tree.
            tree.Children.Add(new ExampleNode
            {
                Objects = new HYSYSBaseObject[]
                {
                    feed1, feed2, Stream("MIXED", mixer, valve), Stream("LETDOWN", valve, flash),
                    Stream("VAPOUR", flash, null), Stream("LIQUID", flash, null),
                }
            });

            HYSYSHelper.HYSYSHelper helper = new HYSYSHelper.HYSYSHelper();
            helper.SetP2Tree(tree);

            HYSYSHelper.PFDObject pfd = helper._HYSYSTree._PFDObject;
            Console.WriteLine("HYSYS tree:");
            Console.WriteLine("  fluid package: " + helper._HYSYSTree._BasicManager.Packages.DefaultMehodeName);
            Console.WriteLine("  mixers: " + string.Join(", ", pfd.HYSYSMixers.Select(m => m.UID)));
            Console.WriteLine("  valves: " + string.Join(", ", pfd.HYSYSValves.Select(v => v.UID)));
            Console.WriteLine("  separators: " + string.Join(", ", pfd.HysysSeparators.Select(s => s.UID)));
            Console.WriteLine("  streams: " + string.Join(", ", pfd.Streams.Select(s => s.Stream)));
            Console.WriteLine("  recycles: " + pfd.HYSYSRecycles.Count);

            // The mixer written into a stand-in case, as SetHYSYSCase writes each mixer.
            SimulationCaseClass simCase = new SimulationCaseClass();
            // The new converter object is discarded; its effect is what it writes into simCase.
            new HYSYSHelper.HYSYSMixerConverter(simCase, mixer);
            Console.WriteLine("Stand-in case:");
            foreach (HysysObject op in simCase.Flowsheet.OperationList)
            {
                Console.WriteLine("  " + op.TypeName + " " + op.name);
                foreach (var attached in op.Attached)
                {
                    // A stream attachment prints its name; any other value prints as text, and a
                    // null value prints as empty.
                    HysysObject stream = attached.Value as HysysObject;
                    Console.WriteLine("    " + attached.Key + " " + (stream != null ? stream.name : "" + attached.Value));
                }
            }
        }
    }
}
