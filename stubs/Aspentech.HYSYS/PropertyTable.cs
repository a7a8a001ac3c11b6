// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A property table utility and the stream it is attached to.
    /// </summary>
    public class PropertyTable : HysysObject
    {
        public ProcessStream AttachedStream;
    }
}
