namespace HYSYSObjects
{
    /// <summary>
    /// An expander
    /// </summary>
    public class HYSYSExpander : HYSYSUnitOperationBase
    {
    }
}
