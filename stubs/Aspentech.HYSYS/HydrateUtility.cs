// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A hydrate formation utility and the stream it is attached to.
    /// </summary>
    public class HydrateUtility : HysysObject
    {
        public ProcessStream AttachedStream;
    }
}
