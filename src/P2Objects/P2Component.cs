using System;
using System.Collections.Generic;
using System.Linq;

namespace P2Objects
{
    /// <summary>
    /// The source model's component list, with each component's HYSYS name.
    /// </summary>
    public class P2Component
    {
        /// <summary>
        /// Get or set the components: each one's ID in the source model and its HYSYS name
        /// </summary>
        public static Dictionary<string, string> HYSYSNames = new Dictionary<string, string>();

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

        /// <summary>
        /// The HYSYS name of the source model's component at that position in the list; empty
        /// when there is none.
        /// </summary>
        public static string GetHYSYSCompName(int index)
        {
            if (index < 0 || index >= HYSYSNames.Count)
            {
                return string.Empty;
            }
            return HYSYSNames.Values.ElementAt(index);
        }
    }
}
