using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A material stream
    /// </summary>
    public class HYSYSStream : HYSYSBaseObject
    {
        /// <summary>
        /// A stream's composition: an amount of each component on one basis
        /// </summary>
        public class StreamComposition
        {
            /// <summary>
            /// Get or set each component's amount, by its HYSYS name
            /// </summary>
            public Dictionary<string, double> Data
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the basis of the amounts
            /// </summary>
            public CompostionBasisTypes Basis
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the unit of the amounts
            /// </summary>
            public string CompositionUOM
            {
                get;
                set;
            }

            /// <summary>
            /// Constructor function
            /// </summary>
            public StreamComposition()
            {
                this.Data = new Dictionary<string, double>();
            }
        }

        /// <summary>
        /// Get or set the unit operation the stream comes from; null for a feed
        /// </summary>
        public HYSYSUnitOperationBase Source
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the temperature
        /// </summary>
        public DoubleValue Temp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure
        /// </summary>
        public DoubleValue Pressure
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the vapour fraction
        /// </summary>
        public DoubleValue VaporFrac
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the flow rate with its basis
        /// </summary>
        public TypeUnitValue Rate
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the mass flow is cleared before the rate is set
        /// </summary>
        public bool NeedSetRateZero
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the stream is made from an assay
        /// </summary>
        public bool IsAssayStream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the notes written while converting
        /// </summary>
        public string ConvertNotes
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the composition
        /// </summary>
        public StreamComposition Composition
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSStream()
        {
            this.Composition = new StreamComposition();
        }
    }
}
