using System.Collections.Generic;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A property table utility
    /// </summary>
    public class HYSYSPropertyTableUtility : HYSYSBaseObject
    {
        /// <summary>
        /// Get or set whether the table gives the K values of COMPi and COMPj
        /// </summary>
        public bool Kvalue
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the table gives the heat curve (H-curve) of the stream
        /// </summary>
        public bool IsHCurve
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the heat curve is at the dew or bubble point, over temperature
        /// </summary>
        public bool IsDewBubP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the heat curve is at the dew or bubble point, over pressure
        /// </summary>
        public bool IsDewBubT
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the name of the stream of the heat curve
        /// </summary>
        public string StreamID
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the first component of the K-value table
        /// </summary>
        public string COMPi
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the second component of the K-value table
        /// </summary>
        public string COMPj
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fixed pressure; null when not given
        /// </summary>
        public DoubleValue PRESSURE
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the fixed temperature; null when not given
        /// </summary>
        public DoubleValue TEMP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure range (lower and upper bound); null when not given
        /// </summary>
        public DoubleValues PRESSUREs
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the temperature range (lower and upper bound); null when not given
        /// </summary>
        public DoubleValues TEMPERATUREs
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure step; null when not given
        /// </summary>
        public DoubleValue DP
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the temperature step; null when not given
        /// </summary>
        public DoubleValue DT
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the vapour fraction of a dew or bubble point curve; null when not given
        /// </summary>
        public DoubleValue VaporFraction
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of points
        /// </summary>
        public int Points
        {
            get;
            set;
        }

        /// <summary>
        /// Get the notes written while converting
        /// </summary>
        public List<string> ConvertNotes
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSPropertyTableUtility()
        {
            this.ConvertNotes = new List<string>();
        }
    }
}
