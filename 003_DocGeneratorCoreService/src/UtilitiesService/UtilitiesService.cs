namespace DocGenerator.Core.Service.UtilitiesService {
    
    
    /// <summary>
    /// Service Tools configured for ARM
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceTools", Namespace="http://schemas.datacontract.org/2004/07/DSMApplication.Service.V1.Models")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum ServiceTools : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MiraCal = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Lars2 = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Insite = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MiraCalPlus = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DSM = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WinDataBack = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetailSuite = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocGenerator = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Certificate = 9,
    }
    
    /// <summary>
    /// Service Tools configured in Utilities
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="ServiceTools", Namespace="http://schemas.datacontract.org/2004/07/DSMUtilities")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    public enum ServiceTools1 : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MiraCal = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Lars2 = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Insite = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        MiraCalPlus = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DSM = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        WinDataBack = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        RetailSuite = 7,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DRecs = 8,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DocGenerator = 9,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        DashboardApps = 10,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServiceDoc = 31,
    }
    
    /// <summary>
    /// Exposes methods for accessing Utilites operations
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UtilitiesService.IUtilitiesService")]
    public interface IUtilitiesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/IsDefaultUserDirect", ReplyAction="http://tempuri.org/IUtilitiesService/IsDefaultUserDirectResponse")]
        bool IsDefaultUserDirect();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/IsDirectUser", ReplyAction="http://tempuri.org/IUtilitiesService/IsDirectUserResponse")]
        bool IsDirectUser(string technicianId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetConfigDirectory", ReplyAction="http://tempuri.org/IUtilitiesService/GetConfigDirectoryResponse")]
        string GetConfigDirectory();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetResultDirectory", ReplyAction="http://tempuri.org/IUtilitiesService/GetResultDirectoryResponse")]
        string GetResultDirectory();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetPatchDirectory", ReplyAction="http://tempuri.org/IUtilitiesService/GetPatchDirectoryResponse")]
        string GetPatchDirectory();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetSetupDirectory", ReplyAction="http://tempuri.org/IUtilitiesService/GetSetupDirectoryResponse")]
        string GetSetupDirectory();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetServiceToolSetupDirectory", ReplyAction="http://tempuri.org/IUtilitiesService/GetServiceToolSetupDirectoryResponse")]
        string GetServiceToolSetupDirectory();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetDsmInstallDirectory", ReplyAction="http://tempuri.org/IUtilitiesService/GetDsmInstallDirectoryResponse")]
        string GetDsmInstallDirectory();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetAssemblyVersion", ReplyAction="http://tempuri.org/IUtilitiesService/GetAssemblyVersionResponse")]
        string GetAssemblyVersion(ServiceTools serviceTool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/UpdateFileTransferAttribute", ReplyAction="http://tempuri.org/IUtilitiesService/UpdateFileTransferAttributeResponse")]
        void UpdateFileTransferAttribute(ServiceTools serviceTool, string nodeName, string nodeValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/UpdateOutOfSequenceFiles", ReplyAction="http://tempuri.org/IUtilitiesService/UpdateOutOfSequenceFilesResponse")]
        void UpdateOutOfSequenceFiles(int[] lstSequenceNumbers);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetOutOfSequenceFiles", ReplyAction="http://tempuri.org/IUtilitiesService/GetOutOfSequenceFilesResponse")]
        int[] GetOutOfSequenceFiles();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetFileTransferAttribute", ReplyAction="http://tempuri.org/IUtilitiesService/GetFileTransferAttributeResponse")]
        string GetFileTransferAttribute(ServiceTools serviceTool, string nodeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetUserAttributeFromDrm", ReplyAction="http://tempuri.org/IUtilitiesService/GetUserAttributeFromDrmResponse")]
        string GetUserAttributeFromDrm(string technicianId, string attributeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetApplicationAttributeFromDrm", ReplyAction="http://tempuri.org/IUtilitiesService/GetApplicationAttributeFromDrmResponse")]
        string GetApplicationAttributeFromDrm(string technicianId, ServiceTools serviceTool, string attributeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetViewAttributeFromDrm", ReplyAction="http://tempuri.org/IUtilitiesService/GetViewAttributeFromDrmResponse")]
        string GetViewAttributeFromDrm(string technicianId, ServiceTools serviceTool, string viewName, string attributeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetDsmDataAttributeFromDrm", ReplyAction="http://tempuri.org/IUtilitiesService/GetDsmDataAttributeFromDrmResponse")]
        string GetDsmDataAttributeFromDrm(string technicianId, string attributeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetLastAuthenticationDate", ReplyAction="http://tempuri.org/IUtilitiesService/GetLastAuthenticationDateResponse")]
        System.Nullable<System.DateTime> GetLastAuthenticationDate(string technicianId, ServiceTools serviceTool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetDefaultEulaVersion", ReplyAction="http://tempuri.org/IUtilitiesService/GetDefaultEulaVersionResponse")]
        string GetDefaultEulaVersion();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetDefaultEula", ReplyAction="http://tempuri.org/IUtilitiesService/GetDefaultEulaResponse")]
        string GetDefaultEula();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetLatestEulaAccepted", ReplyAction="http://tempuri.org/IUtilitiesService/GetLatestEulaAcceptedResponse")]
        string GetLatestEulaAccepted(string technicianId, ServiceTools serviceTool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/SetLatestEula", ReplyAction="http://tempuri.org/IUtilitiesService/SetLatestEulaResponse")]
        void SetLatestEula(string technicianId, ServiceTools serviceTool, string version);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetUserAttribute", ReplyAction="http://tempuri.org/IUtilitiesService/GetUserAttributeResponse")]
        string GetUserAttribute(string technicianId, ServiceTools serviceTool, string nodeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetUserAttributeNode", ReplyAction="http://tempuri.org/IUtilitiesService/GetUserAttributeNodeResponse")]
        string GetUserAttributeNode(string technicianId, ServiceTools serviceTool, string nodeName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetServiceToolsFromUserDrm", ReplyAction="http://tempuri.org/IUtilitiesService/GetServiceToolsFromUserDrmResponse")]
        string[] GetServiceToolsFromUserDrm(string technicianId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetServiceToolsEnumFromUserDrm", ReplyAction="http://tempuri.org/IUtilitiesService/GetServiceToolsEnumFromUserDrmResponse")]
        ServiceTools[] GetServiceToolsEnumFromUserDrm(string technicianId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/IsServiceToolConfigured", ReplyAction="http://tempuri.org/IUtilitiesService/IsServiceToolConfiguredResponse")]
        bool IsServiceToolConfigured(ServiceTools serviceTool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/UpdateUserDrmAttribute", ReplyAction="http://tempuri.org/IUtilitiesService/UpdateUserDrmAttributeResponse")]
        void UpdateUserDrmAttribute(string technicianId, ServiceTools serviceTool, string nodeName, string nodeValue);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetDsmUserName", ReplyAction="http://tempuri.org/IUtilitiesService/GetDsmUserNameResponse")]
        string GetDsmUserName();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetServiceProvidersForUser", ReplyAction="http://tempuri.org/IUtilitiesService/GetServiceProvidersForUserResponse")]
        ServiceProviderKeyFields[] GetServiceProvidersForUser(string userName, System.Nullable<ServiceTools> serviceTool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/CreateFileTransferConfig", ReplyAction="http://tempuri.org/IUtilitiesService/CreateFileTransferConfigResponse")]
        void CreateFileTransferConfig();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetUploadQueueXml", ReplyAction="http://tempuri.org/IUtilitiesService/GetUploadQueueXmlResponse")]
        string GetUploadQueueXml(ServiceTools serviceTool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/ClearFileFromUploadQueue", ReplyAction="http://tempuri.org/IUtilitiesService/ClearFileFromUploadQueueResponse")]
        bool ClearFileFromUploadQueue(ServiceTools serviceTool, string uploadFileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetAuthenticationPeriod", ReplyAction="http://tempuri.org/IUtilitiesService/GetAuthenticationPeriodResponse")]
        int GetAuthenticationPeriod(string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/SetPastDueUses", ReplyAction="http://tempuri.org/IUtilitiesService/SetPastDueUsesResponse")]
        void SetPastDueUses(string technicianId, int usesLeft);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/DataToDeleteExists", ReplyAction="http://tempuri.org/IUtilitiesService/DataToDeleteExistsResponse")]
        bool DataToDeleteExists();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/AddNodeToDeleteQueue", ReplyAction="http://tempuri.org/IUtilitiesService/AddNodeToDeleteQueueResponse")]
        void AddNodeToDeleteQueue(DeleteData deleteItem);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetFirstUser", ReplyAction="http://tempuri.org/IUtilitiesService/GetFirstUserResponse")]
        string GetFirstUser();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetDeleteDataItems", ReplyAction="http://tempuri.org/IUtilitiesService/GetDeleteDataItemsResponse")]
        DeleteData[] GetDeleteDataItems();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/WriteToFile", ReplyAction="http://tempuri.org/IUtilitiesService/WriteToFileResponse")]
        void WriteToFile(string fileName, string data);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetMyWorkBacklogDays", ReplyAction="http://tempuri.org/IUtilitiesService/GetMyWorkBacklogDaysResponse")]
        int GetMyWorkBacklogDays();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/ComputeToken", ReplyAction="http://tempuri.org/IUtilitiesService/ComputeTokenResponse")]
        string ComputeToken(System.DateTime dt, ServiceTools serviceTool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GenerateToken", ReplyAction="http://tempuri.org/IUtilitiesService/GenerateTokenResponse")]
        string GenerateToken();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/IsTokenValid", ReplyAction="http://tempuri.org/IUtilitiesService/IsTokenValidResponse")]
        bool IsTokenValid(ServiceTools serviceTool, string token);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetServiceAssignmentBacklogDays", ReplyAction="http://tempuri.org/IUtilitiesService/GetServiceAssignmentBacklogDaysResponse")]
        int GetServiceAssignmentBacklogDays();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetSoftwareVersion", ReplyAction="http://tempuri.org/IUtilitiesService/GetSoftwareVersionResponse")]
        string GetSoftwareVersion(ServiceTools serviceTool);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetLocalUserAppDataPath", ReplyAction="http://tempuri.org/IUtilitiesService/GetLocalUserAppDataPathResponse")]
        string GetLocalUserAppDataPath();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetLocalUserAppDataConfigPath", ReplyAction="http://tempuri.org/IUtilitiesService/GetLocalUserAppDataConfigPathResponse")]
        string GetLocalUserAppDataConfigPath();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetLocalUserAppDataSetupPath", ReplyAction="http://tempuri.org/IUtilitiesService/GetLocalUserAppDataSetupPathResponse")]
        string GetLocalUserAppDataSetupPath();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetLocalDataRootPath", ReplyAction="http://tempuri.org/IUtilitiesService/GetLocalDataRootPathResponse")]
        string GetLocalDataRootPath();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUtilitiesService/GetServiceToolLaunchPath", ReplyAction="http://tempuri.org/IUtilitiesService/GetServiceToolLaunchPathResponse")]
        string GetServiceToolLaunchPath(ServiceTools1 serviceTool);
    }
}
