using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Common
{
    /// <summary>
    /// Cuts property expressions such as "RATE(WT,KG/H)" or "DUTY(2)" into their parts.
    /// </summary>
    public static class ParseUtilty
    {
        private static readonly string[] _FlowBases = { "M", "W", "WT", "LV", "GV", "V", "L" };

        /// <summary>
        /// The text between the first "(" and the last ")", trimmed; empty when there is none.
        /// </summary>
        public static string GetParentheses(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            int start = text.IndexOf('(');
            int end = text.LastIndexOf(')');
            if (start < 0)
            {
                return string.Empty;
            }
            if (end <= start)
            {
                end = text.Length;
            }
            return text.Substring(start + 1, end - start - 1).Trim();
        }

        /// <summary>
        /// The parts between commas, trimmed.
        /// </summary>
        public static string[] CutByComma(string text)
        {
            if (text == null)
            {
                return new string[0];
            }
            return text.Split(',').Select(s => s.Trim()).ToArray();
        }

        /// <summary>
        /// The non-empty parts between spaces or commas.
        /// </summary>
        public static List<string> CutBySpaceOrComma(string text)
        {
            if (text == null)
            {
                return new List<string>();
            }
            return text.Split(new[] { ' ', ',', '\t' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        /// <summary>
        /// The parts before and after "=", trimmed; no part for an empty text.
        /// </summary>
        public static string[] CutByEqual(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return new string[0];
            }
            return text.Split('=').Select(s => s.Trim()).ToArray();
        }

        /// <summary>
        /// The name that a property names in its parentheses ("PROD(DRAW1)" gives "DRAW1"): the
        /// first part that is not a number, without quotes. With no parentheses, the text itself.
        /// </summary>
        public static string GetStringValue(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            string inner = text.Contains("(") ? GetParentheses(text) : text.Trim();
            string[] parts = CutByComma(inner);
            double number;
            foreach (string part in parts)
            {
                string name = part.Trim('"', '\'', ' ');
                if (name.Length > 0 && !double.TryParse(name, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return name;
                }
            }
            return parts.Length > 0 ? parts[0].Trim('"', '\'', ' ') : string.Empty;
        }

        /// <summary>
        /// Reads the flow basis ("M", "W", "WT", "LV", "GV", "V", "L"), the unit and a number (a
        /// percent point, an API value, a scale) from the parentheses of a property name such as
        /// "RATE(WT,KG/H)" or "TBP(LV,50)". Each one is only overwritten when the name carries it.
        /// </summary>
        public static void GetFlowbasisAndUnit(string propertyName, ref string flowBasis, ref string unit, ref double value)
        {
            if (string.IsNullOrEmpty(propertyName) || !propertyName.Contains("("))
            {
                return;
            }
            foreach (string part in CutBySpaceOrComma(GetParentheses(propertyName)))
            {
                double number;
                string upper = part.ToUpperInvariant();
                if (_FlowBases.Contains(upper))
                {
                    flowBasis = upper;
                }
                else if (double.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    value = number;
                }
                else
                {
                    unit = part;
                }
            }
        }
    }
}
