namespace HYSYSObjects
{
    /// <summary>
    /// One fluid package of the case
    /// </summary>
    public class HYSYSFluidPackage
    {
        /// <summary>
        /// Get or set the package's name in the case
        /// </summary>
        public string FluidPackageName
        {
            get;
            set;
        }
    }
}
