namespace HYSYSObjects
{
    /// <summary>
    /// A depressuring utility
    /// </summary>
    public class HYSYSDerpessureUtility : HYSYSBaseObject
    {
    }
}
