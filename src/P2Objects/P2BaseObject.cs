using System.Collections.Generic;
using HYSYSObjects;

namespace P2Objects
{
    /// <summary>
    /// A node of the source model's tree. The reader's node classes derive from it and turn
    /// themselves into HYSYS objects.
    /// </summary>
    public class P2BaseObject
    {
        /// <summary>
        /// The tree's nodes that the converters look up by their kind (title, components, ...).
        /// </summary>
        public static Dictionary<Categories, P2BaseObject> g_Map = new Dictionary<Categories, P2BaseObject>();

        /// <summary>
        /// Get or set the full name of the source model's input file
        /// </summary>
        public static string P2InputFileName = string.Empty;

        /// <summary>
        /// Get or set the node's ID in the source model
        /// </summary>
        public string UID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the node has been converted
        /// </summary>
        public bool IsConverted
        {
            get;
            set;
        }

        /// <summary>
        /// Get the child nodes
        /// </summary>
        public List<P2BaseObject> Children
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public P2BaseObject()
        {
            this.Children = new List<P2BaseObject>();
        }

        /// <summary>
        /// Turns the node into the HYSYS objects it stands for; a node that stands for none
        /// (a folder of the tree) returns null.
        /// </summary>
        public virtual HYSYSBaseObject[] Convert2HYSYSObj()
        {
            return null;
        }

        /// <summary>
        /// Marks the node as converted.
        /// </summary>
        public virtual void SetConvertStatus()
        {
            this.IsConverted = true;
        }
    }
}
