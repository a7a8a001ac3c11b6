using System;
using System.Collections.Generic;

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
    }
}
