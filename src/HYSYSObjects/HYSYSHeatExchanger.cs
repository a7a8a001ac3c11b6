namespace HYSYSObjects
{
    /// <summary>
    /// A heat exchanger
    /// </summary>
    public class HYSYSHeatExchanger : HYSYSUnitOperationBase
    {
    }
}
