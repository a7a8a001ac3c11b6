// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A compressor and its variables.
    /// </summary>
    public class CompressOp : HysysObject
    {
        public RealVariable ProductPressure
        {
            get { return GetVariable("ProductPressure"); }
        }

        public RealVariable ProductTemperature
        {
            get { return GetVariable("ProductTemperature"); }
        }

        public RealVariable FeedPressure
        {
            get { return GetVariable("FeedPressure"); }
        }

        public RealVariable DeltaP
        {
            get { return GetVariable("DeltaP"); }
        }

        public RealVariable AdiabaticHead
        {
            get { return GetVariable("AdiabaticHead"); }
        }

        public RealVariable CompAdiabaticEff
        {
            get { return GetVariable("CompAdiabaticEff"); }
        }

        public RealVariable CompPolytropicEff
        {
            get { return GetVariable("CompPolytropicEff"); }
        }

        public RealVariable SpeedInCompressor
        {
            get { return GetVariable("SpeedInCompressor"); }
        }

        public HysysCollection Curves { get; set; }

        public CompressOp()
        {
            Curves = new HysysCollection();
        }
    }
}
