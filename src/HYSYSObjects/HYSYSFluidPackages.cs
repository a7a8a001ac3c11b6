using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// The fluid packages of the case
    /// </summary>
    public class HYSYSFluidPackages : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the names of every thermo method of the source model
        /// </summary>
        public List<string> AllPropertyNames
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the equation-of-state packages
        /// </summary>
        public List<HYSYSFluidPackage> EOSFluidPackages
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the activity packages
        /// </summary>
        public List<HYSYSFluidPackage> ActivityFluidPackages
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the name of the default package
        /// </summary>
        public string DefaultMehodeName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the default package was made because none was given
        /// </summary>
        public bool IsAtuoCreatedDefault
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether an activity method's properties come from the source model's
        /// property program
        /// </summary>
        public bool HasAspenPlusActivityProperty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the equation-of-state methods come from the source model's
        /// property program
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
            this.AllPropertyNames = new List<string>();
            this.EOSFluidPackages = new List<HYSYSFluidPackage>();
            this.ActivityFluidPackages = new List<HYSYSFluidPackage>();
        }
    }
}
