using System.Globalization;

namespace VALTEMEX.Core
{
    /// <summary>
    /// Text forms of values that do not depend on the user's culture: numbers with a point as decimal
    /// separator and no group separators, as formulas and stored data expect them.
    /// </summary>
    public static class FormatExtensions
    {
        public static string ToUSFormatString(this decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The text with its first character in upper case (Invariant culture); null or empty text comes back as is.
        /// </summary>
        public static string FirstCharToUpper(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            return char.ToUpperInvariant(value[0]) + value.Substring(1);
        }
    }
}
