using System;

namespace VALTEMEX.Core
{
    /// <summary>
    /// The result of comparing a string value against a phrase that may start with a wildcard.
    /// </summary>
    public interface IWildcardLookupResult
    {
        bool Success { get; }
        string Source { get; }
        string Phrase { get; }
        StringComparison Comparison { get; }
    }
}
