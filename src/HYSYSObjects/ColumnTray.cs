using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A trayed section of a column, for tray sizing
    /// </summary>
    public class ColumnTray
    {
        /// <summary>
        /// Get or set the section's first stage
        /// </summary>
        public int StartStage
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the section's last stage
        /// </summary>
        public int EndStage
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the kind of tray
        /// </summary>
        public TrayTypeEnum TrayType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set whether the diameter is computed or the flooding rated
        /// </summary>
        public HydraulicsCalulationModeEnum CalculationMode
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the number of flow paths
        /// </summary>
        public int NumberOfFlowPaths
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the tray spacing
        /// </summary>
        public DoubleValue TraySpacing
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the maximum flooding, in percent
        /// </summary>
        public double MaxFlooding
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the section diameter
        /// </summary>
        public DoubleValue SectionDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the sieve hole area
        /// </summary>
        public DoubleValue HoleArea
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the sieve hole diameter
        /// </summary>
        public DoubleValue SieveHoleDiameter
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the valve thickness
        /// </summary>
        public DoubleValue ValveThickness
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the downcomer clearance
        /// </summary>
        public DoubleValue DowncomerClearaness
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the weir height
        /// </summary>
        public DoubleValue WeirHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the side downcomer top width
        /// </summary>
        public DoubleValue SideDCTopWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the centre downcomer top width
        /// </summary>
        public DoubleValue CenterDCTopWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the off-side downcomer top width
        /// </summary>
        public DoubleValue OffSideDCTopWidth
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the off-centre downcomer top width
        /// </summary>
        public DoubleValue OffCenterDCTopWidth
        {
            get;
            set;
        }
    }
}
