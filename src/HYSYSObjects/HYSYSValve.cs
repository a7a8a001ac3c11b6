namespace HYSYSObjects
{
    /// <summary>
    /// A valve
    /// </summary>
    public class HYSYSValve : HYSYSUnitOperationBase
    {
    }
}
