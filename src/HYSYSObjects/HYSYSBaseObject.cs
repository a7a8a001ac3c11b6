using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// Base of every object of the HYSYS tree.
    /// </summary>
    public class HYSYSBaseObject
    {
        /// <summary>
        /// Every converted object, under its key ("UNITOPERATION\UID", "FluidPackages", ...).
        /// </summary>
        public static Dictionary<string, HYSYSBaseObject> g_Map = new Dictionary<string, HYSYSBaseObject>();

        /// <summary>
        /// Get or set the object's name in the case
        /// </summary>
        public string UID
        {
            get;
            set;
        }
    }
}
