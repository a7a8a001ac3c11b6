namespace HYSYSObjects
{
    /// <summary>
    /// An air cooler
    /// </summary>
    public class HYSYSAirCooler : HYSYSUnitOperationBase
    {
    }
}
