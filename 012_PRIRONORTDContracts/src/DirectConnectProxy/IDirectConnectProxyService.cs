/*
 * Task-based WCF contract for a direct-connect proxy. It reads the connected device and indication
 * objects, fetches electrical and test-load configuration files, and sends test orders, discards
 * them or reads their results. None of its operations declares a fault.
 */
using System.ServiceModel;
using System.Threading.Tasks;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;

namespace PRIRONOR.TD.Contracts.DirectConnectProxy
{
    [ServiceContract]
    public interface IDirectConnectProxyService
    {
        [OperationContract]
        Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync();

        [OperationContract]
        Task<IndicationObject> GetIndicationObjectAsync();

        [OperationContract]
        Task<MiracalMessageReply> GetElectricalCongifurationFileAsync(MiracalConfigParam request);

        [OperationContract]
        Task<MiracalMessageReply> GetTestLoadsCongifurationFileAsync(MiracalConfigParam request);

        [OperationContract]
        Task<TestOrderMessageReply> SendTestOrderAsync(TestOrderMessage request);

        /// <summary>
        /// A second send operation that takes a TestOrderMessageEx; it returns the same reply type
        /// as SendTestOrderAsync.
        /// </summary>
        [OperationContract]
        Task<TestOrderMessageReply> SendTestOrderExAsync(TestOrderMessageEx request);

        [OperationContract]
        Task<MiracalMessageReply> DiscardTestOrderAsync(SingleStringParam stringParam);

        [OperationContract]
        Task<MiracalMessageReply> GetTestResultsAsync(MiracalTestResultMessageInput request);
    }
}
