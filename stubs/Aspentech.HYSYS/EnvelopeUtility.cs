// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A phase envelope utility and the stream it is attached to.
    /// </summary>
    public class EnvelopeUtility : HysysObject
    {
        public ProcessStream AttachedStream;
    }
}
