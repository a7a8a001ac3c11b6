namespace HYSYSObjects
{
    /// <summary>
    /// A conversion reactor
    /// </summary>
    public class HYSYSConversionReactor : HYSYSUnitOperationBase
    {
    }
}
