namespace HYSYSObjects
{
    /// <summary>
    /// The fluid packages of the case
    /// </summary>
    public class HYSYSFluidPackages : HYSYSBaseObject
    {
    }
}
