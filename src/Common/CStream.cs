/*
 * Holds the keywords that stream property names start with, such as RATE for "RATE(WT,KG/H)".
 * Longer keywords are cut to four letters, so D1160 is "D116". Shorter ones, such as MW, API, TBP
 * and RVP, keep their full length. TEMP and PRES have the same text as CUnitOperation.TEMPERATURE
 * and PRESSURE.
 */
namespace Common
{
    /// <summary>
    /// Keywords of stream properties, as the property names start (upper case).
    /// </summary>
    public static class CStream
    {
        public const string RATE = "RATE";
        public const string FRACTION = "FRAC";
        public const string PERCENT = "PERC";
        public const string PPM = "PPM";
        public const string GRAINS = "GRAI";
        public const string TEMP = "TEMP";
        public const string PRESSURE = "PRES";
        public const string MOISTURE = "MOIS";
        public const string LFACT = "LFAC";
        public const string VFRAC = "VFRA";
        public const string WFRAC = "WFRA";
        public const string MW = "MW";
        public const string SPGR = "SPGR";
        public const string API = "API";
        public const string DENSITY = "DENS";
        public const string MOLVOL = "MOLV";
        public const string HOTVOL = "HOTV";
        public const string ENTHALPY = "ENTH";
        public const string TBP = "TBP";
        public const string D86 = "D86";
        /// <summary>
        /// Cut to four letters like the others, so it reads "D116", not "D1160".
        /// </summary>
        public const string D1160 = "D116";
        public const string RVP = "RVP";
        public const string TVP = "TVP";
        public const string VISCOSITY = "VISC";
        public const string CONDUCTIVITY = "COND";
        public const string SURFACE = "SURF";
        public const string SPROPERTY = "SPRO";
    }
}
