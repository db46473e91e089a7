using System;
using System.Globalization;

namespace BELDAVIK.Core.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// True when the value lies within the bounds, both included. Without compareTime only the dates
        /// count, so a whole last day lies within a range that ends on it.
        /// </summary>
        public static bool IsBetween(this DateTime value, DateTime from, DateTime to, bool compareTime = true)
        {
            return compareTime
                ? value >= from && value <= to
                : value.Date >= from.Date && value.Date <= to.Date;
        }

        /// <summary>
        /// The date and time a sortable ("s", e.g. 2026-12-13T10:40:00) or other invariant text stands for.
        /// </summary>
        public static DateTime ToDateTime(this string value)
        {
            return DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }

        /// <summary>
        /// As ToDateTime; null, empty or unreadable text gives null.
        /// </summary>
        public static DateTime? ToNullableDateTime(this string value)
        {
            DateTime result;
            return !string.IsNullOrWhiteSpace(value) && DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result)
                ? result
                : null;
        }
    }
}
