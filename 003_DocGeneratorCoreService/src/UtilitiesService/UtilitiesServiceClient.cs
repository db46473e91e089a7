// The rest of the Utilities service reference (DSMApplication.Service.V1.UtilitiesService, hosted by DSM):
// the data contracts its operations use and the generated client.
namespace DocGenerator.Core.Service.UtilitiesService
{
    [System.Runtime.Serialization.DataContractAttribute(Name = "DeleteData", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class DeleteData
    {
        /// <summary>
        /// Type and Keyes together describe one item that AddNodeToDeleteQueue queues and
        /// GetDeleteDataItems returns; the service gives Type its meaning.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Type;

        /// <summary>
        /// A DataMember without a Name goes on the wire under the field's name, so Keyes must keep
        /// this exact spelling to match the service's member.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public KeyValuePair[] Keyes;
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "DeleteData.KeyValuePair", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class KeyValuePair
    {
        /// <summary>
        /// This is the contract's own KeyValuePair, serialized as "DeleteData.KeyValuePair", not
        /// the System.Collections.Generic type. Name and Value are both plain strings.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Name;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Value;
    }

    [System.Runtime.Serialization.DataContractAttribute(Name = "ServiceProviderKeyFields", Namespace = "http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    public partial class ServiceProviderKeyFields
    {
        /// <summary>
        /// GetServiceProvidersForUser returns these in an array. All three fields are strings, and
        /// any of them is null when the service leaves it out of the message.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceProviderId;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceProviderName;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ServiceTerritory;
    }

    public partial class UtilitiesServiceClient : System.ServiceModel.ClientBase<IUtilitiesService>, IUtilitiesService
    {
        /// <summary>
        /// As with the ARM client, the binding and the address come from the caller, and the
        /// channel opens on the first operation call.
        /// </summary>
        public UtilitiesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress)
            : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Each member forwards its arguments to Channel unchanged and returns the service's
        /// answer. Nothing is cached, so every call is a round trip to the service.
        /// </summary>
        public bool IsDefaultUserDirect() => Channel.IsDefaultUserDirect();
        public bool IsDirectUser(string technicianId) => Channel.IsDirectUser(technicianId);
        public string GetConfigDirectory() => Channel.GetConfigDirectory();
        public string GetResultDirectory() => Channel.GetResultDirectory();
        public string GetPatchDirectory() => Channel.GetPatchDirectory();
        public string GetSetupDirectory() => Channel.GetSetupDirectory();
        public string GetServiceToolSetupDirectory() => Channel.GetServiceToolSetupDirectory();
        public string GetDsmInstallDirectory() => Channel.GetDsmInstallDirectory();
        /// <summary>
        /// GetAssemblyVersion here and GetSoftwareVersion further down both take a tool and return
        /// text; which version each one reports is set by the service.
        /// </summary>
        public string GetAssemblyVersion(ServiceTools serviceTool) => Channel.GetAssemblyVersion(serviceTool);
        /// <summary>
        /// UpdateFileTransferAttribute and GetFileTransferAttribute take the same tool and node
        /// name arguments; the first sends nodeValue, and the second returns a string.
        /// </summary>
        public void UpdateFileTransferAttribute(ServiceTools serviceTool, string nodeName, string nodeValue) => Channel.UpdateFileTransferAttribute(serviceTool, nodeName, nodeValue);
        /// <summary>
        /// UpdateOutOfSequenceFiles sends an int array, and GetOutOfSequenceFiles returns an int
        /// array.
        /// </summary>
        public void UpdateOutOfSequenceFiles(int[] lstSequenceNumbers) => Channel.UpdateOutOfSequenceFiles(lstSequenceNumbers);
        public int[] GetOutOfSequenceFiles() => Channel.GetOutOfSequenceFiles();
        public string GetFileTransferAttribute(ServiceTools serviceTool, string nodeName) => Channel.GetFileTransferAttribute(serviceTool, nodeName);
        public string GetUserAttributeFromDrm(string technicianId, string attributeName) => Channel.GetUserAttributeFromDrm(technicianId, attributeName);
        public string GetApplicationAttributeFromDrm(string technicianId, ServiceTools serviceTool, string attributeName) => Channel.GetApplicationAttributeFromDrm(technicianId, serviceTool, attributeName);
        public string GetViewAttributeFromDrm(string technicianId, ServiceTools serviceTool, string viewName, string attributeName) => Channel.GetViewAttributeFromDrm(technicianId, serviceTool, viewName, attributeName);
        public string GetDsmDataAttributeFromDrm(string technicianId, string attributeName) => Channel.GetDsmDataAttributeFromDrm(technicianId, attributeName);
        /// <summary>
        /// The nullable return lets the service answer with no date at all, so callers check
        /// HasValue before they use the value.
        /// </summary>
        public System.Nullable<System.DateTime> GetLastAuthenticationDate(string technicianId, ServiceTools serviceTool) => Channel.GetLastAuthenticationDate(technicianId, serviceTool);
        public string GetDefaultEulaVersion() => Channel.GetDefaultEulaVersion();
        public string GetDefaultEula() => Channel.GetDefaultEula();
        /// <summary>
        /// GetLatestEulaAccepted and SetLatestEula take the same technician and tool; SetLatestEula
        /// also sends the version string.
        /// </summary>
        public string GetLatestEulaAccepted(string technicianId, ServiceTools serviceTool) => Channel.GetLatestEulaAccepted(technicianId, serviceTool);
        public void SetLatestEula(string technicianId, ServiceTools serviceTool, string version) => Channel.SetLatestEula(technicianId, serviceTool, version);
        public string GetUserAttribute(string technicianId, ServiceTools serviceTool, string nodeName) => Channel.GetUserAttribute(technicianId, serviceTool, nodeName);
        public string GetUserAttributeNode(string technicianId, ServiceTools serviceTool, string nodeName) => Channel.GetUserAttributeNode(technicianId, serviceTool, nodeName);
        public string[] GetServiceToolsFromUserDrm(string technicianId) => Channel.GetServiceToolsFromUserDrm(technicianId);
        public ServiceTools[] GetServiceToolsEnumFromUserDrm(string technicianId) => Channel.GetServiceToolsEnumFromUserDrm(technicianId);
        public bool IsServiceToolConfigured(ServiceTools serviceTool) => Channel.IsServiceToolConfigured(serviceTool);
        public void UpdateUserDrmAttribute(string technicianId, ServiceTools serviceTool, string nodeName, string nodeValue) => Channel.UpdateUserDrmAttribute(technicianId, serviceTool, nodeName, nodeValue);
        public string GetDsmUserName() => Channel.GetDsmUserName();
        /// <summary>
        /// serviceTool is nullable, so a call can send no tool at all; what the service does in
        /// that case is not set by this client.
        /// </summary>
        public ServiceProviderKeyFields[] GetServiceProvidersForUser(string userName, System.Nullable<ServiceTools> serviceTool) => Channel.GetServiceProvidersForUser(userName, serviceTool);
        public void CreateFileTransferConfig() => Channel.CreateFileTransferConfig();
        public string GetUploadQueueXml(ServiceTools serviceTool) => Channel.GetUploadQueueXml(serviceTool);
        public bool ClearFileFromUploadQueue(ServiceTools serviceTool, string uploadFileName) => Channel.ClearFileFromUploadQueue(serviceTool, uploadFileName);
        public int GetAuthenticationPeriod(string userName) => Channel.GetAuthenticationPeriod(userName);
        public void SetPastDueUses(string technicianId, int usesLeft) => Channel.SetPastDueUses(technicianId, usesLeft);
        /// <summary>
        /// AddNodeToDeleteQueue and GetDeleteDataItems exchange DeleteData items, while
        /// DataToDeleteExists returns only a bool.
        /// </summary>
        public bool DataToDeleteExists() => Channel.DataToDeleteExists();
        public void AddNodeToDeleteQueue(DeleteData deleteItem) => Channel.AddNodeToDeleteQueue(deleteItem);
        public string GetFirstUser() => Channel.GetFirstUser();
        public DeleteData[] GetDeleteDataItems() => Channel.GetDeleteDataItems();
        public void WriteToFile(string fileName, string data) => Channel.WriteToFile(fileName, data);
        public int GetMyWorkBacklogDays() => Channel.GetMyWorkBacklogDays();
        /// <summary>
        /// ComputeToken takes a DateTime and a tool, GenerateToken takes nothing, and IsTokenValid
        /// checks a token string for a tool. All three do their work on the service side.
        /// </summary>
        public string ComputeToken(System.DateTime dt, ServiceTools serviceTool) => Channel.ComputeToken(dt, serviceTool);
        public string GenerateToken() => Channel.GenerateToken();
        public bool IsTokenValid(ServiceTools serviceTool, string token) => Channel.IsTokenValid(serviceTool, token);
        public int GetServiceAssignmentBacklogDays() => Channel.GetServiceAssignmentBacklogDays();
        public string GetSoftwareVersion(ServiceTools serviceTool) => Channel.GetSoftwareVersion(serviceTool);
        public string GetLocalUserAppDataPath() => Channel.GetLocalUserAppDataPath();
        public string GetLocalUserAppDataConfigPath() => Channel.GetLocalUserAppDataConfigPath();
        public string GetLocalUserAppDataSetupPath() => Channel.GetLocalUserAppDataSetupPath();
        public string GetLocalDataRootPath() => Channel.GetLocalDataRootPath();
        /// <summary>
        /// The parameter type is ServiceTools1, a different type from the ServiceTools the other
        /// operations take, so callers must supply a ServiceTools1 value here.
        /// </summary>
        public string GetServiceToolLaunchPath(ServiceTools1 serviceTool) => Channel.GetServiceToolLaunchPath(serviceTool);
    }
}
