// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A pipe segment ("PipeSegObject"): it keeps the pressure-drop correlation set on it.
    /// </summary>
    public class PipeSegment : HysysObject
    {
        public string PipeCorr = "";

        public string GetPipeCorr()
        {
            return PipeCorr;
        }

        public void SetPipeCorr(string pipeCorr)
        {
            PipeCorr = pipeCorr;
        }

        public RealVariable AmbientTemp
        {
            get { return GetVariable("AmbientTemp"); }
        }

        public RealVariable HeatFlow
        {
            get { return GetVariable("HeatFlow"); }
        }

        public RealVariable OverallHTC
        {
            get { return GetVariable("OverallHTC"); }
        }

        public RealVariable PressureDrop
        {
            get { return GetVariable("PressureDrop"); }
        }
    }
}
