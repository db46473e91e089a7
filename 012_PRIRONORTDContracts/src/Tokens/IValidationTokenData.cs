using System;

namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Represents validation token details.
    /// </summary>
    public interface IValidationTokenData
    {
        /// <summary>
        /// Gets the subject of the validation token.
        /// </summary>
        string Subject { get; }

        /// <summary>
        /// Gets the date of which the validation token was made, expressed in UTC.
        /// </summary>
        DateTimeOffset IssuedAtUtc { get; }

        /// <summary>
        /// Gets the expiration date of the validation token, expressed in UTC.
        /// </summary>
        DateTimeOffset ExpirationTimeUtc { get; }
    }
}
