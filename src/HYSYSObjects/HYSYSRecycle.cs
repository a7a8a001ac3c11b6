using System.Collections.Generic;

namespace HYSYSObjects
{
    /// <summary>
    /// A recycle: its first inlet and first outlet stream are joined
    /// </summary>
    public class HYSYSRecycle : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get the objects made by the converter for this recycle (the recycle at a tear stream)
        /// </summary>
        public List<HYSYSBaseObject> CreateStreams
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSRecycle()
        {
            this.CreateStreams = new List<HYSYSBaseObject>();
        }

        /// <summary>
        /// Keeps the objects made by the converter for this recycle.
        /// </summary>
        /// <param name="createdObjects">the objects made</param>
        public void SetCreateStreams(List<HYSYSBaseObject> createdObjects)
        {
            this.CreateStreams = createdObjects;
        }
    }
}
