namespace Common
{
    /// <summary>
    /// A column of the source model
    /// (The column converter names it only in a using alias.)
    /// </summary>
    public class P2Column
    {
    }
}
