namespace HYSYSHelper
{
    /// <summary>
    /// HYSYSTree Express the hysys design file  as tree construction
    /// </summary>
    public class HYSYSTree
    {
        /// <summary>
        /// Get or Sets the basic manager 
        /// </summary>
        public BasicManager _BasicManager
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the PFD object
        /// </summary>
        public PFDObject _PFDObject
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSTree()
        {
            this._BasicManager = new BasicManager();
            this._PFDObject = new PFDObject();
        }
    }
}
