namespace HYSYSObjects
{
    /// <summary>
    /// A multi-stream (LNG) heat exchanger
    /// </summary>
    public class HYSYSLNGHeatExchanger : HYSYSUnitOperationBase
    {
    }
}
