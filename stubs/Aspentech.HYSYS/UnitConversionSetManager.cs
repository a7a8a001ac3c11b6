// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// The kinds of units the code asks the display unit of.
    /// </summary>
    public enum UnitConversionType_enum
    {
        Cv,
        DeltaPressure,
        DeltaT,
        Dim,
        Length,
        LiquidVol,
        MassFlow,
        MolarFlow,
        Power,
        Pressure,
        StdLiqVolFlow,
        VolumeFlow,
        aspen_BTU_F_hour_ft2,
        aspen_HyStar_EnergyFac,
        aspen_NOX_Winter,
    }

    /// <summary>
    /// The unit sets by kind, made on first use; a test sets their display units.
    /// </summary>
    public class UnitConversionSetManager : HysysObject
    {
        public Dictionary<UnitConversionType_enum, UnitConversionSet> Sets = new Dictionary<UnitConversionType_enum, UnitConversionSet>();

        public UnitConversionSet GetUnitConversionSet(UnitConversionType_enum type)
        {
            UnitConversionSet set;
            if (!Sets.TryGetValue(type, out set))
            {
                set = new UnitConversionSet();
                Sets[type] = set;
            }
            return set;
        }
    }

    /// <summary>
    /// The units of one kind: the one shown (its name is the unit, "" until a test sets it).
    /// </summary>
    public class UnitConversionSet : HysysObject
    {
        public HysysObject CurrentDisplayUnit = new HysysObject { name = "" };
    }
}
