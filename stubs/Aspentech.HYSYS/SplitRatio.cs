// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A split ratio. (The column converter names it only in a using alias.)
    /// </summary>
    public class SplitRatio : HysysObject
    {
    }
}
