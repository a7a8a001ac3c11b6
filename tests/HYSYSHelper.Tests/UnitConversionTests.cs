using Aspentech.HYSYS;
using Common;
using HYSYSHelper;
using HYSYSObjects;
using P2DataMapResult;
using P2Objects;
using Xunit;

namespace HYSYSHelper.Tests
{
    public class UnitConversionTests
    {
        private static void Internal(UnitClassEnum unitClass, double value, string unit, double expected, string expectedUnit, int digits)
        {
            TypeUnitValue v = UnitConverter.GetHysysValue(unitClass, value, unit);
            Assert.Equal(expectedUnit, v.Unit);
            Assert.Equal(expected, v.Value, digits);
        }

        [Fact]
        public void EachUnitClassConvertsIntoTheSimulatorsInternalUnits()
        {
            // Temperatures with their offsets; a difference has none.
            Internal(UnitClassEnum.TEMPERATURE, 212, "F", 100, "C", 9);
            Internal(UnitClassEnum.Temperature, 373.15, "K", 100, "C", 9);
            Internal(UnitClassEnum.TEMPERATURE, 671.67, "R", 100, "C", 9);
            Internal(UnitClassEnum.TEMPERATURE_DIFFERENTIAL, 18, "F", 10, "C", 9);
            Assert.Equal(212, HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Temperature, new DoubleValue("C", 100), "F").Value, 9);

            // Pressures absolute and gauge; a pressure drop in a gauge unit adds no atmosphere.
            Internal(UnitClassEnum.PRESSURE, 50, "psi", 344.738, "kPa", 3);
            Internal(UnitClassEnum.Pressure, 50, "PSIG", 446.063, "kPa", 3);
            Internal(UnitClassEnum.PRESSURE, 1, "barg", 201.325, "kPa", 9);
            Internal(UnitClassEnum.PRESSURE, 2, "kg/cm2", 196.133, "kPa", 3);
            Internal(UnitClassEnum.PRESSUREDROP, 1, "barg", 100, "kPa", 9);
            Internal(UnitClassEnum.DELTAP, 760, "mmHg", 101.325, "kPa", 3);
            Assert.Equal(50, HYSYSUOMMap.GetConvertedValue(UnitClassEnum.PRESSURE, new DoubleValue("kPa", 446.063), "psig").Value, 3);

            // Flows on their bases, with the basis kept as the Type.
            TypeUnitValue mass = UnitConverter.GetHysysValue(UnitClassEnum.FlowRate, 3600, "KG/HR", "WT");
            Assert.Equal("kg/s", mass.Unit);
            Assert.Equal("WT", mass.Type);
            Assert.Equal(1, mass.Value, 9);
            Internal(UnitClassEnum.MolarFlow, 1, "lbmol/hr", 1.25998e-4, "kgmole/s", 9);
            Internal(UnitClassEnum.VOLUMEFLOW, 86400, "bbl/day", 0.158987, "m3/s", 6);
            Assert.Equal("m3/s", HYSYSUOMMap.GetDefault(UnitClassEnum.VOLUMEFLOW, "GV").Unit);
            Assert.Equal(1000, HYSYSUOMMap.GetConvertedValue(UnitClassEnum.FlowRate, new DoubleValue("t/h", 1), "kg/h", "WT").Value, 9);
            DoubleValue molar = UnitConverter.CovertGVToMV(new DoubleValue("m3/h", 3600));
            Assert.Equal("kgmole/s", molar.Unit);
            Assert.Equal(1 / 23.645, molar.Value, 4);

            // Duty and power, speed, lengths, and the transport properties.
            Internal(UnitClassEnum.DUTY, 1, "MMBtu/h", 293.071, "kW", 3);
            Internal(UnitClassEnum.HEAT_FLOW, 3600, "kJ/h", 1, "kW", 9);
            Internal(UnitClassEnum.DUTY, 1, "hp", 0.745700, "kW", 6);
            Internal(UnitClassEnum.RPM, 50, "rps", 3000, "rpm", 9);
            Internal(UnitClassEnum.PIPE_DIAMETER, 10, "in", 0.254, "m", 9);
            Internal(UnitClassEnum.SMALL_LENGTH, 1, "ft", 0.3048, "m", 9);
            Internal(UnitClassEnum.DENSITY, 62.428, "lb/ft3", 1000.0, "kg/m3", 1);
            Internal(UnitClassEnum.VISCOSITY, 1, "P", 100, "cP", 9);
            Internal(UnitClassEnum.THERMAL_CONDUCTIVITY, 1, "Btu/hr-ft-F", 1.7307, "W/m-K", 4);
            Internal(UnitClassEnum.SURFACE_TENSION, 0.072, "N/m", 72, "dyne/cm", 9);
            Internal(UnitClassEnum.FRACTION, 25, "%", 0.25, "", 9);

            // Unit names of the source in the simulator's spelling.
            Assert.Equal("psig", P2UOM.TranslateToHYSYSUnit("PSIG"));
            Assert.Equal("kW", P2UOM.TranslateToHYSYSUnit("KW"));
            Assert.Equal("rpm", P2UOM.TranslateToHYSYSUnit(P2Common.UnitClassEnum.RPM));
        }

        [Fact]
        public void AnUnknownUnitIsLoggedAndTheValueTakenAsItIs()
        {
            // The valve's outlet pressure is fixed and its feed's unknown, so the converter
            // converts the drop to add it to the outlet pressure.
            SimulationCaseClass simCase = new SimulationCaseClass();
            ProcessStream outlet = simCase.Flowsheet.MaterialStreams.Add("S2", "") as ProcessStream;
            Variable p = outlet.Pressure as Variable;
            p.SetValue(200, "kPa");
            p.ReadOnly = true;
            HYSYSValve data = new HYSYSValve { UID = "V1", ATTACHED_PRESSUREDROP = new DoubleValue("furlong", 50) };
            data.InletStreams.Add("S1");
            data.OutletStreams.Add("S2");

            string log = TraceLog.Capture(() => new HYSYSValveConverter(simCase, data));

            ProcessStream feed = simCase.Flowsheet.MaterialStreams["S1"] as ProcessStream;
            Assert.Equal(250, feed.Pressure.Value);
            Assert.Contains("Unknown unit \"furlong\" for PRESSUREDROP: the value is taken as it is, unconverted.", log);
        }
    }
}
