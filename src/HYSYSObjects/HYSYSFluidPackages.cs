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
        /// Get or set the equation of state packages
        /// </summary>
        public List<HYSYSFluidPackage> EOSFluidPackages
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the activity model packages
        /// </summary>
        public List<HYSYSFluidPackage> ActivityFluidPackages
        {
            get;
            set;
        }

        /// <summary>
        /// The name in the case of the fluid package that a unit's method names: the package of
        /// the converted packages (g_Map["FluidPackages"]) of that name; empty when none has it.
        /// </summary>
        public static string GetMethodName(string method)
        {
            HYSYSBaseObject obj;
            HYSYSFluidPackages packages = HYSYSBaseObject.g_Map.TryGetValue("FluidPackages", out obj) ? obj as HYSYSFluidPackages : null;
            if (packages == null || string.IsNullOrEmpty(method))
            {
                return string.Empty;
            }
            foreach (List<HYSYSFluidPackage> list in new[] { packages.EOSFluidPackages, packages.ActivityFluidPackages })
            {
                if (list == null)
                {
                    continue;
                }
                foreach (HYSYSFluidPackage package in list)
                {
                    if (string.Equals(package.FluidPackageName, method.Trim(), StringComparison.OrdinalIgnoreCase))
                    {
                        return package.FluidPackageName;
                    }
                }
            }
            return string.Empty;
        }
    }
}
