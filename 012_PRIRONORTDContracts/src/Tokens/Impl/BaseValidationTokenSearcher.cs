/*
 * Collects candidate items from the context finder, turns non-empty strings into tokens through
 * the factory, and drops nulls, empty values and repeats of a value already kept. It then demands
 * exactly one remaining token, otherwise it throws a typed fault. Nothing is kept between calls to
 * FindToken.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PRIRONOR.TD.Contracts.Tokens.Faults;

namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
    /// <summary>
    /// Finds the one validation token of the current context: the context finder yields tokens or token values
    /// (strings); none, or two different ones, is a fault.
    /// </summary>
    public class BaseValidationTokenSearcher : IValidationTokenSearcher
    {
        private readonly IValidationTokenContextFinder _contextFinder;
        private readonly IValidationTokenFactory _tokenFactory;

        public BaseValidationTokenSearcher(IValidationTokenContextFinder contextFinder, IValidationTokenFactory tokenFactory)
        {
            _contextFinder = contextFinder ?? throw new ArgumentNullException(nameof(contextFinder));
            _tokenFactory = tokenFactory ?? throw new ArgumentNullException(nameof(tokenFactory));
        }

        public IValidationToken FindToken()
        {
            var tokens = new List<IValidationToken>();
            // A null sequence from the finder is treated as empty, so it ends in the not-found
            // fault. Items that are neither tokens nor non-empty strings are skipped silently.
            foreach (var item in _contextFinder.FindTokenContext() ?? Enumerable.Empty<object>())
            {
                var token = item as IValidationToken;
                if (token == null && item is string value && value.Length > 0)
                    token = _tokenFactory.CreateToken(value);
                // Duplicates are judged with each kept token's CompareTo, which for
                // BaseValidationToken is an ordinal comparison of Value. So the same value
                // arriving twice, say as a token and as its string, counts once, and only two
                // different values lead to the duplicate fault.
                if (token != null && !string.IsNullOrEmpty(token.Value) && tokens.All(t => t.CompareTo(token) != 0))
                    tokens.Add(token);
            }

            // Both faults are FaultException<T> with a typed detail, so WCF clients can catch the
            // not-found and duplicate cases separately.
            if (tokens.Count == 0)
                throw new FaultException<ValidationTokenNotFoundFault>(
                    new ValidationTokenNotFoundFault { Message = "No validation token was found." },
                    "No validation token was found.");
            if (tokens.Count > 1)
                throw new FaultException<DuplicateValidationTokenFoundFault>(
                    new DuplicateValidationTokenFoundFault { Message = "More than one validation token was found." },
                    "More than one validation token was found.");
            return tokens[0];
        }
    }
}
