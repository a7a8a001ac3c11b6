// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A splitter (tee): its feed is the stream attached at ":MaterialStream.500".
    /// </summary>
    public class TeeOp : HysysObject
    {
        public HysysCollection AttachedFeeds
        {
            get { return AttachedUnder(":MaterialStream.500"); }
        }
    }
}
