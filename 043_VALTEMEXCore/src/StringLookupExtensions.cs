using System;

namespace VALTEMEX.Core
{
    /// <summary>
    /// String comparisons used by the wildcard lookup; a null on either side gives false instead of an exception.
    /// </summary>
    public static class StringLookupExtensions
    {
        public static bool Contains(this string source, string value, StringComparison comparison)
        {
            return source != null && value != null && source.IndexOf(value, comparison) >= 0;
        }

        public static bool SafeStartsWith(this string source, string value, StringComparison comparison)
        {
            return source != null && value != null && source.StartsWith(value, comparison);
        }
    }
}
