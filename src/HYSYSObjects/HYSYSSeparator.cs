namespace HYSYSObjects
{
    /// <summary>
    /// A separator (flash tank)
    /// </summary>
    public class HYSYSSeparator : HYSYSUnitOperationBase
    {
    }
}
