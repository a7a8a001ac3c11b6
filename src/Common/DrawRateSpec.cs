namespace Common
{
    /// <summary>
    /// A draw rate spec of a column of the source model
    /// (The column converter names it only in a using alias.)
    /// </summary>
    public class DrawRateSpec
    {
    }
}
