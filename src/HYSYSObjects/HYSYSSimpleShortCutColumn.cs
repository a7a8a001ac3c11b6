namespace HYSYSObjects
{
    /// <summary>
    /// A short-cut column
    /// (The column converter names it only in a using alias.)
    /// </summary>
    public class HYSYSSimpleShortCutColumn : HYSYSUnitOperationBase
    {
    }
}
