using System;

namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Represents a validation token store.
    /// </summary>
    public interface IValidationTokenStore
    {
        /// <summary>
        /// Publishes a validation token for the specified subject.
        /// </summary>
        /// <param name="subject">The subject token for which to publish a validation token.</param>
        /// <returns>A validation token that uniquely identifies within a subject.</returns>
        IValidationToken IssueToken(string subject);

        /// <summary>
        /// Check the point in time of which the token takes place.
        /// </summary>
        /// <param name="token">The validation token to locate.</param>
        /// <returns>The point in time of which the validation token takes place.</returns>
        DateTime CheckTokenValidTime(IValidationToken token);

        /// <summary>
        /// Gets the information regarding the specified validation token.
        /// </summary>
        /// <param name="token">The validation token to locate.</param>
        /// <returns>The validation token details.</returns>
        IValidationTokenData GetTokenData(IValidationToken token);

        /// <summary>
        /// Extends the validation token.
        /// </summary>
        /// <param name="token">The validation token to extend.</param>
        /// <returns>The point in time of which the validation token takes place after it has been extended.</returns>
        DateTime ExtendToken(IValidationToken token);

        /// <summary>
        /// Revokes the specified validation token.
        /// </summary>
        /// <param name="token">The validation token to revoke.</param>
        void RevokeToken(IValidationToken token);

        /// <summary>
        /// Validates the specified validation token and the token data for the specified subject.
        /// </summary>
        /// <param name="token">The validation token to validate.</param>
        /// <returns>A value indicating the result of validating the specified validation token.</returns>
        TokenValidationResult Validate(IValidationToken token);
    }
}
