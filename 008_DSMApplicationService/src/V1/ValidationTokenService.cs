/*
 * Exposes operations on validation tokens passed in as strings: extend, revoke, validate, and read
 * the valid-until time. Each call rejects null or empty input, turns the string into a token
 * object with the factory, and hands it to the token store. Every store call, and the facade
 * check, goes through ValidationTokenWrapper.WrapWithFault. Extend, revoke and time checks first
 * require the facade to return Found or Ok, while Validate skips that check and returns the
 * store's raw result.
 */
namespace DSMApplication.Service.V1
{
    using System;
    using System.ServiceModel;
    using Castle.Core.Logging;
    using PRIRONOR.TD.Contracts.Tokens;

    public class ValidationTokenService : IValidationTokenService
    {
        private readonly IValidationTokenFacade _tokenFacade;
        private readonly IValidationTokenStore _tokenStore;
        /// <summary>
        /// Turns each incoming token string into the token object that the store methods take.
        /// </summary>
        private readonly IValidationTokenFactory _tokenFactory;

        /// <summary>
        /// Defaults to a no-op logger, so the Debug calls work even when no logger is injected.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <summary>
        ///     The valid token results
        /// </summary>
        private static readonly TokenValidationResult[] AcceptableValidationResults
            = new[] { TokenValidationResult.Found, TokenValidationResult.Ok };



        public ValidationTokenService(IValidationTokenFacade tokenFacade, IValidationTokenStore tokenStore, IValidationTokenFactory tokenFactory)
        {
            _tokenFacade = tokenFacade;
            _tokenStore = tokenStore;
            _tokenFactory = tokenFactory;
        }


        #region IValidationTokenService Members

        public DateTime ExtendToken(string token)
        {
            // Null or empty input is rejected before the facade or the store is touched.
            if (string.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException(token);
            }

            // Only Found or Ok from the facade let the extension go ahead; any other result
            // becomes a typed InvalidTokenException fault with the message "Token is invalid".
            if (!ValidationTokenWrapper.WrapWithFault(() => _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }

            Logger.Debug("Extending token");
            // The store returns the new expiry time, which is logged and handed back to the
            // caller.
            var extendedTo = ValidationTokenWrapper.WrapWithFault(() => _tokenStore.ExtendToken(_tokenFactory.CreateToken(token)));
            Logger.Debug($"Token extended till {extendedTo}");

            return extendedTo;
        }

        public void RevokeToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException(token);
            }

            // The same Found-or-Ok gate as ExtendToken, so revoking needs the facade to accept
            // first.
            if (!ValidationTokenWrapper.WrapWithFault(() => _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }

            Logger.Debug("Revoking token");
            ValidationTokenWrapper.WrapWithFault(() => _tokenStore.RevokeToken(_tokenFactory.CreateToken(token)));
            Logger.Debug("Token revoked");
        }

        /// <summary>
        /// Validate token
        /// </summary>
        /// <param name="token">
        /// The <see cref="string"/> token
        /// </param>
        /// <returns>
        /// The <see cref="TokenValidationResult"/> token validation result
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// thrown if the token is null or empty
        /// </exception>
        public TokenValidationResult Validate(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException(token);
            }

            Logger.Debug("Validating token");
            // Unlike the other operations, nothing here rejects an unacceptable result, so callers
            // receive any result the store reports.
            var result = ValidationTokenWrapper.WrapWithFault(() => _tokenStore.Validate(_tokenFactory.CreateToken(token)));
            Logger.Debug($"Token validated with result: {result}");

            return result;
        }

        public DateTime CheckTokenValidTime(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                throw new ArgumentNullException(token);
            }

            // The valid-until time is read from the store only after the same Found-or-Ok facade
            // check.
            if (!ValidationTokenWrapper.WrapWithFault(() => _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }

            Logger.Debug("Checking token validation time");
            var validTime = ValidationTokenWrapper.WrapWithFault(() => _tokenStore.CheckTokenValidTime(_tokenFactory.CreateToken(token)));
            Logger.Debug($"Token validation time is {validTime}");

            return validTime;
        }

        #endregion
    }
}
