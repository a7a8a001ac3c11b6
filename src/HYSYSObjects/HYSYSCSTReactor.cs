namespace HYSYSObjects
{
    /// <summary>
    /// A continuous stirred tank reactor
    /// </summary>
    public class HYSYSCSTReactor : HYSYSUnitOperationBase
    {
    }
}
