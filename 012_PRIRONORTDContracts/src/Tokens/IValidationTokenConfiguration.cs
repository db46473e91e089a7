using System;

namespace PRIRONOR.TD.Contracts.Tokens
{
    /// <summary>
    /// Timing settings for issuing, extending and flagging tokens as expiring.
    /// </summary>
    public interface IValidationTokenConfiguration
    {
        /// <summary>
        /// The time period within which validation tokens can be extended.
        /// </summary>
        TimeSpan TokenExtensionPeriod { get; }

        /// <summary>
        /// The time period after which the validation token takes place after having being issued.
        /// </summary>
        TimeSpan TokenExpirationPeriod { get; }

        /// <summary>
        /// The time period before the token expires within which the validation token is considered to be about to expire.
        /// </summary>
        TimeSpan TokenExpirationThreshold { get; }
    }
}
