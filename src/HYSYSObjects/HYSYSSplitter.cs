namespace HYSYSObjects
{
    /// <summary>
    /// A splitter (tee)
    /// </summary>
    public class HYSYSSplitter : HYSYSUnitOperationBase
    {
    }
}
