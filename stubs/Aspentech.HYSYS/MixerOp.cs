// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A mixer: its product streams as the test attaches them.
    /// </summary>
    public class MixerOp : HysysObject
    {
        public HysysCollection AttachedProducts = new HysysCollection();
    }
}
