// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A component of a component list.
    /// </summary>
    public class Component : HysysObject
    {
    }
}
