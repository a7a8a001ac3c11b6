// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;
using System.Linq;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// The flowsheet inside a column: its operations and streams, its specifications, and the
    /// pump-arounds and side columns that the attachments made on its tray sections stand for.
    /// </summary>
    public class ColumnFlowsheet : Flowsheet
    {
        private readonly Dictionary<object, ColumnUserPumpAround> _PumpArounds = new Dictionary<object, ColumnUserPumpAround>();
        private readonly Dictionary<object, ColumnUserSideStripper> _SideStrippers = new Dictionary<object, ColumnUserSideStripper>();
        private readonly Dictionary<object, ColumnUserSideRectifier> _SideRectifiers = new Dictionary<object, ColumnUserSideRectifier>();

        public ColumnSpecifications Specifications { get; set; }

        /// <summary>
        /// Nothing is solved here: unknown (-32767) unless a test sets it.
        /// </summary>
        public int DegreesOfFreedom { get; set; }

        public ColumnFlowsheet()
        {
            Specifications = new ColumnSpecifications();
            DegreesOfFreedom = (int)Variable.Empty;
        }

        /// <summary>
        /// One pump-around for each stream returned to a tray section (":Stream.504.n") that the
        /// same section draws (":MaterialStream.505/506/507.n") or that leaves a heater or cooler
        /// (":MaterialStream.401"), in the order they were returned.
        /// </summary>
        public HysysCollection LiquidPumpArounds
        {
            get
            {
                List<HysysObject> pumpArounds = new List<HysysObject>();
                foreach (TraySection section in OperationList.OfType<TraySection>())
                {
                    foreach (KeyValuePair<string, object> ret in section.Attached.Where(a => a.Key.StartsWith(":Stream.504.") && a.Value is ProcessStream).ToList())
                    {
                        bool drawn = section.Attached.Any(a => a.Value == ret.Value && (a.Key.StartsWith(":MaterialStream.505.") || a.Key.StartsWith(":MaterialStream.506.") || a.Key.StartsWith(":MaterialStream.507.")));
                        bool exchanged = OperationList.Any(op => op.Attached.ContainsKey(":MaterialStream.401") && op.Attached[":MaterialStream.401"] == ret.Value);
                        if (drawn || exchanged)
                        {
                            if (!_PumpArounds.ContainsKey(ret.Value))
                            {
                                _PumpArounds[ret.Value] = new ColumnUserPumpAround();
                            }
                            pumpArounds.Add(_PumpArounds[ret.Value]);
                        }
                    }
                }
                return new HysysCollection(pumpArounds);
            }
        }

        /// <summary>
        /// The streams attached to its tray sections under those prefixes that nothing else in
        /// the column flowsheet holds: the streams that cross its boundary, not those that join
        /// two of its parts (a pump-around, a side column's feed or return).
        /// </summary>
        public IEnumerable<HysysObject> Boundary(params string[] prefixes)
        {
            List<TraySection> sections = OperationList.OfType<TraySection>().ToList();
            List<object> held = OperationList.SelectMany(op => op.Attached.Values).ToList();
            held.AddRange(sections.SelectMany(s => new object[] { s.VapourFeedStream, s.LiquidFeedStream, s.VapourProductStream, s.LiquidProductStream }));
            return sections.SelectMany(s => s.Attached.Where(a => prefixes.Any(p => a.Key.StartsWith(p))).Select(a => a.Value))
                .OfType<ProcessStream>().Where(stream => held.Count(h => h == stream) == 1).ToList();
        }

        /// <summary>
        /// One side stripper for each tray section flagged 1 at ":ExtraData.500.1".
        /// </summary>
        public HysysCollection SideStrippers
        {
            get { return new HysysCollection(SideColumns(1, _SideStrippers).Cast<HysysObject>().ToList()); }
        }

        /// <summary>
        /// One side rectifier for each tray section flagged 2 at ":ExtraData.500.1".
        /// </summary>
        public HysysCollection SideRectifiers
        {
            get { return new HysysCollection(SideColumns(2, _SideRectifiers).Cast<HysysObject>().ToList()); }
        }

        private IEnumerable<T> SideColumns<T>(double flag, Dictionary<object, T> made) where T : new()
        {
            foreach (TraySection section in OperationList.OfType<TraySection>().Where(s => s.Variables.ContainsKey(":ExtraData.500.1") && s.Variables[":ExtraData.500.1"].Number == flag))
            {
                if (!made.ContainsKey(section))
                {
                    made[section] = new T();
                }
                yield return made[section];
            }
        }
    }

    /// <summary>
    /// A column flowsheet's specifications: Add makes a ColumnSpecification of any type code.
    /// </summary>
    public class ColumnSpecifications : HysysCollection
    {
        protected override HysysObject Create(string type)
        {
            return new ColumnSpecification();
        }

        public void RemoveAll()
        {
            Items.Clear();
        }
    }

    public class ColumnSpecification : HysysObject
    {
        public bool IsActive { get; set; }
        public bool IsUsedAsEstimate { get; set; }
    }

    public class ColumnUserPumpAround : HysysObject
    {
    }

    public class ColumnUserSideStripper : HysysObject
    {
    }

    public class ColumnUserSideRectifier : HysysObject
    {
    }
}
