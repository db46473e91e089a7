/*
 * Declares a service's operations for technicians. It covers authenticating users against Active
 * Directory or with a local password, and reading rights management data. It also manages per-tool
 * upload queues, file transfers and service files, and looks up models, devices, customers and
 * service events. Most operations are keyed by a technician id, a ServiceTools value, or a
 * customer id paired with a device serial number. The Obsolete attribute has no error flag, so
 * every use still compiles but produces a warning that points to IArmService.
 */
using System;
using System.Collections.Generic;
using DSMApplication.Service.V1.Models;

namespace DSMApplication.Service
{
    [Obsolete("This interface is to be deleted. It is replaced with IArmService.")]
    public interface ICurrentArmService
    {
        int GetAuthenticationTimeSpan(string technicianId, ServiceTools serviceTool);
        BoolMessageResponse AuthenticateAdUser(string technicianId, string activeDirectoryName, string password, ServiceTools serviceTool);
        /// <summary>
        /// Unlike the other authentication methods it takes neither a technician id nor a service
        /// tool, so its arguments cannot tell one user or tool from another.
        /// </summary>
        bool IsCachedPasswordCorrect(string password);
        BoolMessageResponse AuthenticateNonMtUser(string technicianId, string password, ServiceTools serviceTool);
        string GetRightsManagementData(string technicianId, ServiceTools serviceTool);
        string GetDrmServiceToolElementByViewName(string technicianId, ServiceTools serviceTool, string viewElementName, string elementName);

        /// <summary>
        /// Has the same parameters as GetDrmServiceToolElementByViewName, except that the third
        /// argument is named a view name rather than a view element name; both return the element
        /// as a string.
        /// </summary>
        string GetDrmServiceToolElementByView(string technicianId, ServiceTools serviceTool, string viewName,
            string elementName);
        string GetSoftwareVersion(ServiceTools serviceTool);
        void UploadUserSoftwareInfo(string technicianId, ServiceTools serviceTool, string version);
        bool IsSTMConfigured(string technicianId);
       
        BoolMessageResponse SetupSynerexUser(string technicianId, string userName, string password);
        BoolMessageResponse SetupNonSynerexUser(string technicianId, string password, string code);
        /// <summary>
        /// Returns a nullable DateTime, so callers must handle a missing value, whereas the file
        /// download and upload times below return a plain DateTime.
        /// </summary>
        DateTime? GetLastTimeAuthenticated(string technicianId, ServiceTools serviceTool);
        bool StartDsmTransfers();
        bool IsDsmConnected();

        DateTime GetLastTimeFilesDownloaded(ServiceTools serviceTool);

        DateTime GetLastTimeFilesUploaded(ServiceTools serviceTool);
        int GetUploadTimeSpan(string technicianId, ServiceTools serviceTool);
        List<string> GetListOfQueuedFiles(ServiceTools serviceToolName);
        int ClearQueuedFiles(ServiceTools serviceToolName);
        bool ClearFileFromUploadQueue(ServiceTools serviceTool, string fileName);
        /// <summary>
        /// Returns nothing, while ClearFileFromUploadQueue and AddDeviceFileToUploadQueue report a
        /// bool; AddFileToUploadQueueDetailed takes the same two paths plus an isProductFile flag.
        /// </summary>
        void AddFileToUploadQueue(ServiceTools serviceTool, string localFilePath, string serverFilePath);
        void AddFileToUploadQueueDetailed(ServiceTools serviceTool, string localFilePath, string serverFilePath, bool isProductFile);
        /// <summary>
        /// Ties the queued file to a device serial number and customer id, the same pair that keys
        /// GetDevice and the service event methods.
        /// </summary>
        bool AddDeviceFileToUploadQueue(ServiceTools serviceTool, string localFilePath, string serverFilePath,
            string deviceSerialNumber, string customerId);

        List<string> GetDirectoryContents(ServiceTools serviceTool, string subdirectory);

