using System;
using System.Collections.Generic;
using System.Linq;

namespace P2Objects
{
    /// <summary>
    /// The source model's component list, with each component's HYSYS name.
    /// </summary>
    public class P2Component : P2BaseObject
    {
        /// <summary>
        /// Get or set the components: each one's ID in the source model and its HYSYS name
        /// </summary>
        public static Dictionary<string, string> HYSYSNames = new Dictionary<string, string>();

        /// <summary>
        /// Get or set the assay of the source model's components
        /// </summary>
        public P2Assay ASSAY
        {
            get;
            set;
        }

        /// <summary>
        /// The HYSYS name of the component of that number (from 1, in the source model's order);
        /// null for a number that no component has.
        /// </summary>
        public static string GetHYSYSCompName(int index)
        {
            if (index < 1 || index > HYSYSNames.Count)
            {
                return null;
            }
            return HYSYSNames.Values.ElementAt(index - 1);
        }

        /// <summary>
        /// The source model's name of the component whose HYSYS name is given, which is the
        /// name the case holds when the properties come from the source model; the name itself
        /// when no component has it.
        /// </summary>
        public static string GetPlusCompNameFromHYSYS(string hysysCompName)
        {
            foreach (KeyValuePair<string, string> comp in HYSYSNames)
            {
                if (string.Equals(comp.Value, hysysCompName, StringComparison.OrdinalIgnoreCase))
                {
                    return comp.Key;
                }
            }
            return hysysCompName;
        }
    }
}
