// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A variable holding an array.
    /// </summary>
    public interface RealFlexVariable
    {
        object Values { get; set; }
        void SetValues(object values, object unit);
    }

    /// <summary>
    /// An array variable with the unit it was set in; null until set.
    /// </summary>
    public class FlexVariable : RealFlexVariable
    {
        public string Unit = "";

        public object Values { get; set; }

        public void SetValues(object values, object unit)
        {
            Values = values;
            Unit = unit as string ?? "";
        }
    }
}
