// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A heater: its streams and values are kept through the back door.
    /// </summary>
    public class HeaterOp : HysysObject
    {
    }

    /// <summary>
    /// A cooler: its streams and values are kept through the back door.
    /// </summary>
    public class CoolerOp : HysysObject
    {
    }
}
