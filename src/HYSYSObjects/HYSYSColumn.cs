namespace HYSYSObjects
{
    /// <summary>
    /// A column
    /// </summary>
    public class HYSYSColumn : HYSYSUnitOperationBase
    {
    }
}
