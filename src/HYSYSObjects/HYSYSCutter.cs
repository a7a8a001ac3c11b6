namespace HYSYSObjects
{
    /// <summary>
    /// A stream cutter between two fluid packages
    /// </summary>
    public class HYSYSCutter : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set how the outlet's state is carried over from the inlet
        /// </summary>
        public TransferBasisEnum TransferBasis
        {
            get;
            set;
        }
    }
}
