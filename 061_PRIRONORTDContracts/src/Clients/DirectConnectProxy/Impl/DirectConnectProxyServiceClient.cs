/*
 * Exposes two asynchronous direct-connect queries over a WCF channel and maps WCF failures to the
 * direct-connect exception types. Both queries start the channel call and hand its task to one
 * helper. The helper checks cancellation, aborts the client if cancellation arrives mid-call, and
 * translates faults, timeouts and unreachable endpoints. IsAvailable turns false once the client
 * is closing, closed or faulted.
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

namespace PRIRONOR.TD.Contracts.Clients.DirectConnectProxy.Impl
{
  /// <summary>
  /// WCF client to use general direct connect service.
  /// </summary>
  public class DirectConnectProxyServiceClient : ClientBase<IDirectConnectProxyService>, IDirectConnectProxyClient, ILarsDirectConnectClient
  {
    /// <summary>
    /// Static, so one exception factory serves every client instance.
    /// </summary>
    private static readonly DirectConnectionExceptionFactory ExceptionFactory = new DirectConnectionExceptionFactory();

    /// <summary>
    /// Gets or sets a logger instance.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    /// <summary>
    /// Default constructor.
    /// </summary>
    /// <param name="binding">Binding.</param>
    /// <param name="endpointAddress">Remote address.</param>
    public DirectConnectProxyServiceClient(Binding binding, EndpointAddress endpointAddress)
      : base(binding, endpointAddress)
    {
    }

    /// <inheritdoc/>
    public bool IsAvailable => State == CommunicationState.Created || State == CommunicationState.Opened ||
                               State == CommunicationState.Opening;

    /// <inheritdoc/>
    public async Task<ConnectedDeviceObject> GetConnectedDeviceObject(CancellationToken cancellationToken)
    {
      // The channel call starts when this argument is evaluated, before the helper checks the
      // token. requestName is filled in as GetConnectedDeviceObject.
      return await RunRequestWithCancellation(Channel.GetConnectedDeviceObjectAsync(),
                                              cancellationToken);
    }

    /// <inheritdoc/>
    public async Task<IndicationObject> GetIndicationObject(CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.GetIndicationObjectAsync(),
                                              cancellationToken);
    }

    // Runs request with cancellation support.
    private async Task<T> RunRequestWithCancellation<T>(Task<T> request, CancellationToken token,
                                                        [CallerMemberName]string requestName = null)
      where T : IDeviceHashCode
    {
      try {
        Logger.Debug(string.Concat("Calling ", requestName));
        if (token.IsCancellationRequested) {
          Logger.Debug($"{requestName} cancelled");
          // Returns default(T) instead of throwing, so callers must treat that value as a
          // cancelled request.
          return default(T);
        }

        // Cancelling while the request runs aborts the whole client. The client then stops reporting
        // IsAvailable, so the factory replaces it on the next CreateClient.
        using (token.Register(() => {
          Logger.Debug($"{requestName} aborted");
          Abort();
        })) {
          // ConfigureAwait(false) lets the continuation run without the caller's synchronization
          // context. Leaving the using block after completion removes the registration, so a later
          // cancellation no longer aborts the client.
          var result = await request.ConfigureAwait(false);
          Logger.Debug($"{requestName} finished. with result {result}");
          return result;
        }
      }
      catch (FaultException exception) {
        // A service fault keeps only its message, which the shared factory turns into a
        // direct-connect exception. Any other exception type propagates unchanged.
        throw ExceptionFactory.Create(exception.Message);
      }
      catch (TimeoutException) {
        throw new DirectConnectTimeoutException();
      }
      catch (EndpointNotFoundException) {
        throw new DirectConnectUnavailableException();
      }
    }
  }
}
