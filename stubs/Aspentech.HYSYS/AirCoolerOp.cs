// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// An air cooler: its streams and values are kept through the back door.
    /// </summary>
    public class AirCoolerOp : HysysObject
    {
    }
}
