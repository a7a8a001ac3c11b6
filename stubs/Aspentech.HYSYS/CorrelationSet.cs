// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A correlation set of the oil manager; its selections are back-door variables.
    /// </summary>
    public class CorrelationSet : HysysObject
    {
    }
}
