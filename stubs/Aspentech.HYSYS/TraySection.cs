// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    /// <summary>
    /// A tray section ("TraySectionObject"): setting NumberOfTrays makes that many stages.
    /// </summary>
    public class TraySection : HysysObject
    {
        public List<HysysObject> StageList = new List<HysysObject>();

        public ProcessStream VapourFeedStream { get; set; }
        public ProcessStream LiquidFeedStream { get; set; }
        public ProcessStream VapourProductStream { get; set; }
        public ProcessStream LiquidProductStream { get; set; }

        public int NumberOfTrays
        {
            get
            {
                return StageList.Count;
            }
            set
            {
                while (StageList.Count < value)
                {
                    StageList.Add(new SeparationStage { name = (StageList.Count + 1).ToString() + "__" + name });
                }
                if (value >= 0 && StageList.Count > value)
                {
                    StageList.RemoveRange(value, StageList.Count - value);
                }
            }
        }

        public HysysCollection SeparationStages
        {
            get { return new HysysCollection(StageList); }
        }

        /// <summary>
        /// The feeds attached at ":Stream.504.n".
        /// </summary>
        public HysysCollection TraySectionFeeds
        {
            get { return AttachedUnder(":Stream.504."); }
        }

        public HysysCollection LiquidDrawStreams
        {
            get { return AttachedUnder(":MaterialStream.505."); }
        }

        public HysysCollection VapourDrawStreams
        {
            get { return AttachedUnder(":MaterialStream.506."); }
        }

        public HysysCollection WaterDrawStreams
        {
            get { return AttachedUnder(":MaterialStream.507."); }
        }
    }

    public class SeparationStage : HysysObject
    {
        public RealVariable SubCoolTemperature
        {
            get { return GetVariable("SubCoolTemperature"); }
        }

        public RealVariable SubCoolDeltaTemperature
        {
            get { return GetVariable("SubCoolDeltaTemperature"); }
        }
    }
}
