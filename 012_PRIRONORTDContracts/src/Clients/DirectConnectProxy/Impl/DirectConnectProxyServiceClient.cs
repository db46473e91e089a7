/*
 * Wraps a WCF channel to the direct-connect proxy service and exposes each operation as a Task
 * that honours a CancellationToken. Every public method starts the channel call and hands the
 * resulting task to RunRequestWithCancellation. That method logs the call, aborts the whole client
 * if the token fires while waiting, and turns WCF timeouts and faults into the contract's own
 * exceptions. IsAvailable reports whether the client can still be used, which the factory checks
 * before it reuses a cached instance.
 */
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.LARS.Contracts.Clients.DirectConnect;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.LARS.Contracts.Exceptions;
using PRIRONOR.TD.Contracts.DirectConnectProxy;
// ReSharper disable ExplicitCallerInfoArgument

namespace PRIRONOR.TD.Contracts.Clients.DirectConnectProxy.Impl
{
    public class DirectConnectProxyServiceClient : ClientBase<IDirectConnectProxyService>, IDirectConnectProxyClient, ILarsDirectConnectClient
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public DirectConnectProxyServiceClient(Binding binding, EndpointAddress endpointAddress)
            : base(binding, endpointAddress) { }

        /// <summary>
        /// True only in Created, Opening or Opened. After Abort, Close or a fault the state becomes
        /// Closed, Closing or Faulted, so this turns false and the factory builds a new client.
        /// </summary>
        public bool IsAvailable => State == CommunicationState.Created ||
                                   State == CommunicationState.Opened ||
                                   State == CommunicationState.Opening;

        #region IDirectConnectProxyClient
        /// <summary>
        /// Shared by all instances; it turns a service fault's message text into the exception
        /// thrown to callers.
        /// </summary>
        private static readonly DirectConnectionExceptionFactory ExceptionFactory = new DirectConnectionExceptionFactory();
        public Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync(CancellationToken cancellationToken)
        {
            return RunRequestWithCancellation(
                Channel.GetConnectedDeviceObjectAsync(),
                cancellationToken);
        }
        public Task<IndicationObject> GetIndicationObjectAsync(CancellationToken cancellationToken)
        {
            return RunRequestWithCancellation(
                Channel.GetIndicationObjectAsync(),
                cancellationToken);
        }

        public Task<MiracalMessageReply> GetElectricalCongifurationFileAsync(
            MiracalConfigParam param, 
            CancellationToken cancellationToken)
        {
            return RunRequestWithCancellation(
                Channel.GetElectricalCongifurationFileAsync(param),
                cancellationToken);
        }

        public Task<MiracalMessageReply> GetTestOrderResponseFileAsync(
            MiracalTestResultMessageInput param, 
            CancellationToken cancellationToken)
        {
            // Sends the request through the channel's GetTestResultsAsync operation, the same one
            // GetTestResultsFileAsync uses.
            return RunRequestWithCancellation(
                Channel.GetTestResultsAsync(param),
                cancellationToken);
        }

        public Task<MiracalMessageReply> GetTestLoadsCongifurationFileAsync(
            MiracalConfigParam param,
            CancellationToken cancellationToken)
        {
            return RunRequestWithCancellation(
                Channel.GetTestLoadsCongifurationFileAsync(param),
                cancellationToken);
        }

        public Task<TestOrderMessageReply> SendTestOrderFileAsync(
            TestOrderMessage request,
            CancellationToken cancellationToken)
        {
            return RunRequestWithCancellation(
                Channel.SendTestOrderAsync(request),
                cancellationToken);
        }
        public Task<TestOrderMessageReply> SendTestOrderFileExAsync(
            TestOrderMessageEx request,
            CancellationToken cancellationToken)
        {
            return RunRequestWithCancellation(
                Channel.SendTestOrderExAsync(request),
                cancellationToken);
        }

        public Task<MiracalMessageReply> DiscardTestOrderAsync(
            SingleStringParam stringParam,
            CancellationToken cancellationToken)
        {
            return RunRequestWithCancellation(
                Channel.DiscardTestOrderAsync(stringParam),
                cancellationToken);
        }


        public Task<MiracalMessageReply> GetTestResultsFileAsync(
            MiracalTestResultMessageInput request,
            CancellationToken cancellationToken)
        {
            return RunRequestWithCancellation(
                Channel.GetTestResultsAsync(request),
                cancellationToken);
        }

        #endregion

        /// <summary>
        /// The channel call is already under way when this runs, because the caller evaluates it as
        /// the argument; this method only awaits it. The compiler fills requestName with the
        /// calling member, e.g. GetIndicationObjectAsync, so the first log line reads "Calling
        /// GetIndicationObjectAsync".
        /// </summary>
        private async Task<T> RunRequestWithCancellation<T>(
            Task<T> request, 
            CancellationToken token, 
            [CallerMemberName]string requestName = null)
        {
            try
            {
                Logger.Debug("Calling " + requestName);
                if (token.IsCancellationRequested)
                {
                    Logger.Debug(requestName + " cancelled");
                    // An already-cancelled token yields default(T) without awaiting the request or
                    // aborting the channel.
                    return default(T);
                }

                // Cancellation while awaiting aborts the whole client, not just this call, so any
                // other pending call on it fails too and IsAvailable turns false. Disposing the
                // registration after the await keeps a later cancel from aborting a client that is
                // reused.
                using (token.Register(() =>
                {
                    Logger.Debug(requestName + " aborted");
                    Abort();
                }))
                {
                    T result = await request.ConfigureAwait(false);
                    Logger.Debug($"{requestName} finished. with result {result}");
                    return result;
                }
            }
            catch (TimeoutException)
            {
                // Timeouts become DirectConnectTimeoutException. Exceptions other than
                // TimeoutException and FaultException, such as those from an aborted channel, pass
                // through unchanged.
                throw new DirectConnectTimeoutException();
            }
            catch (FaultException ex)
            {
                // FaultException also matches typed FaultException<T>, so every service fault is
                // mapped by its message text alone and the original exception is not passed on.
                throw ExceptionFactory.Create(ex.Message);
            }
        }
    }
}
