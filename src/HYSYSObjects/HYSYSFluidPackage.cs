using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// One fluid package: the source model's thermo method and the simulator's property package
    /// it becomes.
    /// </summary>
    public class HYSYSFluidPackage
    {
        /// <summary>
        /// Get or set the source model's method key
        /// </summary>
        public string Pro2Key
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the package is an activity (liquid model) package
        /// </summary>
        public bool IsActivity
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the package is the default one
        /// </summary>
        public bool IsDefault
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the simulator's property package name
        /// </summary>
        public string ThomoKey
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the enthalpy method ("LK") with its phase qualifier ("L", "V")
        /// </summary>
        public QualifierValue Enthalpy
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid density method ("RACKETT")
        /// </summary>
        public QualifierValue Density
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the package's name in the case
        /// </summary>
        public string FluidPackageName
        {
            get;
            set;
        }

        /// <summary>
        /// Get the notes written while converting
        /// </summary>
        public List<string> ConvertNotes
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSFluidPackage(string pro2Key, bool isActivity, bool isDefault, string thomoKey, QualifierValue enthalpy, QualifierValue density, string fluidPackageName)
        {
            this.Pro2Key = pro2Key;
            this.IsActivity = isActivity;
            this.IsDefault = isDefault;
            this.ThomoKey = thomoKey;
            this.Enthalpy = enthalpy;
            this.Density = density;
            this.FluidPackageName = fluidPackageName;
            this.ConvertNotes = new List<string>();
        }
    }
}
