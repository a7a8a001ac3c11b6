// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    public enum evtVariableType_enum
    {
        evtVariableType_RealVariable,
        evtVariableType_Temperature,
        evtVariableType_Fraction,
    }

    /// <summary>
    /// A user property of the oil manager.
    /// </summary>
    public class UserProperty : HysysObject
    {
        public evtVariableType_enum UserPropertyVariableType { get; set; }
    }
}
