using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// The components of the case
    /// </summary>
    public partial class HYSYSComponent : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the library components, by their HYSYS names
        /// </summary>
        public List<string> TraditionalComponents
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the components that use the same library component as another one, by
        /// their index in the source model; each is added as a hypothetical copy
        /// </summary>
        public Dictionary<int, ReNameLibComponent> DuplicateNamedLibComp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the non-library components, made as hypothetical components
        /// </summary>
        public List<HYSYSNoLibrary> NoLibraries
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the petroleum components, made as hypothetical components
        /// </summary>
        public List<HYSYSPetrol> Petroleums
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the assays
        /// </summary>
        public List<HYSYSAssay> Assays
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the blends of the assays into feed streams
        /// </summary>
        public List<HYSYSBlend> Blends
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSComponent()
        {
            this.TraditionalComponents = new List<string>();
        }

        /// <summary>
        /// The names of the non-library and petroleum components.
        /// </summary>
        /// <returns>the names, non-library ones first</returns>
        public List<string> GetNoLibAndPetrolNames()
        {
            List<string> names = new List<string>();
            if (this.NoLibraries != null)
            {
                foreach (HYSYSNoLibrary item in this.NoLibraries)
                {
                    names.Add(item.Name);
                }
            }

            if (this.Petroleums != null)
            {
                foreach (HYSYSPetrol item in this.Petroleums)
                {
                    names.Add(item.Name);
                }
            }

            return names;
        }
    }
}
