using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A hydrate utility
    /// </summary>
    public class HYSYSHydrateUtility : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the name of the stream checked for hydrates
        /// </summary>
        public string StreamName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure the hydrate is computed at; null when not given
        /// </summary>
        public DoubleValue InitPressure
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
        public HYSYSHydrateUtility()
        {
            this.ConvertNotes = new List<string>();
        }
    }
}
