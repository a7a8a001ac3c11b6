namespace HYSYSObjects
{
    /// <summary>
    /// A stream cutter
    /// </summary>
    public class HYSYSCutter : HYSYSUnitOperationBase
    {
    }
}