        List<string> GetFileList(ServiceTools serviceTool, string subdirectory, string fileName);
        UserInformation GetSpecificUserInformation(string technicianId);
        UserInformation GetUserInformation();
        List<string> GetModelTypes();
        /// <summary>
        /// Callers that omit the manufacturer get "Synerex Alnolor" as the default, and the same
        /// default applies in GetModelWeighingConfiguration.
        /// </summary>
        Model GetModel(string modelName, string manfacturer = "Synerex Alnolor");
        List<string> GetModelList(string modelType);
        List<string> GetModelListByManufacturer(string manufacturer, string modelType);
        List<ConfigurationWeighing> GetConfigurationsByModel(string modelName, string manufacturer);
        List<string> GetModelListByGodot();
        Model GetModelWeighingConfiguration(string modelName, string configuration,  string manufacturer = "Synerex Alnolor");
        List<ModelTypeTranslation> GetModelTypeTranslations(string twoLetterLanguageCode);
        List<string> GetManufacturerList(string modelType);
        List<Device> GetDevices(string serialNumber);
        Device GetDevice(string customerId, string serialNumber);
        List<string> GetDeviceList(string modelType);
        List<Device> GetDevicesByCustomerId(string customerId);
        Customer GetCustomerById(string customerId);
        List<Customer> GetCustomersByName(string name);
        List<Customer> GetCustomersAssociatedWithDevice(string serialNumber);
        List<Customer> GetCustomersByPartialName(string name);
        ServiceProvider GetServiceProviderData(string serviceProviderId);
       
        string GetServiceToolForServiceEventFile(string file);

        void WriteActivityLog(ServiceTools serviceTool, string message, string areaOccurred, bool isError);
        
        /// <summary>
        /// updateDevice defaults to true, so a caller that omits it passes true.
        /// </summary>
        bool AddServiceEvent(string customerId, string serialNumber, ServiceEvent serv, bool updateDevice = true);
        bool AddServiceFile(string deviceSerialNumber, string customerId, ServiceDocumentType serviceDocumentType, string serviceFileLocation, ServiceTools serviceTool, string modelName);
        List<ServiceFileData> GetLocalFiles(ServiceTools serviceTool);
        bool UpdateCellId(string customerId, string serialNumber, string cellId);
        bool UploadTechnicianAttributes(string technicianId, string attributeType, List<KeyValuePair<string, string>> values);
        bool DownloadSpecificFile(ServiceTools serviceTool, string localDirectory, string serverPath);
        bool SetFileSequenceNumber(ServiceTools serviceTool, int sequenceNumber);
       
        bool SetServiceToolReadiness(ServiceTools serviceTool, bool ready, string message);
        string GenerateToken();
        /// <summary>
        /// GenerateToken takes no service tool, yet a token is validated against a specific tool
        /// here.
        /// </summary>
        bool IsTokenValid(ServiceTools serviceTool, string token);
        bool ResetPassword(string userId);


        List<ServiceDataFile> GetServiceFiles();
        void DeleteServiceDataFile(ServiceDataFile serviceDataFile);
        ServiceDocumentType GetServiceDocumentType(string serviceDocumentType);
        List<ServiceDocumentType> GetServiceDocumentTypes();
        void UpdateLastAuthentication(string technicianId, ServiceTools serviceTool);
        void UpdateLastSyncDate(string technicianId, ServiceTools serviceTool);

        /// <summary>
        /// Unlike CheckConnectionStatus, which takes only the user name, this also takes the
        /// service tools as a list of strings rather than ServiceTools values.
        /// </summary>
        bool CheckConnectionStatusForTool(string userName, List<string> serviceTools);
        bool CheckConnectionStatus(string userName);

        /// <summary>
        /// Shares the customer id and serial number key with GetAllServiceEvents below.
        /// </summary>
        List<ServiceEvent> GetServiceEvents(string customerId, string serialNumber);
        List<ServiceEvent> GetAllServiceEvents(string customerId, string serialNumber);
        void DeleteServiceDocumentQueue(string certificateId);
    }
}
