// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A reactor: its product streams and its variables.
    /// </summary>
    public class ConversionReactor : HysysObject
    {
        public HysysCollection AttachedProducts = new HysysCollection();

        public RealVariable PressureDrop
        {
            get { return GetVariable("PressureDrop"); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }
    }
}
