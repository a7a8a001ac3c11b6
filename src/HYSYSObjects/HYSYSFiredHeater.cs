namespace HYSYSObjects
{
    /// <summary>
    /// A fired heater
    /// </summary>
    public class HYSYSFiredHeater : HYSYSUnitOperationBase
    {
    }
}
