// The ARM service contract (DSMApplication.Service.V1.Contract.IArmService, hosted by DSM) as this client's
// service reference sees it: the operations DocGenerator calls, and the generated client.
namespace DocGenerator.Core.Service.ArmService
{
    /// <summary>
    /// ConfigurationName lets WCF configuration refer to this contract as "ArmService.IArmService".
    /// Each operation below is request-reply, and its Action must equal the one the service
    /// declares, or the service answers with a fault instead of running the operation.
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "ArmService.IArmService")]
    public interface IArmService
    {
        /// <summary>
        /// The rights data comes back as one string, not as a typed data contract.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetRightsManagementData", ReplyAction = "http://tempuri.org/IArmService/GetRightsManagementDataResponse")]
        string GetRightsManagementData(string technicianId, ServiceTools serviceTool);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetFastAllDevices", ReplyAction = "http://tempuri.org/IArmService/GetFastAllDevicesResponse")]
        Device[] GetFastAllDevices(string customerId);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetDeviceById", ReplyAction = "http://tempuri.org/IArmService/GetDeviceByIdResponse")]
        Device GetDeviceById(long deviceId);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetServiceDocumentType", ReplyAction = "http://tempuri.org/IArmService/GetServiceDocumentTypeResponse")]
        ServiceDocumentType GetServiceDocumentType(string serviceDocumentType);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetSpecification", ReplyAction = "http://tempuri.org/IArmService/GetSpecificationResponse")]
        Specification GetSpecification(long deviceId, string certificate, string source);

        /// <summary>
        /// Although it returns void, this operation has a ReplyAction. The call waits for the
        /// service's reply, and a fault raised by the service reaches the caller as an exception.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/SaveSpecification", ReplyAction = "http://tempuri.org/IArmService/SaveSpecificationResponse")]
        void SaveSpecification(Specification specification);

        /// <summary>
        /// Five of the nine parameters are strings and two are bools. Passing certificateId,
        /// fullName, documentTypeCode, alternateId and serviceProviderNumber, or complete and
        /// cancelled, in the wrong order still compiles and sends the wrong values.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/SaveServiceDocumentQueueWithAlternateId", ReplyAction = "http://tempuri.org/IArmService/SaveServiceDocumentQueueWithAlternateIdResponse")]
        void SaveServiceDocumentQueueWithAlternateId(string certificateId, string fullName, bool complete, bool cancelled, string documentTypeCode, ServiceTools serviceTool, long deviceId, string alternateId, string serviceProviderNumber);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetServiceDocumentQueue", ReplyAction = "http://tempuri.org/IArmService/GetServiceDocumentQueueResponse")]
        ServiceDocumentQueue GetServiceDocumentQueue(long queueId);

        /// <summary>
        /// This has the same parameters and return type as GetAllServiceEvents; only the Action
        /// tells the two apart, so the service decides what each one returns.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetServiceEvents", ReplyAction = "http://tempuri.org/IArmService/GetServiceEventsResponse")]
        ServiceEvent[] GetServiceEvents(string customerId, string serialNumber);

        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetAllServiceEvents", ReplyAction = "http://tempuri.org/IArmService/GetAllServiceEventsResponse")]
        ServiceEvent[] GetAllServiceEvents(string customerId, string serialNumber);

        /// <summary>
        /// Returns the same ServiceDocumentQueue type as GetServiceDocumentQueue, but it is looked
        /// up by document number instead of by the numeric queue id.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetServiceDocumentQueueByDocumentNumber", ReplyAction = "http://tempuri.org/IArmService/GetServiceDocumentQueueByDocumentNumberResponse")]
        ServiceDocumentQueue GetServiceDocumentQueueByDocumentNumber(string documentNumber);

        /// <summary>
        /// WCF names each request element after its parameter, so the name documenType is part of
        /// the request message. Renaming it here without the same change on the service leaves the
        /// service without that value.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IArmService/GetDocGeneratorSpecifications", ReplyAction = "http://tempuri.org/IArmService/GetDocGeneratorSpecificationsResponse")]
        SpecificationExtended[] GetDocGeneratorSpecifications(string documenType, long deviceId);
    }

    public partial class ArmServiceClient : System.ServiceModel.ClientBase<IArmService>, IArmService
    {
        /// <summary>
        /// The caller supplies the binding and the address, so this constructor needs no endpoint
        /// in configuration. The channel opens on the first operation call.
        /// </summary>
        public ArmServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Every operation forwards to Channel, which this client instance keeps across calls. Once
        /// a call faults the channel, later calls on the same instance throw, and
        /// ServiceProxyHelper's Dispose then aborts the client rather than closing it.
        /// </summary>
        public string GetRightsManagementData(string technicianId, ServiceTools serviceTool) => Channel.GetRightsManagementData(technicianId, serviceTool);

        public Device[] GetFastAllDevices(string customerId) => Channel.GetFastAllDevices(customerId);

        public Device GetDeviceById(long deviceId) => Channel.GetDeviceById(deviceId);

        public ServiceDocumentType GetServiceDocumentType(string serviceDocumentType) => Channel.GetServiceDocumentType(serviceDocumentType);

        public Specification GetSpecification(long deviceId, string certificate, string source) => Channel.GetSpecification(deviceId, certificate, source);

        public void SaveSpecification(Specification specification) => Channel.SaveSpecification(specification);

        public void SaveServiceDocumentQueueWithAlternateId(string certificateId, string fullName, bool complete, bool cancelled, string documentTypeCode, ServiceTools serviceTool, long deviceId, string alternateId, string serviceProviderNumber)
            => Channel.SaveServiceDocumentQueueWithAlternateId(certificateId, fullName, complete, cancelled, documentTypeCode, serviceTool, deviceId, alternateId, serviceProviderNumber);

        public ServiceDocumentQueue GetServiceDocumentQueue(long queueId) => Channel.GetServiceDocumentQueue(queueId);

        public ServiceEvent[] GetServiceEvents(string customerId, string serialNumber) => Channel.GetServiceEvents(customerId, serialNumber);

        public ServiceEvent[] GetAllServiceEvents(string customerId, string serialNumber) => Channel.GetAllServiceEvents(customerId, serialNumber);

        public ServiceDocumentQueue GetServiceDocumentQueueByDocumentNumber(string documentNumber) => Channel.GetServiceDocumentQueueByDocumentNumber(documentNumber);

        public SpecificationExtended[] GetDocGeneratorSpecifications(string documenType, long deviceId) => Channel.GetDocGeneratorSpecifications(documenType, deviceId);
    }
}
