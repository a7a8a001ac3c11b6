namespace HYSYSObjects
{
    /// <summary>
    /// A material stream
    /// </summary>
    public class HYSYSStream : HYSYSBaseObject
    {
    }
}
