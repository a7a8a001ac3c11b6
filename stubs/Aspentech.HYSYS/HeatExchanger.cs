// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A two-sided heat exchanger: its streams as the test sets them, and its variables.
    /// </summary>
    public class HeatExchanger : HysysObject
    {
        public ProcessStream TubeSideFeed;
        public ProcessStream TubeSideProduct;
        public ProcessStream ShellSideFeed;
        public ProcessStream ShellSideProduct;

        public RealVariable TubeSidePressureDrop
        {
            get { return GetVariable("TubeSidePressureDrop"); }
        }

        public RealVariable ShellSidePressureDrop
        {
            get { return GetVariable("ShellSidePressureDrop"); }
        }

        public RealVariable Duty
        {
            get { return GetVariable("Duty"); }
        }

        public RealVariable Area
        {
            get { return GetVariable("Area"); }
        }

        public RealVariable UA
        {
            get { return GetVariable("UA"); }
        }

        public RealVariable Lmtd
        {
            get { return GetVariable("Lmtd"); }
        }

        public RealVariable TubeFouling
        {
            get { return GetVariable("TubeFouling"); }
        }

        public RealVariable ShellFouling
        {
            get { return GetVariable("ShellFouling"); }
        }
    }
}
