namespace HYSYSObjects
{
    /// <summary>
    /// The kind of a separator
    /// </summary>
    public enum HYSYSSeparatorType
    {
        TwoPhase,
        ThreePhase,
    }
}
