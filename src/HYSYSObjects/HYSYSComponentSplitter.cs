namespace HYSYSObjects
{
    /// <summary>
    /// A component splitter
    /// </summary>
    public class HYSYSComponentSplitter : HYSYSUnitOperationBase
    {
    }
}
