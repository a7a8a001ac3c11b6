using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A depressuring utility
    /// </summary>
    public class HYSYSDerpessureUtility : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the name of the stream being depressured
        /// </summary>
        public string StreamName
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
        public HYSYSDerpessureUtility()
        {
            this.ConvertNotes = new List<string>();
        }
    }
}
