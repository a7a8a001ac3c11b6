using System.Collections.Generic;

namespace P2Objects
{
    /// <summary>
    /// The source model's thermodynamic method keys and the HYSYS property packages they become.
    /// </summary>
    public static class P2ToHYSYSThomoMap
    {
        /// <summary>
        /// The activity methods whose property data is imported through the external property
        /// programs, with the HYSYS property package each stands for.
        /// </summary>
        public static Dictionary<string, string> ActivityProperties = new Dictionary<string, string>
        {
            { "NRTL", "NRTL" },
            { "UNIQUAC", "UNIQUAC" },
            { "WILSON", "Wilson" },
        };
    }
}
