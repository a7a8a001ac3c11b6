namespace Common
{
    /// <summary>
    /// The settings that the converters read.
    /// </summary>
    public static class Options
    {
        /// <summary>
        /// Get or set whether exchangers are written as HYSYS heat exchangers (not heaters and
        /// coolers)
        /// </summary>
        public static bool IsHYSYSHeaterExchanger
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether air coolers are written as HYSYS air coolers
        /// </summary>
        public static bool IsHYSYSAirCooler
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether a reference stream is balanced through its own "_Ref" stream
        /// </summary>
        public static bool IsBalanceStreamRef
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the columns are left unsolved
        /// </summary>
        public static bool IgnoreSolvingColumn
        {
            get;
            set;
        }
    }
}
