namespace HYSYSObjects
{
    /// <summary>
    /// A mixer
    /// </summary>
    public class HYSYSMixer : HYSYSUnitOperationBase
    {
    }
}
