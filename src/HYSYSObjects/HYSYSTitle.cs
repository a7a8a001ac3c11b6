namespace HYSYSObjects
{
    /// <summary>
    /// The case's title
    /// </summary>
    public class HYSYSTitle : HYSYSBaseObject
    {
    }
}
