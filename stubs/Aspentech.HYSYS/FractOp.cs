// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A component splitter ("FractOpObject").
    /// </summary>
    public class FractOp : HysysObject
    {
        /// <summary>
        /// The energy streams attached at ":EnergyStream.503.n".
        /// </summary>
        public HysysCollection EnergyInlets
        {
            get { return AttachedUnder(":EnergyStream.503."); }
        }
    }
}
