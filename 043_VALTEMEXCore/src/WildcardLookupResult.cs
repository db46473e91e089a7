/*
 * Defines immutable result objects for a wildcard lookup: a base class holds the outcome together
 * with the source, phrase and comparison it came from, and three subclasses fix the outcome.
 * Success and NotUsed are sealed. NotUsed derives from Fail, so it reports Success as false, and
 * callers tell the two apart by type.
 */
using System;

/// <summary>
/// Values that represent the result of comparing a string value against a phrase (optionally including a wildcard)
/// using a <see cref="StringComparison"/>.
/// </summary>
namespace VALTEMEX.Core
{
    internal abstract class WildcardLookupResult : IWildcardLookupResult, IEquatable<WildcardLookupResult>
    {
        public bool Success { get; }
        public string Source { get; }
        public string Phrase { get; }
        public StringComparison Comparison { get; }

        public WildcardLookupResult(bool success, string source, string phrase, StringComparison comparison)
        {
            Success = success;
            Source = source;
            Phrase = phrase;
            Comparison = comparison;
        }

        /// <summary>
        /// Source and phrase are compared ordinally whatever the stored Comparison is; the concrete
        /// subclass is not compared, so a NotUsed and a Fail with equal values count as equal.
        /// </summary>
        public bool Equals(WildcardLookupResult other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) ||
                (string.Equals(Source, other.Source, StringComparison.Ordinal) &&
                 string.Equals(Phrase, other.Phrase, StringComparison.Ordinal) &&
                 Comparison == other.Comparison &&
                 Success == other.Success);
        }

        public override bool Equals(object obj)
        {
            WildcardLookupResult other = obj as WildcardLookupResult;
            return other != null && Equals(other);
        }

        /// <summary>
        /// Success is left out of the hash; this agrees with Equals, because equal results also
        /// share source, phrase and comparison.
        /// </summary>
        public override int GetHashCode()
        {
            return Tuple.Create(Source, Phrase, Comparison).GetHashCode();
        }

        /// <summary>
        /// When either side is null, object.Equals decides: two nulls are equal, and a single null
        /// is not.
        /// </summary>
        public static bool operator ==(WildcardLookupResult left, WildcardLookupResult right)
        {
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return object.Equals(left, right);
            }

            return left.Equals(right);
        }

        public static bool operator !=(WildcardLookupResult left, WildcardLookupResult right)
        {
            return !(left == right);
        }
    }

    internal sealed class WildcardLookupSuccess : WildcardLookupResult
    {
        public WildcardLookupSuccess(string source, string phrase, StringComparison comparison)
            : base(true, source, phrase, comparison)
        { }
    }

    internal class WildcardLookupFail : WildcardLookupResult
    {
        public WildcardLookupFail(string source, string phrase, StringComparison comparison)
            : base(false, source, phrase, comparison)
        { }
    }

    internal sealed class WildcardLookupNotUsed : WildcardLookupFail
    {
        public WildcardLookupNotUsed(string source, string phrase, StringComparison comparison)
            : base(source, phrase, comparison)
        { }
    }
}
