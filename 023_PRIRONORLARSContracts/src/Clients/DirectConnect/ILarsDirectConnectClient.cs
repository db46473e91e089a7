/*
 * Asynchronous operations a caller uses to reach the direct connect service, each taking a
 * cancellation token. LarsDirectConnectClient implements them over a WCF channel, and the client
 * factory reads IsAvailable to decide whether to reuse an instance.
 */
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;

namespace PRIRONOR.LARS.Contracts.Clients.DirectConnect
{
  public interface ILarsDirectConnectClient
  {
    Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync(CancellationToken cancellationToken);
  
    /// <summary>
    /// This method retrieve all the indicating parameters obtained from WBI.<br></br>
    /// </summary>
    Task<IndicationObject> GetIndicationObjectAsync(CancellationToken cancellationToken);
   
    Task<MiracalMessageReply> GetElectricalCongifurationFileAsync(MiracalConfigParam request, CancellationToken cancellationToken);

    Task<MiracalMessageReply> GetTestLoadsCongifurationFileAsync(MiracalConfigParam request, CancellationToken cancellationToken);

    Task<TestOrderMessageReply> SendTestOrderFileAsync(TestOrderMessage request, CancellationToken cancellationToken);

    Task<TestOrderMessageReply> SendTestOrderFileExAsync(TestOrderMessageEx request, CancellationToken cancellationToken);

    Task<MiracalMessageReply> DiscardTestOrderAsync(SingleStringParam stringParam, CancellationToken cancellationToken);

    Task<MiracalMessageReply> GetTestResultsFileAsync(MiracalTestResultMessageInput request, CancellationToken cancellationToken);

    /// <summary>
    /// True while the underlying channel can still serve calls; a client reporting false is
    /// replaced by the factory's parameterless CreateClient.
    /// </summary>
    bool IsAvailable { get; }
  }
}
