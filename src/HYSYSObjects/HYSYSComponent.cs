namespace HYSYSObjects
{
    /// <summary>
    /// The components of the case
    /// </summary>
    public class HYSYSComponent : HYSYSBaseObject
    {
    }
}
