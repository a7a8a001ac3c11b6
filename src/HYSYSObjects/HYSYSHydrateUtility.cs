namespace HYSYSObjects
{
    /// <summary>
    /// A hydrate utility
    /// </summary>
    public class HYSYSHydrateUtility : HYSYSBaseObject
    {
    }
}
