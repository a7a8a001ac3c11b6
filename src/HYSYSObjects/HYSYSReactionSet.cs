namespace HYSYSObjects
{
    /// <summary>
    /// A reaction set
    /// </summary>
    public class HYSYSReactionSet : HYSYSBaseObject
    {
    }
}
