namespace HYSYSObjects
{
    public partial class HYSYSComponent
    {
        /// <summary>
        /// A blend of an assay into a feed stream
        /// </summary>
        public class HYSYSBlend
        {
            /// <summary>
            /// Get or set the blend's name
            /// </summary>
            public string BlendName
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the name of the assay blended
            /// </summary>
            public string AssaysName
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the feed stream the blend is installed into
            /// </summary>
            public string StreamName
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set whether the cut ranges are given
            /// </summary>
            public bool IsUserRanges
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the unit of the cut temperatures
            /// </summary>
            public string TempUnit
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the initial cut point
            /// </summary>
            public double InitialCutPointValue
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the end temperature of each cut range
            /// </summary>
            public double[] EndRangeTemperatureValue
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the number of cuts in each range
            /// </summary>
            public int[] NumberOfCutsInRangeValue
            {
                get;
                set;
            }
        }
    }
}
