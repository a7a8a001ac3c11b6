namespace Common
{
    /// <summary>
    /// A separation efficiency on a mass basis
    /// (The column converter names it only in a using alias.)
    /// </summary>
    public class SepEffMass
    {
    }
}
