// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// The simulator application, reached from a flowsheet: its unit sets.
    /// </summary>
    public class Application : HysysObject
    {
        public UnitConversionSetManager UnitConversionSetManager = new UnitConversionSetManager();
    }
}
