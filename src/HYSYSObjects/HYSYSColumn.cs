using System.Collections.Generic;
using Aspentech.HYSYS;
using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A column
    /// </summary>
    public class HYSYSColumn : HYSYSUnitOperationBase
    {
        /// <summary>
        /// Get or set the number of stages, condenser and reboiler included
        /// </summary>
        public int stageNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the column has a condenser
        /// </summary>
        public bool bCondenserExist
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the column has a reboiler
        /// </summary>
        public bool bReboilerExist
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pressure drop over the column
        /// </summary>
        public DoubleValue ColumnPressureDrop
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the duties: by duty number, the value on each stage
        /// </summary>
        public Dictionary<int, Dictionary<int, TypeUnitValue>> DutySpec
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the energy stream of each duty, by "UID_dutyNumber"
        /// </summary>
        public Dictionary<string, ProcessStream> QStreamForDuty
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the condenser in the case
        /// </summary>
        public Condenser conderser
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the reboiler in the case
        /// </summary>
        public Reboiler reboiler
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pumparound of each stage in the case, by stage number
        /// </summary>
        public Dictionary<string, BackDoor> paColl
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public HYSYSColumn()
        {
            this.DutySpec = new Dictionary<int, Dictionary<int, TypeUnitValue>>();
            this.QStreamForDuty = new Dictionary<string, ProcessStream>();
            this.paColl = new Dictionary<string, BackDoor>();
        }
    }
}
