/*
 * Wraps a WCF channel for the task-based direct connect contract behind ILarsDirectConnectClient.
 * Each public method starts the matching channel call and passes the task to
 * RunRequestWithCancellation, which logs the call, turns a token cancellation into Abort of the
 * whole client, and logs and rethrows failures. Abort or Close moves the channel out of the states
 * IsAvailable accepts, so the factory then builds a fresh client.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using Castle.Core.Logging;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.LARS.Contracts.Exceptions;

namespace PRIRONOR.LARS.Contracts.Clients.DirectConnect.Impl
{
  public class LarsDirectConnectClient : ClientBase<IAsyncLarsDirectConnectService>, ILarsDirectConnectClient, IDisposable
  {
    private static readonly DirectConnectionExceptionFactory ExceptionFactory = new DirectConnectionExceptionFactory();

    public ILogger Logger { get; set; } = NullLogger.Instance;

    public LarsDirectConnectClient(Binding binding, EndpointAddress endpointAddress)
        : base(binding, endpointAddress)
    { }

    public bool IsAvailable
    {
      get
      {
        // Created counts as available because ClientBase opens the channel on the first call;
        // Faulted, Closing and Closed report false, for example after a cancellation has called
        // Abort.
        return State == CommunicationState.Created || State == CommunicationState.Opened ||
               State == CommunicationState.Opening;
      }
    }

    public async Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync(CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.GetConnectedDeviceObjectAsync(), cancellationToken);
    }

    public async Task<IndicationObject> GetIndicationObjectAsync(CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.GetIndicationObjectAsync(), cancellationToken);
    }

    public async Task<MiracalMessageReply> GetElectricalCongifurationFileAsync(MiracalConfigParam request, CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.GetElectricalConfigurationAsync(request), cancellationToken);
    }

    public async Task<MiracalMessageReply> GetTestLoadsCongifurationFileAsync(MiracalConfigParam request, CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.GetTestLoadConfigurationAsync(request), cancellationToken);
    }

    public async Task<TestOrderMessageReply> SendTestOrderFileAsync(TestOrderMessage request, CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.SendTestOrderAsync(request), cancellationToken);
    }

    public async Task<TestOrderMessageReply> SendTestOrderFileExAsync(TestOrderMessageEx request, CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.SendTestOrderExAsync(request), cancellationToken);
    }

    public async Task<MiracalMessageReply> GetTestResultsFileAsync(MiracalTestResultMessageInput request, CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.GetTestResultsAsync(request), cancellationToken);
    }

    public async Task<MiracalMessageReply> DiscardTestOrderAsync(SingleStringParam stringParam, CancellationToken cancellationToken)
    {
      return await RunRequestWithCancellation(Channel.DiscardTestOrderAsync(stringParam), cancellationToken);
    }

    /// <summary>
    /// The compiler fills requestName with the calling method's name, such as
    /// GetIndicationObjectAsync, for log text only. The channel call is made when the caller
    /// evaluates the argument, before this method runs.
    /// </summary>
    private async Task<T> RunRequestWithCancellation<T>(Task<T> request, CancellationToken token, [System.Runtime.CompilerServices.CallerMemberName] string requestName = null)
      where T : class
    {
      try
      {
        Logger.Debug("Calling " + requestName);
        // An already cancelled token yields null instead of an exception, which is why T is
        // limited to reference types.
        if (token.IsCancellationRequested)
        {
          Logger.Debug(requestName + " cancelled");
          return null;
        }

        // ReSharper disable once AccessToDisposedClosure
        using (token.Register(() => { Logger.Debug(requestName + " aborted"); Abort(); }))
        {
          // A cancellation during this await aborts the channel, so the await faults and the catch
          // logs and rethrows; disposing the registration afterwards stops a later cancellation
          // from aborting the client.
          var result = await request.ConfigureAwait(false);

          Logger.Debug($"{requestName} finished. with result {result}");
          return result;
        }
      }
      catch (Exception ex)
      {
        Logger.Error($"{requestName} finished. with exception.", ex);
        throw;
      }
    }

    /// <summary>
    /// Closes the channel gracefully where possible and falls back to Abort when Close is skipped
    /// or throws.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (!disposing)
      {
        return;
      }

      try
      {
        // Close on a faulted channel throws, so a faulted channel goes straight to the Abort in
        // the finally block.
        if (State != CommunicationState.Faulted)
        {
          Close();
        }
      }
      finally
      {
        if (State != CommunicationState.Closed)
        {
          Abort();
        }
      }
    }
  }
}
