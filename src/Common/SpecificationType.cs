namespace Common
{
    /// <summary>
    /// What a spec is on.
    /// </summary>
    public enum SpecificationType
    {
        UO,
        MS,
        IS,
        FLOW,
    }
}
