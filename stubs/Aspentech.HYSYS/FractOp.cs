// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A component splitter: its energy inlets as the test attaches them.
    /// </summary>
    public class FractOp : HysysObject
    {
        public HysysCollection EnergyInlets = new HysysCollection();
    }
}
