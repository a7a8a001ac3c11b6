// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System;
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// The oil manager of the basis: assays, blends, correlation sets and user properties.
    /// </summary>
    public class OilManager : HysysObject
    {
        public Assays Assays { get; set; }
        public Blends Blends { get; set; }
        public CorrelationSets CorrelationSets { get; set; }
        public UserProperties UserProperties { get; set; }

        public OilManager()
        {
            Assays = new Assays();
            Blends = new Blends();
            CorrelationSets = new CorrelationSets();
            UserProperties = new UserProperties();
        }
    }

    /// <summary>
    /// The assays, made by their type code.
    /// </summary>
    public class Assays : HysysCollection
    {
        public static readonly Dictionary<string, Func<HysysObject>> Types = new Dictionary<string, Func<HysysObject>>(StringComparer.OrdinalIgnoreCase)
        {
            { "TBP", () => new AssayTBP() },
            { "D86", () => new AssayD86() },
            { "D1160", () => new AssayD86_D1160() },
            { "ASTMD2887", () => new AssayASTM_D2887() },
        };

        protected override HysysObject Create(string type)
        {
            Func<HysysObject> make;
            return Types.TryGetValue(type, out make) ? make() : new Assay();
        }
    }

    public class Blends : HysysCollection
    {
        protected override HysysObject Create(string type)
        {
            return new Blend();
        }
    }

    public class CorrelationSets : HysysCollection
    {
        protected override HysysObject Create(string type)
        {
            return new CorrelationSet();
        }
    }

    public class UserProperties : HysysCollection
    {
        protected override HysysObject Create(string type)
        {
            return new UserProperty();
        }
    }
}
