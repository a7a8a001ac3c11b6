using Common;
using P2DataMapResult;

namespace P2Objects
{
    /// <summary>
    /// Unit names of the source model in the simulator's spelling.
    /// </summary>
    public static class P2UOM
    {
        /// <summary>
        /// The simulator's unit of a source unit class.
        /// </summary>
        public static string TranslateToHYSYSUnit(P2Common.UnitClassEnum unitClass)
        {
            switch (unitClass)
            {
                case P2Common.UnitClassEnum.RPM:
                    return HYSYSUOMMap.GetInternalUnit(UnitClassEnum.RPM, string.Empty);
            }
            return string.Empty;
        }

        /// <summary>
        /// A source unit name ("PSIG", "KG/CM2", "KW", "DEG F") in the simulator's spelling
        /// ("psig", "kg/cm2", "kW", "F"); a name it doesn't know is logged and kept as it is.
        /// </summary>
        public static string TranslateToHYSYSUnit(string unit)
        {
            if (string.IsNullOrEmpty(unit))
            {
                return string.Empty;
            }
            foreach (UnitClassEnum unitClass in new[] { UnitClassEnum.TEMPERATURE, UnitClassEnum.PRESSURE, UnitClassEnum.FlowRate, UnitClassEnum.DUTY, UnitClassEnum.RPM, UnitClassEnum.SMALL_LENGTH, UnitClassEnum.DENSITY, UnitClassEnum.VISCOSITY, UnitClassEnum.KINEMATIC_VISCOSITY, UnitClassEnum.THERMAL_CONDUCTIVITY, UnitClassEnum.SURFACE_TENSION, UnitClassEnum.MASS_SPECIFIC_ENTHALPY, UnitClassEnum.FRACTION })
            {
                HYSYSUOMMap.Uom uom = HYSYSUOMMap.Find(unitClass, unit);
                if (uom != null)
                {
                    return uom.Name;
                }
            }
            DebugPrint.OutputDebugString(DebugLevel.HYSYSConverter, WarningLevel.Warning,
                string.Format("Unknown unit \"{0}\": it is passed on as it is.", unit));
            return unit;
        }
    }
}
