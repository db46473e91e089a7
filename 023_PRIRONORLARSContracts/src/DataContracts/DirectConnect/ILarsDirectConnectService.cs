/*
 * The direct connect WCF contract, declared twice: once with synchronous operations and once with
 * task-based ones that the client channel uses. Both share the same ServiceContract name, and WCF
 * drops the Async suffix when naming a task-based operation, so each pair maps to the same wire
 * operation.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
  [ServiceContract(Name = "IDirectConnectServiceV2")]
  public interface ILarsDirectConnectService
  {
    /// <summary>
    /// These two operations pin Action and ReplyAction to the IDirectConnectService name, so their
    /// messages keep those actions although the contract is named IDirectConnectServiceV2.
    /// </summary>
    [OperationContract(Action = "http://tempuri.org/IDirectConnectService/GetConnectedDeviceObject", ReplyAction = "http://tempuri.org/IDirectConnectService/GetConnectedDeviceObjectResponse")]
    ConnectedDeviceObject GetConnectedDeviceObject();
    [OperationContract(Action = "http://tempuri.org/IDirectConnectService/GetIndicationObject", ReplyAction = "http://tempuri.org/IDirectConnectService/GetIndicationObjectResponse")]
    IndicationObject GetIndicationObject();
    /// <summary>
    /// Operations without an explicit Action get the WCF default, built from the default namespace,
    /// the contract name IDirectConnectServiceV2 and the operation name.
    /// </summary>
    [OperationContract]
    MiracalMessageReply GetTestLoadConfiguration(MiracalConfigParam request);
    [OperationContract]
    MiracalMessageReply GetElectricalConfiguration(MiracalConfigParam request);
    [OperationContract]
    TestOrderMessageReply SendTestOrder(TestOrderMessage request);
    [OperationContract]
    TestOrderMessageReply SendTestOrderEx(TestOrderMessageEx request);
    [OperationContract]
    MiracalMessageReply DiscardTestOrder(SingleStringParam stringParam);
    [OperationContract]
    MiracalMessageReply GetTestResults(MiracalTestResultMessageInput request);
  }

  [ServiceContract(Name = "IDirectConnectServiceV2")]
  public interface IAsyncLarsDirectConnectService
  {
    /// <summary>
    /// These actions must stay identical to the synchronous contract, or the two interfaces would
    /// stop matching the same service operations.
    /// </summary>
    [OperationContract(Action = "http://tempuri.org/IDirectConnectService/GetConnectedDeviceObject", ReplyAction = "http://tempuri.org/IDirectConnectService/GetConnectedDeviceObjectResponse")]
    Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync();
    [OperationContract(Action = "http://tempuri.org/IDirectConnectService/GetIndicationObject", ReplyAction = "http://tempuri.org/IDirectConnectService/GetIndicationObjectResponse")]
    Task<IndicationObject> GetIndicationObjectAsync();
    [OperationContract]
    Task<MiracalMessageReply> GetTestLoadConfigurationAsync(MiracalConfigParam request);
    [OperationContract]
    Task<MiracalMessageReply> GetElectricalConfigurationAsync(MiracalConfigParam request);
    [OperationContract]
    Task<TestOrderMessageReply> SendTestOrderAsync(TestOrderMessage request);
    [OperationContract]
    Task<TestOrderMessageReply> SendTestOrderExAsync(TestOrderMessageEx request);
    [OperationContract]
    Task<MiracalMessageReply> DiscardTestOrderAsync(SingleStringParam stringParam);
    [OperationContract]
    Task<MiracalMessageReply> GetTestResultsAsync(MiracalTestResultMessageInput request);
  }
}
