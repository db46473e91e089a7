/*
 * Classifies a match of a source string against a phrase, where a leading asterisk means the rest
 * of the phrase may appear anywhere in the source.
 */
using System;

namespace VALTEMEX.Core
{
    public static class WildcardLookupExtensions
    {
        public static IWildcardLookupResult WildcardLookup(this string source, string phrase, StringComparison comparison)
        {
            if (!(phrase?.StartsWith("*") ?? false))
            {
                return new WildcardLookupNotUsed(source, phrase, comparison);
            }

            // Example: source "ABC123" with "*123" succeeds; a bare "*", an empty or null source,
            // or a remainder that is absent all fail.
            return string.IsNullOrEmpty(source) || phrase.Length == 1 || !source.Contains(phrase.Substring(1), comparison) ?
                    new WildcardLookupFail(source, phrase, comparison) :
                    new WildcardLookupSuccess(source, phrase, comparison);
        }

        /// <summary>
        /// True for a wildcard success; with no wildcard it defers to the string SafeStartsWith;
        /// false otherwise, including for null.
        /// </summary>
        public static bool SafeStartsWith(this IWildcardLookupResult lookup)
        {
            if (lookup != null && lookup.Success)
            {
                return true;
            }

            return lookup is WildcardLookupNotUsed && lookup.Source.SafeStartsWith(lookup.Phrase, lookup.Comparison);
        }
    }
}
