// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System;
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// A tray sizing utility ("TraySizingUtilityObject").
    /// </summary>
    public class TraySizingUtility : HysysObject
    {
    }

    /// <summary>
    /// The case's utilities: Add makes the class of the type code, or a plain object.
    /// </summary>
    public class UtilityObjects : HysysCollection
    {
        public static readonly Dictionary<string, Func<HysysObject>> Types = new Dictionary<string, Func<HysysObject>>(StringComparer.OrdinalIgnoreCase)
        {
            { "TraySizingUtilityObject", () => new TraySizingUtility() },
        };

        protected override HysysObject Create(string type)
        {
            Func<HysysObject> make;
            return Types.TryGetValue(type, out make) ? make() : new HysysObject();
        }
    }
}
