namespace HYSYSObjects
{
    /// <summary>
    /// A phase envelope utility
    /// </summary>
    public class HYSYSPhaseEnvelope : HYSYSBaseObject
    {
    }
}
