namespace HYSYSObjects
{
    /// <summary>
    /// A pipe
    /// </summary>
    public class HYSYSPipe : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the number of segments
        /// </summary>
        public int SEGMENTSCOUNT
        {
            get;
            set;
        }
    }
}
