// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System;
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// The case's utilities: each one made on Add from its type code.
    /// </summary>
    public class UtilityObjects : HysysCollection
    {
        /// <summary>
        /// The class made for each type code; any other code makes a plain object.
        /// </summary>
        public static readonly Dictionary<string, Func<HysysObject>> Types = new Dictionary<string, Func<HysysObject>>(StringComparer.OrdinalIgnoreCase)
        {
            { "EnvelopeUtilityObject", () => new EnvelopeUtility() },
            { "HydrateUtilityObject", () => new HydrateUtility() },
            { "PropertyTableObject", () => new PropertyTable() },
            { "DepressuringUtilityObject", () => new DepressuringUtility() },
            { "TraySizingUtilityObject", () => new TraySizingUtility() },
        };

        protected override HysysObject Create(string type)
        {
            Func<HysysObject> make;
            return Types.TryGetValue(type, out make) ? make() : new HysysObject();
        }
    }
}
