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
        /// Get or set the equation-of-state packages
        /// </summary>
        public List<HYSYSFluidPackage> EOSFluidPackages
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the activity-model packages
        /// </summary>
        public List<HYSYSFluidPackage> ActivityFluidPackages
        {
            get;
            set;
        }

        /// <summary>
        /// The name of the case's fluid package that a unit's method set name stands for: the
        /// package of that name, else the one whose source or simulator thermo key it is (its
        /// package name, or the key when it has none). Empty when the packages in
        /// g_Map["FluidPackages"] have none for it.
        /// </summary>
        public static string GetMethodName(string methodName)
        {
            HYSYSBaseObject found;
            HYSYSFluidPackages packages = null;
            if (HYSYSBaseObject.g_Map.TryGetValue("FluidPackages", out found))
            {
                packages = found as HYSYSFluidPackages;
            }
            if (packages == null || string.IsNullOrEmpty(methodName))
            {
                return string.Empty;
            }
            string name = methodName.Trim();
            List<HYSYSFluidPackage> all = new List<HYSYSFluidPackage>();
            if (packages.EOSFluidPackages != null)
            {
                all.AddRange(packages.EOSFluidPackages);
            }
            if (packages.ActivityFluidPackages != null)
            {
                all.AddRange(packages.ActivityFluidPackages);
            }
            foreach (HYSYSFluidPackage package in all)
            {
                if (string.Equals(package.FluidPackageName, name, StringComparison.OrdinalIgnoreCase))
                {
                    return package.FluidPackageName;
                }
            }
            foreach (HYSYSFluidPackage package in all)
            {
                if (string.Equals(package.Pro2Key, name, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(package.ThomoKey, name, StringComparison.OrdinalIgnoreCase))
                {
                    return string.IsNullOrEmpty(package.FluidPackageName) ? package.ThomoKey : package.FluidPackageName;
                }
            }
            return string.Empty;
        }
    }
}
