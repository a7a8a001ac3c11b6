namespace HYSYSObjects
{
    /// <summary>
    /// One fluid package: its name in the case and its HYSYS property package
    /// </summary>
    public class HYSYSFluidPackage
    {
        /// <summary>
        /// Get or set the fluid package's name in the case
        /// </summary>
        public string FluidPackageName
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the HYSYS property package key ("SRK", "AcidGasPkg", ...)
        /// </summary>
        public string ThomoKey
        {
            get;
            set;
        }
    }
}
