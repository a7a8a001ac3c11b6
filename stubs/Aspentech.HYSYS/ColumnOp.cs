// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A column; its variables are read through the back door.
    /// </summary>
    public class ColumnOp : HysysObject
    {
    }
}
