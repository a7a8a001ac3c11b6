/*
 * Converts numbers between the unit names found in incoming values and the simulator's internal
 * units. The static constructor fills one table per Kind with Uom entries, keyed by names passed
 * through Normalize so that case, spaces and common spellings meet the same entry. _Kinds maps
 * each UnitClassEnum to a Kind, and a class missing there is Kind.None, whose numbers pass through
 * unconverted. ToInternal brings a value to internal as value * factor + offset, and
 * GetConvertedValue leaves internal by the inverse, refusing when source and target land on
 * different internal units. Unknown units are logged and their number is kept as it is.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Common;

namespace P2DataMapResult
{
    /// <summary>
    /// The units that the simulator knows, by unit class, with their factors and offsets to its
    /// internal units (C, kPa, kgmole/s, kg/s, m3/s, kW, rpm, m, kg/m3, cP, W/m-K, dyne/cm,
    /// fractions, ...): internal = value * factor + offset.
    /// </summary>
    public static class HYSYSUOMMap
    {
        /// <summary>
        /// One unit: its name, factor and offset to its internal unit.
        /// </summary>
        internal class Uom
        {
            /// <summary>
            /// The spelling as written in the Add call, not normalized; every alias of one call
            /// points to this same object, so Name is the same whichever alias was looked up.
            /// </summary>
            public string Name;
            /// <summary>
            /// Multiplier from this unit to Internal; it is 1 for the internal unit itself.
            /// </summary>
            public double Factor;
            /// <summary>
            /// Added after scaling; the only nonzero offsets are on the F, K and R temperatures and
            /// the gauge pressures, and Find returns a copy with it cleared for differences.
            /// </summary>
            public double Offset;
            /// <summary>
            /// One kind can hold several internal units (kgmole/s, kg/s and m3/s for flows; kg/m3
            /// and kgmole/m3 for densities), and GetConvertedValue converts only between units
            /// whose Internal match.
            /// </summary>
            public string Internal;
        }

        /// <summary>
        /// What a unit class measures; classes of the same meaning share a kind.
        /// </summary>
        internal enum Kind
        {
            /// <summary>
            /// GetKind also returns this for any class not listed in _Kinds; ToInternal and
            /// GetConvertedValue then hand the number back unchanged.
            /// </summary>
            None,
            Fraction,
            Temperature,
            /// <summary>
            /// Has no table of its own: Find looks these up in the Temperature table and drops the
            /// offset.
            /// </summary>
            TemperatureDifference,
            Pressure,
            /// <summary>
            /// Served from the Pressure table without the offset, so gauge and absolute names of
            /// one scale give the same drop.
            /// </summary>
            PressureDrop,
            Flow,
            Power,
            Speed,
            Length,
            Density,
            Viscosity,
            KinematicViscosity,
            ThermalConductivity,
            SurfaceTension,
            MassEnthalpy,
            MassEntropy,
            InverseMW,
        }

        /// <summary>
        /// Standard molar volume of a gas (15 C, 101.325 kPa), m3/kgmole.
        /// </summary>
        internal const double StdGasMolarVolume = 8.314462618 * 288.15 / 101.325;

        /// <summary>
        /// Also the offset of each gauge pressure: 0 psig becomes 0 * Psi + 101.325 = 101.325 kPa
        /// absolute.
        /// </summary>
        private const double Atm = 101.325;
        private const double Psi = 6.894757293168;
        /// <summary>
        /// Kilograms per pound, and so also kgmole per lbmole: 100 lbmole/h is 100 * 0.45359237 /
        /// 3600, about 0.0126 kgmole/s.
        /// </summary>
        private const double Lb = 0.45359237;
        private const double Ft3 = 0.028316846592;
        /// <summary>
        /// Per Btu; together with Lb, Btu / Lb is about 2.326 kJ/kg, the factor used for Btu/lb.
        /// </summary>
        private const double Btu = 1.05505585262;
        private const double Kcal = 4.1868;

        /// <summary>
        /// Upper-case and mixed-case enum members of the same meaning share a kind, so both reach
        /// the same table. MASS_SPECIFIC_HEAT_CAPACITY is put with MassEntropy because both are per
        /// mass per degree.
        /// </summary>
        private static readonly Dictionary<UnitClassEnum, Kind> _Kinds = new Dictionary<UnitClassEnum, Kind>
        {
            { UnitClassEnum.NOTYPE, Kind.None },
            { UnitClassEnum.NUM, Kind.None },
            { UnitClassEnum.API, Kind.None },
            { UnitClassEnum.FRACTION, Kind.Fraction },
            { UnitClassEnum.PERCENT, Kind.Fraction },
            { UnitClassEnum.TEMPERATURE, Kind.Temperature },
            { UnitClassEnum.Temperature, Kind.Temperature },
            { UnitClassEnum.TEMPERATURE_DIFFERENTIAL, Kind.TemperatureDifference },
            { UnitClassEnum.Delta, Kind.TemperatureDifference },
            { UnitClassEnum.PRESSURE, Kind.Pressure },
            { UnitClassEnum.Pressure, Kind.Pressure },
            { UnitClassEnum.PRESSUREDROP, Kind.PressureDrop },
            { UnitClassEnum.DELTAP, Kind.PressureDrop },
            { UnitClassEnum.FlowRate, Kind.Flow },
            { UnitClassEnum.Flowrate, Kind.Flow },
            { UnitClassEnum.MolarFlow, Kind.Flow },
            { UnitClassEnum.MassFlow, Kind.Flow },
            { UnitClassEnum.MASS_FLOW, Kind.Flow },
            { UnitClassEnum.VOLUMEFLOW, Kind.Flow },
            { UnitClassEnum.DUTY, Kind.Power },
            { UnitClassEnum.HEAT_FLOW, Kind.Power },
            { UnitClassEnum.RPM, Kind.Speed },
            { UnitClassEnum.SMALL_LENGTH, Kind.Length },
            { UnitClassEnum.PIPE_DIAMETER, Kind.Length },
            { UnitClassEnum.CONNECTION_SIZE_DIMENSION, Kind.Length },
            { UnitClassEnum.DENSITY, Kind.Density },
            { UnitClassEnum.MASS_DENSITY, Kind.Density },
            { UnitClassEnum.LiquidMassDensity, Kind.Density },
            { UnitClassEnum.VaporMassDensity, Kind.Density },
            { UnitClassEnum.VISCOSITY, Kind.Viscosity },
            { UnitClassEnum.Viscosity, Kind.Viscosity },
            { UnitClassEnum.KINEMATIC_VISCOSITY, Kind.KinematicViscosity },
            { UnitClassEnum.KVISColStg, Kind.KinematicViscosity },
            { UnitClassEnum.THERMAL_CONDUCTIVITY, Kind.ThermalConductivity },
            { UnitClassEnum.ThermalConductivity, Kind.ThermalConductivity },
            { UnitClassEnum.SURFACE_TENSION, Kind.SurfaceTension },
            { UnitClassEnum.SurfaceTension, Kind.SurfaceTension },
            { UnitClassEnum.MASS_SPECIFIC_ENTHALPY, Kind.MassEnthalpy },
            { UnitClassEnum.MASS_SPECIFIC_ENTROPY, Kind.MassEntropy },
            { UnitClassEnum.MASS_SPECIFIC_HEAT_CAPACITY, Kind.MassEntropy },
            { UnitClassEnum.InverseMW, Kind.InverseMW },
        };

        /// <summary>
        /// Filled only by Add from the static constructor; every lookup must use Normalize as Add
        /// does, or it misses.
        /// </summary>
        private static readonly Dictionary<Kind, Dictionary<string, Uom>> _Units = new Dictionary<Kind, Dictionary<string, Uom>>();

        /// <summary>
        /// C# runs the static field initializers before this body, so _Kinds and _Units exist when
        /// Add runs. Within one kind, a later Add of a name that normalizes the same replaces the
        /// earlier entry.
        /// </summary>
        static HYSYSUOMMap()
        {
            Add(Kind.Fraction, "", 1, 0, "", "fraction", "frac", "fract");
            // 5 % becomes 5 * 0.01 = 0.05; ppm and ppb scale the same way into a plain fraction.
            Add(Kind.Fraction, "%", 0.01, 0, "", "percent", "pct");
            Add(Kind.Fraction, "ppm", 1e-6, 0, "", "ppmw", "ppmv", "ppmm");
            Add(Kind.Fraction, "ppb", 1e-9, 0, "");

            Add(Kind.Temperature, "C", 1, 0, "C", "celsius", "centigrade");
            // 50 F: 50 * 5/9 - 32 * 5/9 = 27.78 - 17.78 = 10 C.
            Add(Kind.Temperature, "F", 5.0 / 9.0, -32.0 * 5.0 / 9.0, "C", "fahrenheit");
            Add(Kind.Temperature, "K", 1, -273.15, "C", "kelvin");
            // Scaled first, then shifted: 491.67 R * 5/9 = 273.15, minus 273.15 gives 0 C.
            Add(Kind.Temperature, "R", 5.0 / 9.0, -273.15, "C", "rankine");

            // Absolute and gauge pressures; a pressure drop uses the same factors without the
            // atmosphere added to gauge units.
            Add(Kind.Pressure, "kPa", 1, 0, "kPa", "kpaa");
            Add(Kind.Pressure, "Pa", 0.001, 0, "kPa", "paa", "n/m2");
            Add(Kind.Pressure, "MPa", 1000, 0, "kPa", "mpaa");
            Add(Kind.Pressure, "bar", 100, 0, "kPa", "bara");
            Add(Kind.Pressure, "mbar", 0.1, 0, "kPa");
            Add(Kind.Pressure, "atm", Atm, 0, "kPa", "atma");
            Add(Kind.Pressure, "psi", Psi, 0, "kPa", "lb/in2", "lbf/in2");
            Add(Kind.Pressure, "psia", Psi, 0, "kPa");
            Add(Kind.Pressure, "kg/cm2", 98.0665, 0, "kPa", "kg/cm2a", "kgf/cm2", "kgf/cm2a", "at");
            Add(Kind.Pressure, "mmHg", 0.133322387415, 0, "kPa", "torr", "mmhga");
            Add(Kind.Pressure, "inHg", 3.386388640341, 0, "kPa");
            Add(Kind.Pressure, "inH2O", 0.24908891, 0, "kPa");
            Add(Kind.Pressure, "mmH2O", 0.00980665, 0, "kPa");
            // 14.5 psig is 14.5 * 6.894757 + 101.325, about 201.30 kPa; as a pressure drop Find
            // clears the offset and it is about 99.97 kPa.
            Add(Kind.Pressure, "psig", Psi, Atm, "kPa", "lb/in2g");
            Add(Kind.Pressure, "barg", 100, Atm, "kPa");
            Add(Kind.Pressure, "kPag", 1, Atm, "kPa");
            Add(Kind.Pressure, "MPag", 1000, Atm, "kPa");
            Add(Kind.Pressure, "kg/cm2g", 98.0665, Atm, "kPa", "kgf/cm2g", "atg");
            Add(Kind.Pressure, "atmg", Atm, Atm, "kPa");
            Add(Kind.Pressure, "mmHgg", 0.133322387415, Atm, "kPa");

            // Flows: each unit has its own basis (mole, mass, volume).
            Add(Kind.Flow, "kgmole/s", 1, 0, "kgmole/s");
            // Per minute divides by 60, per hour by 3600, per day by 86400, so 3600 kgmole/h is 1
            // kgmole/s.
            Add(Kind.Flow, "kgmole/min", 1.0 / 60, 0, "kgmole/s");
            Add(Kind.Flow, "kgmole/h", 1.0 / 3600, 0, "kgmole/s");
            Add(Kind.Flow, "kgmole/d", 1.0 / 86400, 0, "kgmole/s");
            Add(Kind.Flow, "gmole/s", 1e-3, 0, "kgmole/s");
            Add(Kind.Flow, "gmole/min", 1e-3 / 60, 0, "kgmole/s");
            Add(Kind.Flow, "gmole/h", 1e-3 / 3600, 0, "kgmole/s");
            Add(Kind.Flow, "lbmole/s", Lb, 0, "kgmole/s");
            Add(Kind.Flow, "lbmole/min", Lb / 60, 0, "kgmole/s");
            Add(Kind.Flow, "lbmole/h", Lb / 3600, 0, "kgmole/s");
            Add(Kind.Flow, "lbmole/d", Lb / 86400, 0, "kgmole/s");
            Add(Kind.Flow, "kg/s", 1, 0, "kg/s");
            Add(Kind.Flow, "kg/min", 1.0 / 60, 0, "kg/s");
            Add(Kind.Flow, "kg/h", 1.0 / 3600, 0, "kg/s");
            Add(Kind.Flow, "kg/d", 1.0 / 86400, 0, "kg/s");
            Add(Kind.Flow, "g/s", 1e-3, 0, "kg/s");
            Add(Kind.Flow, "g/h", 1e-3 / 3600, 0, "kg/s");
            Add(Kind.Flow, "t/h", 1000.0 / 3600, 0, "kg/s", "tonne/h", "ton/h");
            Add(Kind.Flow, "t/d", 1000.0 / 86400, 0, "kg/s", "tonne/d", "ton/d");
            Add(Kind.Flow, "lb/s", Lb, 0, "kg/s");
            Add(Kind.Flow, "lb/min", Lb / 60, 0, "kg/s");
            Add(Kind.Flow, "lb/h", Lb / 3600, 0, "kg/s");
            Add(Kind.Flow, "lb/d", Lb / 86400, 0, "kg/s");
            Add(Kind.Flow, "klb/h", 1000 * Lb / 3600, 0, "kg/s", "mlb/h");
            // Standard-volume aliases such as "sm3/s" share the actual-volume factor; only
            // GetBasis tells them apart, by the leading "s" of the normalized name.
            Add(Kind.Flow, "m3/s", 1, 0, "m3/s", "sm3/s");
            Add(Kind.Flow, "m3/min", 1.0 / 60, 0, "m3/s", "sm3/min");
            Add(Kind.Flow, "m3/h", 1.0 / 3600, 0, "m3/s", "sm3/h");
            Add(Kind.Flow, "m3/d", 1.0 / 86400, 0, "m3/s", "sm3/d");
            Add(Kind.Flow, "l/s", 1e-3, 0, "m3/s");
            Add(Kind.Flow, "l/min", 1e-3 / 60, 0, "m3/s");
            Add(Kind.Flow, "l/h", 1e-3 / 3600, 0, "m3/s");
            Add(Kind.Flow, "ft3/s", Ft3, 0, "m3/s", "scf/s");
            Add(Kind.Flow, "ft3/min", Ft3 / 60, 0, "m3/s", "scf/min", "cfm");
            Add(Kind.Flow, "ft3/h", Ft3 / 3600, 0, "m3/s", "scf/h");
            Add(Kind.Flow, "ft3/d", Ft3 / 86400, 0, "m3/s", "scf/d");
            // 1 MMSCFD is 1e6 * 0.028316846592 / 86400, about 0.3277 m3/s; GetBasis gives it "GV"
            // because its normalized name starts with "mms".
            Add(Kind.Flow, "MMSCFD", 1e6 * Ft3 / 86400, 0, "m3/s", "mmscf/d");
            Add(Kind.Flow, "barrel/day", 0.158987294928 / 86400, 0, "m3/s", "bbl/d", "bpd", "barrel/d");
            Add(Kind.Flow, "barrel/hr", 0.158987294928 / 3600, 0, "m3/s", "bbl/h", "barrel/h");
            Add(Kind.Flow, "USGPM", 0.003785411784 / 60, 0, "m3/s", "gpm", "gal/min", "usgal/min");
            Add(Kind.Flow, "USGPH", 0.003785411784 / 3600, 0, "m3/s", "gph", "gal/h", "usgal/h");

            Add(Kind.Power, "kW", 1, 0, "kW", "kj/s");
            Add(Kind.Power, "W", 1e-3, 0, "kW", "j/s");
            Add(Kind.Power, "MW", 1000, 0, "kW", "mj/s");
            Add(Kind.Power, "kJ/h", 1.0 / 3600, 0, "kW");
            Add(Kind.Power, "MJ/h", 1e3 / 3600, 0, "kW");
            Add(Kind.Power, "GJ/h", 1e6 / 3600, 0, "kW", "mmkj/h");
            Add(Kind.Power, "kcal/s", Kcal, 0, "kW");
            Add(Kind.Power, "kcal/h", Kcal / 3600, 0, "kW");
            Add(Kind.Power, "Gcal/h", 1e6 * Kcal / 3600, 0, "kW", "mmkcal/h");
            Add(Kind.Power, "Btu/s", Btu, 0, "kW");
            Add(Kind.Power, "Btu/h", Btu / 3600, 0, "kW");
            Add(Kind.Power, "kBtu/h", 1e3 * Btu / 3600, 0, "kW", "mbtu/h");
            Add(Kind.Power, "MMBtu/h", 1e6 * Btu / 3600, 0, "kW");
            Add(Kind.Power, "hp", 0.745699872, 0, "kW");

            Add(Kind.Speed, "rpm", 1, 0, "rpm", "rev/min", "1/min");
            Add(Kind.Speed, "rps", 60, 0, "rpm", "rev/s", "1/s");
            // 1 rad/s is 60 / (2 * pi), about 9.549 rpm.
            Add(Kind.Speed, "rad/s", 60 / (2 * Math.PI), 0, "rpm");

            Add(Kind.Length, "m", 1, 0, "m", "meter", "metre");
            Add(Kind.Length, "mm", 1e-3, 0, "m");
            Add(Kind.Length, "cm", 1e-2, 0, "m");
            Add(Kind.Length, "km", 1e3, 0, "m");
            Add(Kind.Length, "micron", 1e-6, 0, "m", "um");
            Add(Kind.Length, "in", 0.0254, 0, "m", "inch", "inches");
            Add(Kind.Length, "ft", 0.3048, 0, "m", "feet", "foot");
            Add(Kind.Length, "yd", 0.9144, 0, "m");
            Add(Kind.Length, "mile", 1609.344, 0, "m", "mi");

            Add(Kind.Density, "kg/m3", 1, 0, "kg/m3", "g/l");
            Add(Kind.Density, "g/cm3", 1000, 0, "kg/m3", "g/cc", "g/ml", "kg/l");
            Add(Kind.Density, "lb/ft3", 16.018463373960, 0, "kg/m3");
            Add(Kind.Density, "lb/gal", 119.826427316897, 0, "kg/m3", "lb/usgal");
            // Molar densities sit in the Density kind but with kgmole/m3 as Internal, so
            // GetConvertedValue keeps the number rather than turning kgmole/m3 into kg/m3.
            Add(Kind.Density, "kgmole/m3", 1, 0, "kgmole/m3", "gmole/l");
            Add(Kind.Density, "gmole/cm3", 1000, 0, "kgmole/m3", "gmole/cc", "kgmole/l");
            Add(Kind.Density, "lbmole/ft3", 16.018463373960, 0, "kgmole/m3");

            Add(Kind.Viscosity, "cP", 1, 0, "cP", "mpa-s", "mpas", "mpa.s");
            Add(Kind.Viscosity, "P", 100, 0, "cP", "poise");
            Add(Kind.Viscosity, "Pa-s", 1000, 0, "cP", "pas", "pa.s", "kg/m-s", "n-s/m2");
            Add(Kind.Viscosity, "lb/ft-s", 1488.16394, 0, "cP");
            Add(Kind.Viscosity, "lb/ft-h", 1488.16394 / 3600, 0, "cP");

            Add(Kind.KinematicViscosity, "cSt", 1, 0, "cSt", "mm2/s");
            Add(Kind.KinematicViscosity, "St", 100, 0, "cSt", "stokes");
            Add(Kind.KinematicViscosity, "m2/s", 1e6, 0, "cSt");
            Add(Kind.KinematicViscosity, "ft2/s", 92903.04, 0, "cSt");
            Add(Kind.KinematicViscosity, "ft2/h", 92903.04 / 3600, 0, "cSt");

            Add(Kind.ThermalConductivity, "W/m-K", 1, 0, "W/m-K", "w/m-c", "w/mk", "w/m.k");
            Add(Kind.ThermalConductivity, "kW/m-K", 1000, 0, "W/m-K", "kw/m-c");
            Add(Kind.ThermalConductivity, "kJ/h-m-C", 1.0 / 3.6, 0, "W/m-K", "kj/h-m-k");
            Add(Kind.ThermalConductivity, "kcal/h-m-C", 1.163, 0, "W/m-K", "kcal/h-m-k");
            Add(Kind.ThermalConductivity, "Btu/h-ft-F", 1.730734666, 0, "W/m-K", "btu/hr-ft-f", "btu/h-ft-r");
            Add(Kind.ThermalConductivity, "cal/s-cm-C", 418.68, 0, "W/m-K");

            Add(Kind.SurfaceTension, "dyne/cm", 1, 0, "dyne/cm", "dyn/cm", "mn/m");
            Add(Kind.SurfaceTension, "N/m", 1000, 0, "dyne/cm");
            Add(Kind.SurfaceTension, "lbf/ft", 14593.90294, 0, "dyne/cm");

            Add(Kind.MassEnthalpy, "kJ/kg", 1, 0, "kJ/kg", "j/g");
            Add(Kind.MassEnthalpy, "J/kg", 1e-3, 0, "kJ/kg");
            Add(Kind.MassEnthalpy, "kcal/kg", Kcal, 0, "kJ/kg", "cal/g");
            Add(Kind.MassEnthalpy, "Btu/lb", 2.326, 0, "kJ/kg");

            // Entropy and heat capacity per mass share their units, per degree of difference.
            Add(Kind.MassEntropy, "kJ/kg-C", 1, 0, "kJ/kg-C", "kj/kg-k", "j/g-c", "j/g-k");
            Add(Kind.MassEntropy, "J/kg-K", 1e-3, 0, "kJ/kg-C", "j/kg-c");
            Add(Kind.MassEntropy, "kcal/kg-C", Kcal, 0, "kJ/kg-C", "kcal/kg-k", "cal/g-c", "cal/g-k");
            // About 2.326 kJ/kg per Btu/lb, and a degree F of difference is 1/1.8 of a degree C,
            // so 2.326 * 1.8 gives about 4.1868 kJ/kg-C.
            Add(Kind.MassEntropy, "Btu/lb-F", Btu / Lb * 1.8, 0, "kJ/kg-C", "btu/lb-r");

            Add(Kind.InverseMW, "kgmole/kg", 1, 0, "kgmole/kg", "lbmole/lb", "gmole/g");
        }

        /// <summary>
        /// Stores one Uom under the normalized name and under each normalized alias, all sharing
        /// that object, and creates the kind's dictionary with its first unit. A key already
        /// present is overwritten without notice.
        /// </summary>
        private static void Add(Kind kind, string name, double factor, double offset, string internalUnit, params string[] aliases)
        {
            Dictionary<string, Uom> units;
            if (!_Units.TryGetValue(kind, out units))
            {
                units = new Dictionary<string, Uom>();
                _Units[kind] = units;
            }
            Uom uom = new Uom { Name = name, Factor = factor, Offset = offset, Internal = internalUnit };
            // Names are normalized on the way in as well, since Find only ever looks up normalized
            // keys.
            units[Normalize(name)] = uom;
            foreach (string alias in aliases)
            {
                units[Normalize(alias)] = uom;
            }
        }

        /// <summary>
        /// A unit name in one spelling: lower case, no spaces, "kg-mol/hr" as "kgmole/h".
        /// </summary>
        internal static string Normalize(string unit)
        {
            // A null unit gives string.Empty instead of throwing on Trim.
            if (unit == null)
            {
                return string.Empty;
            }
            // Lower-cases, strips spaces, underscores, brackets and the degree sign, and turns
            // superscript 3 and 2 into digits: "Kg/M³" becomes "kg/m3" and "°F" becomes "f".
            string s = unit.Trim().ToLowerInvariant().Replace(" ", "").Replace("_", "").Replace("(", "").Replace(")", "").Replace("°", "").Replace("³", "3").Replace("²", "2");
            // "deg" is dropped only when something follows it: "degC" becomes "c"; "deg" on its
            // own stays.
            if (s.StartsWith("deg") && s.Length > 3)
            {
                s = s.Substring(3);
            }
            // Gives every mole word before a slash or at the end one spelling: "kmol" and
            // "kg-moles" become "kgmole", "lbmol" becomes "lbmole", and a bare "mol" or "g-mol"
            // becomes "gmole". "kg-mol/hr" leaves this step as "kgmole/hr".
            s = Regex.Replace(s, @"(kg|k|lb|g)?-?mole?s?(?=/|$)", m =>
            {
                string prefix = m.Groups[1].Value;
                return (prefix == "k" ? "kg" : prefix == "" ? "g" : prefix) + "mole";
            });
            // Time words are rewritten only at the end of the name: "kgmole/hr" becomes "kgmole/h"
            // and "lb/sec" becomes "lb/s", while "kj/h-m-k" is left as it is.
            s = Regex.Replace(s, @"/(hr|hour|h)$", "/h");
            s = Regex.Replace(s, @"/(sec|s)$", "/s");
            s = Regex.Replace(s, @"/(day|d)$", "/d");
            s = Regex.Replace(s, @"/(min|mn)$", "/min");
            return s;
        }

        internal static Kind GetKind(UnitClassEnum unitClass)
        {
            Kind kind;
            // Classes outside _Kinds get Kind.None, which every caller takes as leaving the number
            // alone.
            return _Kinds.TryGetValue(unitClass, out kind) ? kind : Kind.None;
        }

        /// <summary>
        /// The unit of that name in that class; null when the class doesn't know it.
        /// </summary>
        internal static Uom Find(UnitClassEnum unitClass, string unit)
        {
            Kind kind = GetKind(unitClass);
            // A difference borrows the absolute table: 18 F of difference is 18 * 5/9 = 10 C once
            // the offset is dropped.
            Kind table = kind == Kind.PressureDrop ? Kind.Pressure : kind == Kind.TemperatureDifference ? Kind.Temperature : kind;
            Dictionary<string, Uom> units;
            Uom uom;
            if (!_Units.TryGetValue(table, out units) || !units.TryGetValue(Normalize(unit), out uom))
            {
                return null;
            }
            if (kind == Kind.PressureDrop || kind == Kind.TemperatureDifference)
            {
                // A difference has no offset: 1 psig of drop is 1 psi.
                return new Uom { Name = uom.Name, Factor = uom.Factor, Offset = 0, Internal = uom.Internal };
            }
            // For absolute kinds the shared table entry itself is returned; the callers here only
            // read it.
            return uom;
        }

        /// <summary>
        /// The internal unit of a class; for flows, of the basis ("M" molar, "W"/"WT" mass,
        /// "LV"/"V"/"L"/"GV" volume; none: by the class).
        /// </summary>
        internal static string GetInternalUnit(UnitClassEnum unitClass, string basis)
        {
            // Says which unit a number is in when it has no unit or an unknown one; once
            // ToInternal finds the unit, that unit's own Internal replaces this.
            switch (GetKind(unitClass))
            {
                case Kind.Fraction:
                case Kind.None:
                    return string.Empty;
                case Kind.Temperature:
                case Kind.TemperatureDifference:
                    return "C";
                case Kind.Pressure:
                case Kind.PressureDrop:
                    return "kPa";
                case Kind.Flow:
                    // The basis is trimmed and upper-cased, so " wt " counts as "WT"; a missing or
                    // unknown basis falls through to the class.
                    switch ((basis ?? string.Empty).Trim().ToUpperInvariant())
                    {
                        case "M":
                            return "kgmole/s";
                        case "W":
                        case "WT":
                            return "kg/s";
                        case "LV":
                        case "V":
                        case "L":
                        case "GV":
                            return "m3/s";
                    }
                    // With no usable basis, the two mass-flow classes give kg/s, VOLUMEFLOW gives
                    // m3/s and every other flow class kgmole/s.
                    if (unitClass == UnitClassEnum.MassFlow || unitClass == UnitClassEnum.MASS_FLOW)
                    {
                        return "kg/s";
                    }
                    if (unitClass == UnitClassEnum.VOLUMEFLOW)
                    {
                        return "m3/s";
                    }
                    return "kgmole/s";
                case Kind.Power:
                    return "kW";
                case Kind.Speed:
                    return "rpm";
                case Kind.Length:
                    return "m";
                case Kind.Density:
                    return "kg/m3";
                case Kind.Viscosity:
                    return "cP";
                case Kind.KinematicViscosity:
                    return "cSt";
                case Kind.ThermalConductivity:
                    return "W/m-K";
                case Kind.SurfaceTension:
                    return "dyne/cm";
                case Kind.MassEnthalpy:
                    return "kJ/kg";
                case Kind.MassEntropy:
                    return "kJ/kg-C";
                case Kind.InverseMW:
                    return "kgmole/kg";
            }
            // The compiler needs a return after the switch, since a Kind variable can hold a value
            // outside the named members.
            return string.Empty;
        }

        /// <summary>
        /// The basis that a flow unit is on: "M", "WT", "GV" for a standard gas volume ("sm3/h",
        /// "scf/d", "MMSCFD"), "LV" for any other volume; empty for a unit that is not a flow the
        /// class knows.
        /// </summary>
        internal static string GetBasis(UnitClassEnum unitClass, string unit)
        {
            // Non-flow classes and flow units the table lacks both end here with an empty basis.
            Uom uom = GetKind(unitClass) == Kind.Flow ? Find(unitClass, unit) : null;
            if (uom == null)
            {
                return string.Empty;
            }
            // Molar and mass units are told apart by their Internal; every other flow unit in the
            // table is a volume in m3/s.
            switch (uom.Internal)
            {
                case "kgmole/s":
                    return "M";
                case "kg/s":
                    return "WT";
            }
            // On the normalized name: "sm3/h" and "scf/d" start with "s" and "mmscfd" with "mms",
            // giving "GV"; "m3/h", "ft3/d" and "barrel/day" give "LV".
            return Regex.IsMatch(Normalize(unit), "^(s|mms)") ? "GV" : "LV";
        }

        /// <summary>
        /// A value in its unit brought into the internal unit: its number and that unit's name.
        /// An empty unit means the value is already internal (for the basis). A unit that the
        /// class doesn't know is logged and the value is taken as it is, in the internal unit.
        /// </summary>
        internal static double ToInternal(UnitClassEnum unitClass, double value, string unit, string basis, out string internalUnit)
        {
            // Set first so that each early return still reports a unit: for an empty or unknown
            // unit, the one the class and basis give.
            internalUnit = GetInternalUnit(unitClass, basis);
            Kind kind = GetKind(unitClass);
            if (kind == Kind.None)
            {
                // For None the caller's own unit is passed back, so the label stays with the
                // untouched number.
                internalUnit = unit ?? string.Empty;
                return value;
            }
            if (string.IsNullOrEmpty(unit) || unit.Trim().Length == 0)
            {
                // No unit means the number is already internal, so it is returned as it came.
                return value;
            }
            Uom uom = Find(unitClass, unit);
            if (uom == null)
            {
                // The number comes back unscaled, labelled with the class and basis unit from
                // above, so later code treats it as internal.
                LogUnknownUnit(unitClass, unit);
                return value;
            }
            // The unit's own Internal overrides the basis: "kg/h" with basis "M" still ends up in
            // kg/s.
            internalUnit = uom.Internal;
            // 3600 kg/h gives 3600 * (1/3600) + 0 = 1 kg/s; 25 C gives 25 * 1 + 0 = 25 C.
            return value * uom.Factor + uom.Offset;
        }

        private static void LogUnknownUnit(UnitClassEnum unitClass, string unit)
        {
            DebugPrint.OutputDebugString(DebugLevel.HYSYSConverter, WarningLevel.Warning,
                string.Format("Unknown unit \"{0}\" for {1}: the value is taken as it is, unconverted.", unit, unitClass));
        }

        /// <summary>
        /// The default (internal) unit of a class, in a value of 0 with that unit.
        /// </summary>
        public static DoubleValue GetDefault(UnitClassEnum unitClass)
        {
            // With no basis, a flow class falls back to its class's internal unit.
            return GetDefault(unitClass, string.Empty);
        }

        /// <summary>
        /// The default (internal) unit of a class on a basis ("M", "W", "LV", "GV", ...), in a
        /// value of 0 with that unit.
        /// </summary>
        public static DoubleValue GetDefault(UnitClassEnum unitClass, string basis)
        {
            // GetDefault(TEMPERATURE) gives 0 with unit "C"; a flow class with basis "GV" gives 0
            // with unit "m3/s".
            return new DoubleValue(GetInternalUnit(unitClass, basis), 0);
        }

        /// <summary>
        /// The value converted from its own unit into the unit given.
        /// </summary>
        public static DoubleValue GetConvertedValue(UnitClassEnum unitClass, DoubleValue value, string unit)
        {
            return GetConvertedValue(unitClass, value, unit, string.Empty);
        }

        /// <summary>
        /// The value, with its unit in UnitType, converted from its own unit into the unit given.
        /// </summary>
        public static DoubleValue GetConvertedValue(UnitClassEnum unitClass, UnitTypeValue value, string unit)
        {
            if (value == null)
            {
                return null;
            }
            // UnitType becomes the DoubleValue's unit and the conversion runs with no basis.
            return GetConvertedValue(unitClass, new DoubleValue(value.UnitType, value.Value), unit, string.Empty);
        }

        /// <summary>
        /// The value converted from its own unit into the unit given, on a basis ("M", "W",
        /// "LV", "GV", ...). An empty unit, on either side, is the internal unit of the basis.
        /// A unit that the class doesn't know is logged and the number is kept as it is.
        /// </summary>
        public static DoubleValue GetConvertedValue(UnitClassEnum unitClass, DoubleValue value, string unit, string basis)
        {
            if (value == null)
            {
                return null;
            }
            string internalUnit;
            // The source goes to internal first; an unknown source unit has already been logged by
            // ToInternal.
            double internalValue = ToInternal(unitClass, value.Value, value.Unit, basis, out internalUnit);
            Kind kind = GetKind(unitClass);
            if (kind == Kind.None)
            {
                // For None nothing is scaled: the number is kept and only relabelled when a target
                // unit is given.
                return new DoubleValue(string.IsNullOrEmpty(unit) ? value.Unit : unit, value.Value);
            }
            if (string.IsNullOrEmpty(unit) || unit.Trim().Length == 0)
            {
                // An empty target stops at internal, in the unit that ToInternal reported.
                return new DoubleValue(internalUnit, internalValue);
            }
            Uom target = Find(unitClass, unit);
            if (target == null)
            {
                LogUnknownUnit(unitClass, unit);
                // The original number is returned, not the internal one, labelled with the
                // requested unit.
                return new DoubleValue(unit, value.Value);
            }
            // kg/h into m3/h, or kg/m3 into kgmole/m3, would need a molar mass or a density that
            // is not at hand, so the number is kept and a warning logged.
            if (target.Internal != internalUnit)
            {
                DebugPrint.OutputDebugString(DebugLevel.HYSYSConverter, WarningLevel.Warning,
                    string.Format("Cannot convert {0} {1} into {2}: the value is taken as it is, unconverted.", value.Value, value.Unit, unit));
                return new DoubleValue(unit, value.Value);
            }
            // The inverse of ToInternal: 10 C into F is (10 - (-17.78)) / (5/9) = 50 F, and 201.30
            // kPa into psig is (201.30 - 101.325) / 6.894757, about 14.5.
            return new DoubleValue(unit, (internalValue - target.Offset) / target.Factor);
        }

        /// <summary>
        /// The value converted from its own unit into the default (internal) unit of its class.
        /// </summary>
        public static DoubleValue GetConvertedValueToDefaultKey(UnitClassEnum unitClass, DoubleValue value)
        {
            if (value == null)
            {
                return null;
            }
            string internalUnit;
            // With no basis, a value without a unit is labelled by its class, for instance
            // kgmole/s for MolarFlow.
            double internalValue = ToInternal(unitClass, value.Value, value.Unit, string.Empty, out internalUnit);
            // Unlike GetConvertedValue, this never refuses a conversion, because there is no
            // target unit to compare with.
            return new DoubleValue(internalUnit, internalValue);
        }
    }
}
