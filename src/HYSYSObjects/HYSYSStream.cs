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
        /// A stream's composition: each component's value under its HYSYS name, on one basis.
        /// </summary>
        public class StreamComposition
        {
            /// <summary>
            /// Get or set the values by component name
            /// </summary>
            public Dictionary<string, double> Data
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the basis of the values
            /// </summary>
            public CompostionBasisTypes Basis
            {
                get;
                set;
            }

            /// <summary>
            /// Get or set the unit of the values when they are flows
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
        /// Get or set the stream's name
        /// </summary>
        public string Stream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the unit the stream comes from (null for a feed)
        /// </summary>
        public HYSYSUnitOperationBase Source
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the unit the stream goes to (null for a product)
        /// </summary>
        public HYSYSUnitOperationBase Destination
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
        /// Get or set the rate with its basis type ("M", "W", "LV", "GV", ...)
        /// </summary>
        public TypeUnitValue Rate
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
        /// Get or set the name of the stream whose conditions this one copies
        /// </summary>
        public string RefStream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fluid package name
        /// </summary>
        public string FluidPackage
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
        /// Get or set whether the rate has been given through a reference splitter
        /// </summary>
        public bool IsRateHaveBeenSet
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the rate is written although the stream has a source
        /// </summary>
        public bool IsNeedSetRateForRefStream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the stream's values come from a column flow export
        /// </summary>
        public bool bSourceIsTFlow
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the stream is a column flow export that is not made in the case
        /// </summary>
        public bool IsPseudoStreamWithNoTarget
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the stream is an assay stream
        /// </summary>
        public bool IsAssayStream
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the stream's rate is set to zero
        /// </summary>
        public bool NeedSetRateZero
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

        /// <summary>
        /// The stream of that name, from the converted objects; null when there is none.
        /// </summary>
        public static HYSYSStream GetStreamByName(string name)
        {
            HYSYSBaseObject obj;
            if (name != null && g_Map.TryGetValue(string.Format("STREAM\\{0}", name), out obj))
            {
                return obj as HYSYSStream;
            }
            return null;
        }

        /// <summary>
        /// A new stream with the values of the given one and a copy of its composition. The copy
        /// has no source: it is a new stream (a recycle's outlet) whose own values are written.
        /// </summary>
        public static HYSYSStream Clone(HYSYSStream stream)
        {
            HYSYSStream copy = (HYSYSStream)stream.MemberwiseClone();
            copy.Source = null;
            copy.Composition = new StreamComposition();
            if (stream.Composition != null)
            {
                copy.Composition.Basis = stream.Composition.Basis;
                copy.Composition.CompositionUOM = stream.Composition.CompositionUOM;
                copy.Composition.Data = new Dictionary<string, double>(stream.Composition.Data);
            }
            return copy;
        }
    }
}
