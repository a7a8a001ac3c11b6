using System.Globalization;

namespace Common
{
    /// <summary>
    /// A value kept as text with its qualifier (a basis such as "M", "W", "LV").
    /// </summary>
    public class QualifierValue
    {
        /// <summary>
        /// Get or set the qualifier
        /// </summary>
        public string Qualifier
        {
            get;
            set;
        }

        /// <summary>
        /// Get or set the value as text
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Constructor function
        /// </summary>
        public QualifierValue(string qualifier, string value)
        {
            this.Qualifier = qualifier;
            this.Value = value;
        }

        /// <summary>
        /// The value as a number (current culture first, as written by ToString(), then
        /// invariant); 0 when it is not a number.
        /// </summary>
        public double GetValueAsDouble()
        {
            double result;
            if (double.TryParse(this.Value, NumberStyles.Float, CultureInfo.CurrentCulture, out result)
                || double.TryParse(this.Value, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }
    }
}
