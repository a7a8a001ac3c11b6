// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A tray sizing utility ("TraySizingUtilityObject").
    /// </summary>
    public class TraySizingUtility : HysysObject
    {
    }
}
