// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A valve: its product is the stream attached at ":MaterialStream.501"; its variables.
    /// </summary>
    public class Valve : HysysObject
    {
        public HysysCollection AttachedProducts
        {
            get { return AttachedUnder(":MaterialStream.501"); }
        }

        public RealVariable PressureDrop
        {
            get { return GetVariable("PressureDrop"); }
        }

        public RealVariable ProductPressure
        {
            get { return GetVariable("ProductPressure"); }
        }

        public RealVariable ProductTemperature
        {
            get { return GetVariable("ProductTemperature"); }
        }
    }
}
