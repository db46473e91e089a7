using System;

namespace PRIRONOR.ValueMap
{
    /// <summary>
    /// Comparer and formatting rules for each <see cref="StringCase"/>.
    /// </summary>
    public static class StringCaseExtensions
    {
        public static StringComparer GetComparer(this StringCase stringCase)
        {
            switch (stringCase)
            {
                case StringCase.None:
                    return StringComparer.Ordinal;
                case StringCase.Invariant:
                    return StringComparer.InvariantCultureIgnoreCase;
                case StringCase.Insensitive:
                case StringCase.Upper:
                    return StringComparer.OrdinalIgnoreCase;
                default:
                    throw new ArgumentOutOfRangeException(nameof(stringCase), stringCase, null);
            }
        }

        /// <summary>
        /// The text as it is written out under this case rule; null stays null.
        /// </summary>
        public static string Format(this StringCase stringCase, string value)
        {
            if (value == null)
                return null;
            switch (stringCase)
            {
                case StringCase.Upper:
                    return value.ToUpperInvariant();
                default:
                    return value;
            }
        }
    }
}
