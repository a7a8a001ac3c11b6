namespace HYSYSObjects
{
    /// <summary>
    /// How a stream cutter carries the state of its inlet over to its outlet.
    /// </summary>
    public enum TransferBasisEnum
    {
        MoleFrac,
        MaterialStream,
        Dew,
        DewWithSetP,
        BubbleWithSetP,
    }
}
