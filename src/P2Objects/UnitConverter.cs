using Common;
using P2DataMapResult;

namespace P2Objects
{
    /// <summary>
    /// Brings values of the source model into the simulator's internal units (C, kPa,
    /// kgmole/s, kg/s, m3/s, kW, rpm, m, kg/m3, cP, W/m-K, dyne/cm, fractions).
    /// </summary>
    public static class UnitConverter
    {
        /// <summary>
        /// A value in a unit of the class, in the internal unit. An empty unit means the value
        /// is already internal; an unknown unit is logged and the value taken as it is.
        /// </summary>
        public static TypeUnitValue GetHysysValue(UnitClassEnum unitClass, double value, string unit)
        {
            return GetHysysValue(unitClass, value, unit, string.Empty);
        }

        /// <summary>
        /// A value in a unit of the class on a basis ("M", "W"/"WT", "LV", "GV", ...), in the
        /// internal unit; the basis is kept as the result's Type. With no basis given, the Type
        /// is the basis that a flow unit is on.
        /// </summary>
        public static TypeUnitValue GetHysysValue(UnitClassEnum unitClass, double value, string unit, string type)
        {
            string internalUnit;
            double converted = HYSYSUOMMap.ToInternal(unitClass, value, unit, type, out internalUnit);
            return new TypeUnitValue(internalUnit, string.IsNullOrEmpty(type) ? HYSYSUOMMap.GetBasis(unitClass, unit) : type, converted);
        }

        /// <summary>
        /// A value with its unit (and basis, for a TypeUnitValue) in the internal unit; null
        /// for null.
        /// </summary>
        public static TypeUnitValue GetHysysValue(UnitClassEnum unitClass, DoubleValue value)
        {
            if (value == null)
            {
                return null;
            }
            TypeUnitValue typed = value as TypeUnitValue;
            return GetHysysValue(unitClass, value.Value, value.Unit, typed == null ? string.Empty : typed.Type);
        }

        /// <summary>
        /// The internal unit that a value in that unit (or, with none, on that basis) is
        /// converted into.
        /// </summary>
        public static string GetHysysUnit(UnitClassEnum unitClass, string unit, string type)
        {
            string internalUnit;
            HYSYSUOMMap.ToInternal(unitClass, 0, unit, type, out internalUnit);
            return internalUnit;
        }

        /// <summary>
        /// A gas volume flow (standard conditions, 15 C and 1 atm) as a molar flow in kgmole/s.
        /// </summary>
        public static DoubleValue CovertGVToMV(DoubleValue value)
        {
            DoubleValue volume = HYSYSUOMMap.GetConvertedValue(UnitClassEnum.VOLUMEFLOW, value, "m3/s", "GV");
            return new DoubleValue("kgmole/s", volume.Value / HYSYSUOMMap.StdGasMolarVolume);
        }

        /// <summary>
        /// The global unit of the class that the source model's values are given in when they
        /// carry none: the internal unit.
        /// </summary>
        public static string GetP2GlobalUnit(UnitClassEnum unitClass)
        {
            return HYSYSUOMMap.GetInternalUnit(unitClass, string.Empty);
        }
    }
}
