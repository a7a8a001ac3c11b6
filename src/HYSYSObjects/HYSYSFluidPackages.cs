using System;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// The fluid packages of the case
    /// </summary>
    public class HYSYSFluidPackages : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the name of the default fluid package
        /// </summary>
        public string DefaultMehodeName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the equation-of-state fluid packages
        /// </summary>
        public List<HYSYSFluidPackage> EOSFluidPackages
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the activity-model fluid packages
        /// </summary>
        public List<HYSYSFluidPackage> ActivityFluidPackages
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the source model's input lines that the external property programs turn
        /// into an imported fluid package
        /// </summary>
        public List<string> StringsForAspenPlus
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether an activity property is imported through the external programs
        /// </summary>
        public bool HasAspenPlusActivityProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether an equation-of-state property is imported through the external
        /// programs
        /// </summary>
        public bool IsEOSUsingAspenPlus
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSFluidPackages()
        {
            this.EOSFluidPackages = new List<HYSYSFluidPackage>();
            this.ActivityFluidPackages = new List<HYSYSFluidPackage>();
        }

        /// <summary>
        /// The HYSYS property package key ("AcidGasPkg", ...) of the fluid package that has that
        /// name in the case, read from the converted fluid packages (g_Map["FluidPackages"]).
        /// </summary>
        /// <param name="packageName">the fluid package's name in the case</param>
        /// <returns>the key; empty when no converted package has that name</returns>
        public static string GetThermoKeyByPackageName(string packageName)
        {
            HYSYSBaseObject obj;
            HYSYSFluidPackages packages = g_Map.TryGetValue("FluidPackages", out obj) ? obj as HYSYSFluidPackages : null;
            if (packages == null)
            {
                return string.Empty;
            }

            List<HYSYSFluidPackage> all = new List<HYSYSFluidPackage>();
            all.AddRange(packages.EOSFluidPackages);
            all.AddRange(packages.ActivityFluidPackages);
            foreach (HYSYSFluidPackage package in all)
            {
                if (string.Equals(package.FluidPackageName, packageName, StringComparison.OrdinalIgnoreCase))
                {
                    return package.ThomoKey;
                }
            }

            return string.Empty;
        }
    }
}
