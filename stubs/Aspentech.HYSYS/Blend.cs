// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
using System.Collections.Generic;

namespace Aspentech.HYSYS
{
    public enum BlendCutOptionType_enum
    {
        blendCutOptionSpecifyRanges,
    }

    /// <summary>
    /// A blend of assays: the assays added, its cut ranges and the stream it is installed into.
    /// </summary>
    public class Blend : HysysObject
    {
        public List<string> AssayNames = new List<string>();
        public bool UserRangesSubmitted;
        public string InstalledStream;
        public RealFlexVariable EndRangeTemperatureVariable = new RealFlexVariable();

        public BlendCutOptionType_enum CutOptionType { get; set; }

        public object NumberOfCutsInRangeValue { get; set; }

        /// <summary>
        /// A blend is ready once it holds an assay.
        /// </summary>
        public bool IsReadyToInstall
        {
            get { return AssayNames.Count > 0; }
        }

        public RealVariable InitialCutPoint
        {
            get { return GetVariable("InitialCutPoint"); }
        }

        public RealFlexVariable EndRangeTemperature
        {
            get { return EndRangeTemperatureVariable; }
        }

        public void AddAssay(object assayName)
        {
            AssayNames.Add(assayName as string);
        }

        public void SubmitUserRanges()
        {
            UserRangesSubmitted = true;
        }

        public void InstallIntoStream(string streamName)
        {
            InstalledStream = streamName;
        }
    }
}
