namespace HYSYSObjects
{
    /// <summary>
    /// The basis of a stream's composition: fractions or flows, on a mole, mass, liquid volume
    /// or gas basis.
    /// </summary>
    public enum CompostionBasisTypes
    {
        FRAC,
        MOLEFRAC,
        MASSFRAC,
        VOLFRAC,
        MOLAR,
        RGTON,
        GASFLOW,
        GASVOLFLOW,
        Mole,
        Weight,
        Volume,
        MoleFraction,
        WeightFraction,
        VolumeFraction,
    }
}
