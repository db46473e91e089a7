using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
    /// <summary>
    /// Validates tokens through the store: the integrity and expiration of the token, and, where a subject is
    /// given, that the token was issued for that subject.
    /// </summary>
    public class ValidationTokenFacade : IValidationTokenFacade
    {
        private readonly IValidationTokenStore _tokenStore;
        private readonly IValidationTokenFactory _tokenFactory;
        private readonly IValidationTokenSearcher _tokenSearcher;

        public ValidationTokenFacade(IValidationTokenStore tokenStore, IValidationTokenFactory tokenFactory, IValidationTokenSearcher tokenSearcher)
        {
            _tokenStore = tokenStore ?? throw new ArgumentNullException(nameof(tokenStore));
            _tokenFactory = tokenFactory ?? throw new ArgumentNullException(nameof(tokenFactory));
            _tokenSearcher = tokenSearcher ?? throw new ArgumentNullException(nameof(tokenSearcher));
        }

        public TokenValidationResult Validate(string subject, string tokenData)
        {
            if (string.IsNullOrEmpty(subject) || string.IsNullOrEmpty(tokenData))
                return TokenValidationResult.Empty;

            var token = _tokenFactory.CreateToken(tokenData);
            var result = _tokenStore.Validate(token);
            if (result == TokenValidationResult.Empty || result == TokenValidationResult.Invalid)
                return result;

            return string.Equals(_tokenStore.GetTokenData(token).Subject, subject, StringComparison.Ordinal)
                ? result
                : TokenValidationResult.Invalid;
        }

        public TokenValidationResult Validate(string subject) =>
            Validate(subject, _tokenSearcher.FindToken().Value);

        public TokenValidationResult Validate() =>
            _tokenStore.Validate(_tokenSearcher.FindToken());

        public bool IsValid(IEnumerable<TokenValidationResult> acceptableResults)
        {
            if (acceptableResults == null)
                throw new ArgumentNullException(nameof(acceptableResults));
            // An expiring token is still valid: where Valid is accepted, so is Expiring (the counters' and the
            // event log's lists name Valid beside Expired or Invalidated).
            var result = Validate();
            return acceptableResults.Contains(result)
                || (result == TokenValidationResult.Expiring && acceptableResults.Contains(TokenValidationResult.Valid));
        }
    }
}
