using Common;
using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// Base of the unit operations: fluid package, streams and convert notes.
    /// </summary>
    public class HYSYSUnitOperationBase : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the fluid package name
        /// </summary>
        public string FluidPackage
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the inlet stream names
        /// </summary>
        public List<string> InletStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the outlet stream names
        /// </summary>
        public List<string> OutletStreams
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
        /// Get or set the global defines that drive this operation's properties
        /// </summary>
        public List<DEFINE> GlobalDefine
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSUnitOperationBase()
        {
            this.GlobalDefine = new List<DEFINE>();
            this.InletStreams = new List<string>();
            this.OutletStreams = new List<string>();
            this.ConvertNotes = new List<string>();
        }
    }
}
