// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    /// <summary>
    /// A variable holding one number a component; Values is an object holding double[], as over
    /// COM.
    /// </summary>
    public class RealFlexVariable
    {
        public object Values = new double[0];
        public string Unit = "";

        public void SetValues(object values, object unit = null)
        {
            Values = values;
            Unit = unit as string ?? "";
        }
    }
}
