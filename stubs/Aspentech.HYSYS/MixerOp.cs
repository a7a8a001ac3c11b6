// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A mixer: its product is the stream attached at ":Stream.500".
    /// </summary>
    public class MixerOp : HysysObject
    {
        public HysysCollection AttachedProducts
        {
            get { return AttachedUnder(":Stream.500"); }
        }
    }
}
