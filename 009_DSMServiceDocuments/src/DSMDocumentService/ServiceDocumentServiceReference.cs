// The DSM server's service document service (ServiceDocumentService.svc) as this client's service
// reference sees it: the master configuration download and the download of a generated service document.
namespace DSMServiceDocuments.DSMDocumentService
{
    [System.Runtime.Serialization.DataContractAttribute(Name = "File")]
    public partial class File
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Content { get; set; }
    }

    [System.ServiceModel.ServiceContractAttribute(ConfigurationName = "DSMDocumentService.IServiceDocumentService")]
    public interface IServiceDocumentService
    {
        /// <summary>
        /// The master configuration of service documents, for the given approved document ids.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IServiceDocumentService/GetMasterConfiguration", ReplyAction = "http://tempuri.org/IServiceDocumentService/GetMasterConfigurationResponse")]
        File GetMasterConfiguration(string[] serviceDocumentIds);

        /// <summary>
        /// A service document stored on the server, by the file name its service event holds.
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(Action = "http://tempuri.org/IServiceDocumentService/GetServiceDocument", ReplyAction = "http://tempuri.org/IServiceDocumentService/GetServiceDocumentResponse")]
        File GetServiceDocument(string fileName);
    }

    public partial class ServiceDocumentServiceClient : System.ServiceModel.ClientBase<IServiceDocumentService>, IServiceDocumentService
    {
        public ServiceDocumentServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        public File GetMasterConfiguration(string[] serviceDocumentIds) => Channel.GetMasterConfiguration(serviceDocumentIds);

        public File GetServiceDocument(string fileName) => Channel.GetServiceDocument(fileName);
    }
}
