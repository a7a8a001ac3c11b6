// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System;
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// The basis's reaction package manager: its reaction sets and its reactions.
    /// </summary>
    public class ReactionPackageManager : HysysObject
    {
        public ReactionSets ReactionSets { get; set; }
        public Reactions Reactions { get; set; }

        public ReactionPackageManager()
        {
            ReactionSets = new ReactionSets();
            Reactions = new Reactions();
        }
    }

    public class ReactionSets : HysysCollection
    {
    }

    /// <summary>
    /// The reactions: each type code makes its reaction class.
    /// </summary>
    public class Reactions : HysysCollection
    {
        public static readonly Dictionary<string, Func<HysysObject>> Types = new Dictionary<string, Func<HysysObject>>(StringComparer.OrdinalIgnoreCase)
        {
            { "ConversionRxn", () => new ConversionReaction() },
            { "EquilibriumRxn", () => new EquilibriumReaction() },
            { "KineticRxn", () => new KineticReaction() },
        };

        protected override HysysObject Create(string type)
        {
            Func<HysysObject> make;
            return Types.TryGetValue(type, out make) ? make() : new HysysObject();
        }
    }

    public class ConversionReaction : HysysObject
    {
    }

    public class EquilibriumReaction : HysysObject
    {
    }

    public class KineticReaction : HysysObject
    {
    }
}
