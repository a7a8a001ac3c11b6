namespace HYSYSObjects
{
    /// <summary>
    /// A Gibbs reactor
    /// </summary>
    public class HYSYSGibbsReactor : HYSYSUnitOperationBase
    {
    }
}
