/*
 * Parses a number string of unknown culture by matching it against three digit-grouping patterns,
 * then parsing with the culture paired with the first pattern that matches.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace PRIRONOR.Certificates.Metadata
{
    public static class DecimalGuessParser
    {
        /// <summary>
        /// Keys are regular expressions. The en-US pattern expects comma groups before a dot, de-DE
        /// dot groups before a comma, and pl-PL space groups before a comma.
        /// </summary>
        private static readonly Dictionary<string, CultureInfo> CultureInfoCache = new Dictionary<string, CultureInfo>
        {
            {@"^-?\.?(:?[\d,]+\.)*\d+$", new CultureInfo("en-US")},
            {@"^-?(:?[\d.]+,)*\d+$", new CultureInfo("de-DE")},
            {@"^-?(:?[\d ]+,)*\d+$", new CultureInfo("pl-PL")}
        };

        /// <summary>
        /// Example: "1.234,5" fails the first pattern and matches the second, so de-DE parses it as
        /// 1234.5; "1,234.5" matches the first and en-US gives 1234.5. No match, or a failed
        /// TryParse, gives false with null.
        /// </summary>
        public static bool TryGuessDecimalFromValue(string numberString, out decimal? value)
        {
            var ci = CultureInfoCache.Where(x => Regex.IsMatch(numberString, x.Key)).Select(x => x.Value).FirstOrDefault();
            if (ci == null)
            {
                value = null;
                return false;
            }

            decimal temp;
            if (!decimal.TryParse(numberString, NumberStyles.Number, ci, out temp))
            {
                value = null;
                return false;
            }

            value = temp;
            return true;
        }

    }
}
