// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// A named collection. Names arrives as an object holding string[], as over COM.
    /// </summary>
    public class HysysCollection : HysysObject, IEnumerable
    {
        public List<HysysObject> Items;

        public HysysCollection()
            : this(new List<HysysObject>())
        {
        }

        public HysysCollection(List<HysysObject> items)
        {
            Items = items;
        }

        protected virtual IEnumerable<HysysObject> Visible
        {
            get { return Items; }
        }

        public object Names
        {
            get { return Visible.Select(i => i.name).ToArray(); }
        }

        public int Count
        {
            get { return Visible.Count(); }
        }

        /// <summary>
        /// An item by its name or its index.
        /// </summary>
        public object this[object index]
        {
            get
            {
                if (index is int)
                {
                    return Visible.ElementAt((int)index);
                }
                return Visible.FirstOrDefault(i => i.name == (string)index);
            }
        }

        public int get_index(string name)
        {
            return Visible.ToList().FindIndex(i => i.name == name);
        }

        /// <summary>
        /// Makes the object of that type code, names it and keeps it.
        /// </summary>
        public virtual object Add(string name, object type)
        {
            HysysObject item = Create(type as string ?? "");
            item.name = name;
            item.TypeName = type as string ?? "";
            item.Owner = Owner;
            Items.Add(item);
            return item;
        }

        protected virtual HysysObject Create(string type)
        {
            return new HysysObject();
        }

        /// <summary>
        /// Adds an object of no type code (a stream) by its name.
        /// </summary>
        public object Add(string name)
        {
            return Add(name, null);
        }

        public void Remove(object index)
        {
            HysysObject item = this[index] as HysysObject;
            if (item != null)
            {
                Items.Remove(item);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return Visible.GetEnumerator();
        }
    }

    public class Streams : HysysCollection
    {
        public Streams(List<HysysObject> items)
            : base(items)
        {
        }

        /// <summary>
        /// A new stream has its flowsheet's fluid package.
        /// </summary>
        protected override HysysObject Create(string type)
        {
            Flowsheet flowsheet = Owner as Flowsheet;
            return new ProcessStream { FluidPackage = flowsheet == null ? null : flowsheet.FluidPackage };
        }
    }

    /// <summary>
    /// The operations of a flowsheet, all of them or those of one type code or class (a
    /// "DistillationObject" is a "ColumnOp").
    /// </summary>
    public class Operations : HysysCollection
    {
        /// <summary>
        /// The class made for each type code; any other code makes a plain object.
        /// </summary>
        public static readonly Dictionary<string, Func<HysysObject>> Types = new Dictionary<string, Func<HysysObject>>(StringComparer.OrdinalIgnoreCase)
        {
            { "RecycleObject", () => new Recycle() },
            { "ConversionReactorOp", () => new ConversionReactor() },
            { "EquilibriumReactorOp", () => new EquilibriumReactor() },
            { "GibbsReactorOp", () => new GibbsReactor() },
            { "KineticReactorOp", () => new KineticReactor() },
            { "PFReactorOp", () => new PFReactor() },
            { "DistillationObject", () => new ColumnOp() },
            { "LiqLiqExtractorObject", () => new ColumnOp() },
            { "TraySectionObject", () => new TraySection() },
            { "TotalCondenserObject", () => new Condenser() },
            { "PartialCondenserObject", () => new Condenser() },
            { "Condenser3OpObject", () => new Condenser() },
            { "BPReboilerObject", () => new Reboiler() },
            { "HeaterOpObject", () => new HeaterOp() },
            { "CoolerOpObject", () => new CoolerOp() },
            { "FlashTankObject", () => new Separator() },
            { "HeatExOpObject", () => new HeatExchanger() },
            { "LngOpObject", () => new LngOp() },
            { "AirCoolerOpObject", () => new AirCoolerOp() },
            { "DynamicFiredHeaterOpObject", () => new FiredHeater() },
            { "Sep3OpObject", () => new Separator() },
            { "FractOpObject", () => new FractOp() },
            { "PipeSegObject", () => new PipeSegment() },
            { "SpreadSheetOpObject", () => new SpreadsheetOp() },
            { "MixerOpObject", () => new MixerOp() },
            { "TeeOpObject", () => new TeeOp() },
            { "ValveOpObject", () => new Valve() },
            { "PumpOpObject", () => new PumpOp() },
            { "CompressorObject", () => new CompressOp() },
            { "ExpandOp", () => new ExpandOp() },
            { "StreamCutterOp", () => new StreamCutterOp() },
            { "SetOpObject", () => new SetOp() },
        };

        private readonly string _Type;

        public Operations(List<HysysObject> items, string type)
            : base(items)
        {
            _Type = type;
        }

        protected override IEnumerable<HysysObject> Visible
        {
            get { return string.IsNullOrEmpty(_Type) ? Items : Items.Where(i => string.Equals(i.TypeName, _Type, StringComparison.OrdinalIgnoreCase) || i.GetType().Name == _Type); }
        }

        protected override HysysObject Create(string type)
        {
            Func<HysysObject> make;
            return Types.TryGetValue(type, out make) ? make() : new HysysObject();
        }
    }

    /// <summary>
    /// The flowsheet's Operations property: indexed by type code, or added to directly.
    /// </summary>
    public class FlowsheetOperations
    {
        private readonly Flowsheet _Owner;

        public FlowsheetOperations(Flowsheet owner)
        {
            _Owner = owner;
        }

        public Operations this[object type]
        {
            get { return _Owner.get_Operations(type); }
        }

        public object Add(string name, object type)
        {
            return _Owner.get_Operations(type).Add(name, type);
        }
    }
}
