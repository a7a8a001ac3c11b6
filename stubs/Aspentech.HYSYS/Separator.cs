// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A flash tank ("FlashTankObject") or a three-phase separator ("Sep3OpObject").
    /// </summary>
    public class Separator : HysysObject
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

        public RealVariable VesselPressureDrop
        {
            get { return GetVariable("VesselPressureDrop"); }
        }

        /// <summary>
        /// The vapour, liquid and water products (":MaterialStream.501", ".500", ".610"), in the
        /// order they were attached.
        /// </summary>
        public HysysCollection AttachedProducts
        {
            get { return AttachedUnder(":MaterialStream.501", ":MaterialStream.500", ":MaterialStream.610"); }
        }
    }
}
