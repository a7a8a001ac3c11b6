// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// The simulator program, with its open cases.
    /// </summary>
    public interface Application
    {
        bool Visible { get; set; }
        SimulationCases SimulationCases { get; }
        UnitConversionSetManager UnitConversionSetManager { get; }
    }

    /// <summary>
    /// The stand-in program: keeps whether it is shown and the cases it holds.
    /// </summary>
    public class ApplicationClass : HysysObject, Application
    {
        public bool Visible { get; set; }
        public SimulationCases SimulationCases { get; set; }
        public UnitConversionSetManager UnitConversionSetManager { get; set; } = new UnitConversionSetManager();

        public ApplicationClass()
        {
            SimulationCases = new SimulationCases();
        }
    }

    /// <summary>
    /// The open cases.
    /// </summary>
    public class SimulationCases : HysysCollection
    {
    }
}
