using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Tokens.Impl
{
    /// <summary>
    /// Implementation of the <see cref="IValidationTokenService"/> that
    /// wraps the underlying WCF channel.
    /// </summary>
    /// <seealso cref="IValidationTokenService" />
    public class ValidationTokenServiceClient : ClientBase<IValidationTokenService>, IValidationTokenService
    {
        /// <summary>
        /// Gets or sets the logger.
        /// </summary>
        /// <value>
        /// The logger.
        /// </value>
        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="ValidationTokenServiceClient" /> class.
        /// </summary>
        /// <param name="binding">The WCF binding model.</param>
        /// <param name="remoteAddress">The remote address.</param>
        public ValidationTokenServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Checks the token valid time.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>The invalidation date and time</returns>
        public DateTime CheckTokenValidTime(string token)
        {
            // The token itself is never written to the log, only the operation name and the
            // result.
            Logger.Debug("Calling IValidationTokenService.CheckTokenValidTime");
            // If the channel call throws, the exception propagates unchanged and the second log
            // line is not written.
            DateTime result =  Channel.CheckTokenValidTime(token);
            // The DateTime is logged using the current culture's format.
            Logger.Debug($"IValidationTokenService.CheckTokenValidTime called. Result: {result}.");
            return result;
        }

        /// <summary>
        /// Extends the token's lifetime.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// The invalidation date and time
        /// </returns>
        public DateTime ExtendToken(string token)
        {
            Logger.Debug("Calling IValidationTokenService.ExtendToken");
            // The returned time is the new expiry reported by the service.
            DateTime result = Channel.ExtendToken(token);
            Logger.Debug($"IValidationTokenService.ExtendToken called. Result: {result}.");
            return result;
        }

        /// <summary>
        /// Revokes the specified token.
        /// </summary>
        /// <param name="token">The token.</param>
        public void RevokeToken(string token)
        {
            Logger.Debug("Calling IValidationTokenService.RevokeToken");
            // No result is returned. Success is indicated only by the absence of an exception.
            Channel.RevokeToken(token);
            Logger.Debug("IValidationTokenService.RevokeToken called.");
        }

        /// <summary>
        /// Validates provided token.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <returns>
        /// The token validation result
        /// </returns>
        public TokenValidationResult Validate(string token)
        {
            Logger.Debug("Calling IValidationTokenService.Validate");
            // The result is logged through its ToString output.
            TokenValidationResult result = Channel.Validate(token);
            Logger.Debug($"IValidationTokenService.Validate called. Result: {result}.");
            return result;
        }
    }
}
