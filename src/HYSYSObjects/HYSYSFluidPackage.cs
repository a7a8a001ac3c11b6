namespace HYSYSObjects
{
    /// <summary>
    /// One fluid package: the source model's thermo method and the simulator's package
    /// </summary>
    public class HYSYSFluidPackage
    {
        /// <summary>
        /// Get or set the source model's thermo keyword
        /// </summary>
        public string Pro2Key
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the simulator's property package key
        /// </summary>
        public string ThomoKey
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the package's name in the case (the source method set name)
        /// </summary>
        public string FluidPackageName
        {
            get;
            set;
        }
    }
}
