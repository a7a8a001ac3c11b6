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
            // A factor, an offset, a gauge pressure's atmosphere; a drop in a gauge unit adds none.
            Internal(UnitClassEnum.PRESSURE, 50, "psi", 344.738, "kPa", 3);
            Internal(UnitClassEnum.TEMPERATURE, 212, "F", 100, "C", 9);
            Internal(UnitClassEnum.Pressure, 50, "PSIG", 446.063, "kPa", 3);
            Internal(UnitClassEnum.PRESSUREDROP, 1, "barg", 100, "kPa", 9);
            Assert.Equal(212, HYSYSUOMMap.GetConvertedValue(UnitClassEnum.Temperature, new DoubleValue("C", 100), "F").Value, 9);

            // Flows on their bases, with the basis kept as the Type; a gas volume as moles.
            TypeUnitValue mass = UnitConverter.GetHysysValue(UnitClassEnum.FlowRate, 3600, "KG/HR", "WT");
            Assert.Equal("kg/s", mass.Unit);
            Assert.Equal("WT", mass.Type);
            Assert.Equal(1, mass.Value, 9);
            DoubleValue molar = UnitConverter.CovertGVToMV(new DoubleValue("m3/h", 3600));
            Assert.Equal("kgmole/s", molar.Unit);
            Assert.Equal(1 / 23.645, molar.Value, 4);

            // Unit names of the source in the simulator's spelling.
            Assert.Equal("psig", P2UOM.TranslateToHYSYSUnit("PSIG"));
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
