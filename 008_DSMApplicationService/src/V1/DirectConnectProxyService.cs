/*
 * Exposes a token-gated service that forwards device, configuration, test-order and test-result
 * requests to a LARS direct-connect client. Each public method first asks the token facade whether
 * the caller's token is acceptable, and throws an InvalidTokenException fault if it is not. It
 * then logs the request and hands the client call to WrapWithLarsConectionFault. That wrapper
 * awaits the client task, turns an unreachable endpoint into a fault with reason "502", and logs
 * and rethrows anything else. All calls share one cancellation token source owned by the instance.
 */
using Castle.Core.Logging;
using PRIRONOR.LARS.Contracts.Clients.DirectConnect;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.TD.Contracts.DirectConnectProxy;
using PRIRONOR.TD.Contracts.Tokens;
using Microsoft.Practices.ServiceLocation;
using System;
using System.ServiceModel;
using System.Threading;
using System.Threading.Tasks;

namespace DSMApplication.Service.V1
{
    public class DirectConnectProxyService : IDirectConnectProxyService
    {
        /// <summary>
        /// Both fresh and expired tokens pass IsValid here, so an expired token alone does not
        /// reject a request; any other validation result does.
        /// </summary>
        private static readonly TokenValidationResult[] AcceptableValidationResults =
        {
            TokenValidationResult.ValidTokenFresh,
            TokenValidationResult.ValidTokenExpired
        };
        private readonly ILarsDirectConnectClient _larsDirectConnectClient;
        private readonly IValidationTokenFacade _tokenFacade;
        /// <summary>
        /// Its token is passed to every client call made by this instance, so cancelling this
        /// source would affect all of them together.
        /// </summary>
        private readonly CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Resolved from the service locator when the instance is built, so the locator must be
        /// configured before construction or construction fails.
        /// </summary>
        private readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();

        public DirectConnectProxyService(
            ILarsDirectConnectClient larsDirectConnectClient,
            IValidationTokenFacade tokenFacade
        )
        {
            // A null dependency fails construction with an ArgumentNullException naming the
            // parameter, instead of a NullReferenceException on the first request.
            if (larsDirectConnectClient == null)
            {
                throw new ArgumentNullException("larsDirectConnectClient");
            }

            if (tokenFacade == null)
            {
                throw new ArgumentNullException("tokenFacade");
            }

            _larsDirectConnectClient = larsDirectConnectClient;
            _tokenFacade = tokenFacade;
        }
        public Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync()
        {
            // The method is not async, so this check and the fault below throw to the caller
            // before any Task exists; only failures from the client call end up inside the
            // returned task.
            if (
            !ValidationTokenWrapper.WrapWithFault(() =>
            _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }
            _logger.Debug("Getting Direct connect device object");
            // The client call is passed as a lambda so it starts inside the wrapper's try block,
            // letting exceptions thrown synchronously by the client method be logged and mapped as
            // well.
            return WrapWithLarsConectionFault(()=>_larsDirectConnectClient.GetConnectedDeviceObjectAsync(cancellationTokenSource.Token));
        }

        public Task<IndicationObject> GetIndicationObjectAsync()
        {
            if (
            !ValidationTokenWrapper.WrapWithFault(() =>
            _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }
            _logger.Debug("Getting Direct connect indication object");
            return WrapWithLarsConectionFault(() => _larsDirectConnectClient.GetIndicationObjectAsync(cancellationTokenSource.Token));
        }

        public Task<MiracalMessageReply> GetElectricalCongifurationFileAsync(MiracalConfigParam request)
        {
            if (
            !ValidationTokenWrapper.WrapWithFault(() =>
            _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }
            _logger.Debug("Getting Direct connect electrical configuration file object");
            // The request object is forwarded as received; nothing in this class validates it.
            return WrapWithLarsConectionFault(() => _larsDirectConnectClient.GetElectricalCongifurationFileAsync(request, cancellationTokenSource.Token));
        }

        public Task<MiracalMessageReply> GetTestLoadsCongifurationFileAsync(MiracalConfigParam request)
        {
            if (
            !ValidationTokenWrapper.WrapWithFault(() =>
            _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }
            _logger.Debug("Getting Direct connect test loads configuration file object");
            return WrapWithLarsConectionFault(() => _larsDirectConnectClient.GetTestLoadsCongifurationFileAsync(request, cancellationTokenSource.Token));
        }

        public Task<TestOrderMessageReply> SendTestOrderAsync(TestOrderMessage request)
        {
            if (
            !ValidationTokenWrapper.WrapWithFault(() =>
            _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }
            _logger.Debug("Sending test order object");
            return WrapWithLarsConectionFault(() => _larsDirectConnectClient.SendTestOrderFileAsync(request, cancellationTokenSource.Token));
        }

        public Task<TestOrderMessageReply> SendTestOrderExAsync(TestOrderMessageEx request)
        {
            if (
            !ValidationTokenWrapper.WrapWithFault(() =>
            _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }
            _logger.Debug("Sending test order object ex");
            return WrapWithLarsConectionFault(() => _larsDirectConnectClient.SendTestOrderFileExAsync(request, cancellationTokenSource.Token));
        }

        public Task<MiracalMessageReply> DiscardTestOrderAsync(SingleStringParam request)
        {
            if (
            !ValidationTokenWrapper.WrapWithFault(() =>
            _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }
            _logger.Debug("Sending discard test order object");
            return WrapWithLarsConectionFault(() => _larsDirectConnectClient.DiscardTestOrderAsync(request, cancellationTokenSource.Token));
        }

        public Task<MiracalMessageReply> GetTestResultsAsync(MiracalTestResultMessageInput request)
        {
            if (
            !ValidationTokenWrapper.WrapWithFault(() =>
            _tokenFacade.IsValid(AcceptableValidationResults)))
            {
                throw new FaultException<InvalidTokenException>(new InvalidTokenException(), "Token is invalid");
            }
            _logger.Debug("Getting test order results configuration file object");
            return WrapWithLarsConectionFault(() => _larsDirectConnectClient.GetTestResultsFileAsync(request, cancellationTokenSource.Token));
        }
        /// <summary>
        /// Awaits the supplied client task and maps its failures; because the method is async,
        /// every exception here, including the null check, reaches the caller as a faulted task
        /// rather than a direct throw.
        /// </summary>
        private async Task<T> WrapWithLarsConectionFault<T>(Func<Task<T>> func)
        {
            try
            {
                // A null func throws inside the try, so the general handler below catches it, logs
                // it and rethrows it.
                if (func == null)
                {
                    throw new ArgumentNullException(nameof(func));
                }

                return await func();
            }
            catch (EndpointNotFoundException e)
            {
                _logger.Error("EndpointNotFoundException", e);
                // An EndpointNotFoundException is replaced by an untyped FaultException whose
                // reason is the text "502"; the original exception survives only in the log.
                throw new FaultException(502.ToString());
            }
            catch (Exception e)
            {
                // Any other exception is logged under its type name and rethrown with its stack
                // intact, so callers see the client's own exception type.
                _logger.Error(e.GetType().Name, e);
                throw;
            }
        }
    }
}
