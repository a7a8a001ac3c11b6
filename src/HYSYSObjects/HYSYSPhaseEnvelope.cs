using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A phase envelope utility
    /// </summary>
    public class HYSYSPhaseEnvelope : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the name of the stream the envelope is drawn for
        /// </summary>
        public string StreamName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of points
        /// </summary>
        public int Points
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
        public HYSYSPhaseEnvelope()
        {
            this.ConvertNotes = new List<string>();
        }
    }
}
