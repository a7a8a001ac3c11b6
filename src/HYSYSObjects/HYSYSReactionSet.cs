using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A reaction set
    /// </summary>
    public class HYSYSReactionSet : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set the set's name in the case
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reactions of the set, in the order of their slots
        /// </summary>
        public List<HYSYSReaction> HYSYSReactions
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSReactionSet()
        {
            this.HYSYSReactions = new List<HYSYSReaction>();
        }
    }
}
