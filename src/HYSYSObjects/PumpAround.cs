using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A pump-around of a column: a draw from one stage returned to another
    /// </summary>
    public class PumpAround
    {
        /// <summary>
        /// Get or set the pump-around's name (empty: named by its trays)
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the draw stage
        /// </summary>
        public int SourceTrayNo
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the return stage
        /// </summary>
        public int TargetTrayNo
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the drawn phase (V or L)
        /// </summary>
        public string DrawPhase
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the pump-around rate (Type: flow basis)
        /// </summary>
        public TypeUnitValue PumparoundRate
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the liquid fraction of the return
        /// </summary>
        public DoubleValue ReturnStreamLiqFrac
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the return temperature
        /// </summary>
        public DoubleValue ReturnStreamTemp
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the temperature change from draw to return
        /// </summary>
        public DoubleValue ReturnStreamTempChange
        {
            get;
            set;
        }
    }
}
