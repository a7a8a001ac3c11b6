using Common;

namespace HYSYSObjects
{
    /// <summary>
    /// A packed section of a column, for tray sizing
    /// </summary>
    public class columnPack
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
        /// Get or set whether the diameter is computed or the flooding rated
        /// </summary>
        public HydraulicsCalulationModeEnum CalculationMode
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
        /// Get or set whether the packing is random (else structured)
        /// </summary>
        public bool IsRandomPack
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the source model's code of the random packing (1 to 26)
        /// </summary>
        public int RandomPackType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the size of the random packing
        /// </summary>
        public DoubleValue RandomPackSize
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the vendor of the structured packing
        /// </summary>
        public StructuredPackTypeEnum StructurePackType
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the structured packing's type text
        /// </summary>
        public string StructurePackDetail
        {
            get;
            set;
        }
    }
}
