namespace HYSYSObjects
{
    /// <summary>
    /// A pump
    /// </summary>
    public class HYSYSPump : HYSYSUnitOperationBase
    {
    }
}
