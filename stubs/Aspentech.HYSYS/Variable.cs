// Stand-in for the simulator's automation library: not the real library. It keeps what the code
// sets on it and computes nothing.
namespace Aspentech.HYSYS
{
    public interface RealVariable
    {
        double Value { get; set; }
        bool CanModify { get; }
        void SetValue(double value, object unit);
        void Erase();
    }

    public interface InternalRealVariable : RealVariable
    {
    }

    public interface InternalTextVariable
    {
        string Value { get; set; }
    }

    /// <summary>
    /// One variable: a number with the unit it was set in (unknown is -32767, the simulator's
    /// empty value), or a text.
    /// </summary>
    public class Variable : InternalRealVariable, InternalTextVariable
    {
        public const double Empty = -32767;
        public double Number = Empty;
        public string Unit = "";
        public string Text = "";
        public bool ReadOnly;

        public double Value
        {
            get { return Number; }
            set { Number = value; Unit = ""; }
        }

        string InternalTextVariable.Value
        {
            get { return Text; }
            set { Text = value; }
        }

        public bool CanModify
        {
            get { return !ReadOnly; }
        }

        public void SetValue(double value, object unit)
        {
            Number = value;
            Unit = unit as string ?? "";
        }

        /// <summary>
        /// Makes the value unknown again.
        /// </summary>
        public void Erase()
        {
            Number = Empty;
            Unit = "";
        }
    }
}
