using System;
using System.Collections.Generic;

namespace P2Objects
{
    /// <summary>
    /// The source model's component list, with each component's HYSYS name. The one made last is
    /// the model's list (P2BaseObject.g_Map[Categories.Component]).
    /// </summary>
    public class P2Component : P2BaseObject
    {
        /// <summary>
        /// Get or set the components' IDs in the source model, in the model's order
        /// </summary>
        public List<string> Components
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set each component's HYSYS name, by its ID in the source model
        /// </summary>
        public Dictionary<string, string> HYSYSNames
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the assay of the source model's components
        /// </summary>
        public P2Assay ASSAY
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function: the new list becomes the model's list.
        /// </summary>
        public P2Component()
        {
            this.Components = new List<string>();
            this.HYSYSNames = new Dictionary<string, string>();
            g_Map[Categories.Component] = this;
        }

        /// <summary>
        /// The model's component list; null when there is none.
        /// </summary>
        private static P2Component GetModelComponents()
        {
            P2BaseObject obj;
            return g_Map.TryGetValue(Categories.Component, out obj) ? obj as P2Component : null;
        }

        /// <summary>
        /// The IDs of the source model's components, in the model's order; null when the model
        /// has no component list.
        /// </summary>
        public static List<string> GetAllComponents()
        {
            P2Component comps = GetModelComponents();
            return comps == null ? null : comps.Components;
        }

        /// <summary>
        /// The HYSYS name of the source model's component at that position.
        /// </summary>
        /// <param name="oneBasedIndex">the component's one-based position in the model</param>
        /// <returns>the name; null when there is no such component or it has no HYSYS name</returns>
        public static string GetHYSYSCompName(int oneBasedIndex)
        {
            P2Component comps = GetModelComponents();
            if (comps == null || oneBasedIndex < 1 || oneBasedIndex > comps.Components.Count)
            {
                return null;
            }

            string name;
            return comps.HYSYSNames.TryGetValue(comps.Components[oneBasedIndex - 1], out name) ? name : null;
        }

        /// <summary>
        /// The source model's name of the component whose HYSYS name is given, which is the
        /// name the case holds when the properties come from the source model; the name itself
        /// when no component has it.
        /// </summary>
        public static string GetPlusCompNameFromHYSYS(string hysysCompName)
        {
            P2Component comps = GetModelComponents();
            if (comps == null)
            {
                return hysysCompName;
            }

            foreach (KeyValuePair<string, string> comp in comps.HYSYSNames)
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
