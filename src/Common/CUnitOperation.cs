namespace Common
{
    /// <summary>
    /// Keywords of unit operation properties and identifications, as the property names start
    /// (upper case).
    /// </summary>
    public static class CUnitOperation
    {
        public const string TEMPERATURE = "TEMP";
        public const string PRESSURE = "PRES";
        public const string DUTY = "DUTY";
        public const string WORK = "WORK";
        public const string RATE = "RATE";
        public const string FRACTION = "FRAC";
        public const string REFLUX = "REFL";
        public const string STREAM = "STRE";
        public const string COLUMN = "COLUMN";
        public const string SIDESTRIPPER = "SIDESTRIPPER";
        public const string SIDERECTIFIER = "SIDERECTIFIER";
        public const string LNGHEATEXCHANGER = "LNG Heat Exchanger";
    }
}
