namespace HYSYSObjects
{
    /// <summary>
    /// A pipe
    /// </summary>
    public class HYSYSPipe : HYSYSUnitOperationBase
    {
    }
}
