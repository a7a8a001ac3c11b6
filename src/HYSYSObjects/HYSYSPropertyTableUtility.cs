namespace HYSYSObjects
{
    /// <summary>
    /// A property table utility
    /// </summary>
    public class HYSYSPropertyTableUtility : HYSYSBaseObject
    {
    }
}
