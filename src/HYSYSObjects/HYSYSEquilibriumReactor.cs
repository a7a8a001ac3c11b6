namespace HYSYSObjects
{
    /// <summary>
    /// An equilibrium reactor
    /// </summary>
    public class HYSYSEquilibriumReactor : HYSYSUnitOperationBase
    {
    }
}
