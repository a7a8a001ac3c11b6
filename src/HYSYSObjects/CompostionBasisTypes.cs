namespace HYSYSObjects
{
    /// <summary>
    /// The basis of a stream's composition
    /// </summary>
    public enum CompostionBasisTypes
    {
        /// <summary>
        /// Mass flows
        /// </summary>
        Weight,

        /// <summary>
        /// Molar flows
        /// </summary>
        Mole,

        /// <summary>
        /// Liquid volume flows
        /// </summary>
        Volume,

        /// <summary>
        /// Mole fractions
        /// </summary>
        MoleFraction,

        /// <summary>
        /// Mass fractions
        /// </summary>
        WeightFraction,

        /// <summary>
        /// Liquid volume fractions
        /// </summary>
        VolumeFraction,
    }
}
