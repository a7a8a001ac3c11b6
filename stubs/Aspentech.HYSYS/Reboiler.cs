// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A reboiler ("BPReboilerObject").
    /// </summary>
    public class Reboiler : HysysObject
    {
        /// <summary>
        /// The feeds attached at ":MaterialStream.502.n".
        /// </summary>
        public HysysCollection AttachedFeeds
        {
            get { return AttachedUnder(":MaterialStream.502."); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }
    }
}
