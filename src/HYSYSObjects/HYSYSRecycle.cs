namespace HYSYSObjects
{
    /// <summary>
    /// A recycle: its first inlet and first outlet stream are joined
    /// </summary>
    public class HYSYSRecycle : HYSYSUnitOperationBase
    {
    }
}
