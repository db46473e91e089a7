/*
 * WCF client for the validation token service: each of the four operations forwards the token
 * string to the channel and brackets the call with Debug lines. Only results are logged, never the
 * token itself. No argument is checked here, so a null token is sent as is.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.Tokens.Impl
{
    public class ValidationTokenServiceClient : 
        ClientBase<IValidationTokenService>, 
        IValidationTokenService
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public ValidationTokenServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) { }

        /// <summary>
        /// Returns the DateTime the service reports for the token; interpolation formats it in the
        /// log with the current culture.
        /// </summary>
        public DateTime CheckTokenValidTime(string token)
        {
            Logger.Debug("Calling IValidationTokenService.CheckTokenValidTime");
            DateTime result = Channel.CheckTokenValidTime(token);
            Logger.Debug($"IValidationTokenService.CheckTokenValidTime called. Result: {result}.");
            return result;
        }

        public DateTime ExtendToken(string token)
        {
            Logger.Debug("Calling IValidationTokenService.ExtendToken");
            DateTime result = Channel.ExtendToken(token);
            Logger.Debug($"IValidationTokenService.ExtendToken called. Result: {result}.");
            return result;
        }

        /// <summary>
        /// The operation returns nothing, so the second Debug line only confirms that the call came
        /// back without throwing.
        /// </summary>
        public void RevokeToken(string token)
        {
            Logger.Debug("Calling IValidationTokenService.RevokeToken");
            Channel.RevokeToken(token);
            Logger.Debug("IValidationTokenService.RevokeToken called.");
        }

        public TokenValidationResult Validate(string token)
        {
            Logger.Debug("Calling IValidationTokenService.Validate");
            var result = Channel.Validate(token);
            Logger.Debug($"IValidationTokenService.Validate called. Result: {result}.");
            return result;
        }
    }
}
