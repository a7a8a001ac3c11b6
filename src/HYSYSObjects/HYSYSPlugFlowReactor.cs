namespace HYSYSObjects
{
    /// <summary>
    /// A plug flow reactor
    /// </summary>
    public class HYSYSPlugFlowReactor : HYSYSUnitOperationBase
    {
    }
}
