namespace Common
{
    /// <summary>
    /// A specification of a unit operation given by the source model.
    /// </summary>
    public class Specification
    {
    }
}
