namespace HYSYSObjects
{
    /// <summary>
    /// A compressor
    /// </summary>
    public class HYSYSCompressor : HYSYSUnitOperationBase
    {
    }
}
