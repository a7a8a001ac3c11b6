// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A compressor operation with its performance curves.
    /// </summary>
    public class CompressOp : HysysObject
    {
        public HysysCollection Curves { get; set; }

        public CompressOp()
        {
            Curves = new HysysCollection();
        }
    }
}
