using System;
using System.Collections.Generic;
using System.ServiceModel;
using DSMApplication.Service.V1.Models;
using VALTEMEX.Client.BELDAVIK.Contracts;

namespace DSMApplication.Service.V1.Contract
{
    /// <summary>
    /// WCF service contract to provide rights management and device and customer information.
    /// </summary>
    [ServiceContract]
    public interface IArmService
    {
        #region Authentication Methods

        /// <summary>
        /// Retrieves the length of time since the last successful authentication of the specified DSM
        /// service technician.
        /// </summary>
        /// <param name="technicianId">The DSM service technician.</param>
        /// <param name="serviceTool">The tool that is requesting the information.</param>
        [OperationContract]
        int GetAuthenticationTimeSpan(string technicianId, ServiceTools serviceTool);

        /// <summary>
        /// Authenticates the DSM service technician with their Synerex Active Directory password.
        /// </summary>
        /// <param name="technicianId">The DSM service technician.</param>
        /// <param name="activeDirectoryName">The DSM service technician's Synerex Active Directory name</param>
        /// <param name="password">The Synerex Active Directory password.</param>
        /// <param name="serviceTool">The tool that is using this method.</param>
        [OperationContract]
        BoolMessageResponse AuthenticateAdUser(string technicianId, string activeDirectoryName,
            string password, ServiceTools serviceTool);

        /// <summary>
        /// Checks a password against the local cached password.
        /// </summary>
        /// <param name="password">The password to check.</param>
        [OperationContract]
        bool IsCachedPasswordCorrect(string password);

        /// <summary>
        /// Authenticates the DSM service technician with their shared password.
        /// </summary>
        /// <param name="technicianId">The DSM service technician.</param>
        /// <param name="password">The shared password.</param>
        /// <param name="serviceTool">The tool that is using this method.</param>
        [OperationContract]
        BoolMessageResponse AuthenticateNonMtUser(string technicianId, string password, ServiceTools serviceTool);

        #endregion
        #region User, Tool and Policy Methods

        /// <summary>
        /// Retrieves the Rights Management file for the current DSM service technician.
        /// </summary>
        /// <param name="technicianId">The DSM service technician.</param>
        /// <param name="serviceTool">The tool that is retrieving the file.</param>
        [OperationContract]
        string GetRightsManagementData(string technicianId, ServiceTools serviceTool);

        /// <summary>
        /// Retrieves the Rights Manaement file's value for the specified DSM service tool's
        /// element in a view.
        /// </summary>
        /// <param name="technicianId">The DSM service technician.</param>
        /// <param name="serviceTool">The tool that is requesting the value.</param>
        /// <param name="viewElementName">The name of the view.</param>
        /// <param name="elementName">The name of the element.</param>
        [OperationContract]
        string GetDrmServiceToolElementByViewName(string technicianId, ServiceTools serviceTool,
            string viewElementName, string elementName);

        /// <summary>
        /// Retrieves the Rights Management file's value for the specified DSM service tool's view.
        /// </summary>
        /// <param name="technicianId">The DSM service technician.</param>
        /// <param name="serviceTool">The tool that is requesting the value.</param>
        /// <param name="viewName">The name of the view.</param>
        /// <param name="elementName">The name of the element.</param>
        [OperationContract]
        string GetDrmServiceToolElementByView(string technicianId, ServiceTools serviceTool,
            string viewName, string elementName);

        /// <summary>
        /// Retrieves the version of the specified DSM service tool.
        /// </summary>
        [OperationContract]
        string GetSoftwareVersion(ServiceTools serviceTool);

        /// <summary>
        /// Uploads details about the technician and the DSM service tools they are using.
        /// </summary>
        /// <param name="technicianId">The technician information.</param>
        /// <param name="serviceTool">The DSM service tool starting the service.</param>
        /// <param name="version">The version of the DSM service tool.</param>
        [OperationContract]
        void UploadUserSoftwareInfo(string technicianId, ServiceTools serviceTool,
            string version);

        /// <summary>
        /// Checks to see if DSMSTM has been configured as a DSM Service tool for the specified technician.
        /// </summary>
        /// <param name="technicianId">The technician.</param>
        [OperationContract]
        bool IsSTMConfigured(string technicianId);

        /// <summary>
        /// Sets up a Synerex AD user.
        /// </summary>
        /// <param name="technicianId">The technician id.</param>
        /// <param name="userName">The user name.</param>
        /// <param name="password">The password.</param>
        /// <returns>If a message is not null, requires a dialog to popup to respond to the message.</returns>
        [OperationContract]
        BoolMessageResponse SetupSynerexUser(string technicianId, string userName, string password);

        /// <summary>
        /// Sets up a non Synerex user.
        /// </summary>
        /// <param name="technicianId">The technician id.</param>
        /// <param name="password">The shared password.</param>
        /// <param name="code">The calibration activation code.</param>
        /// <returns>If a message is not null, requires a dialog to popup to respond to the message.</returns>
        [OperationContract]
        BoolMessageResponse SetupNonSynerexUser(string technicianId, string password, string code);

        /// <summary>
        /// Gets the last time a time a technician was authenticated along with the service tool.
        /// </summary>
        /// <param name="technicianId">The technician.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>Will return null if no authentication has been done for the combination specified. Otherwise
        /// a date time.</returns>
        [OperationContract]
        DateTime? GetLastTimeAuthenticated(string technicianId, ServiceTools serviceTool);

        /// <summary>
        /// Starts the DSM File Transfer tasks.
        /// </summary>
        [OperationContract]
        bool StartDsmTransfers();

        /// <summary>
        /// Reports whether a DSM connection is currently up. Any operation added to this contract
        /// needs [OperationContract], or WCF leaves it off the endpoint and clients cannot call it.
        /// </summary>
        [OperationContract]
        bool IsDsmConnected();
        #endregion

        #region File Transfer Methods

        /// <summary>
        /// Retrieves the last time a file was downloaded for the specified DSM tool and user.
        /// </summary>
        /// <param name="serviceTool">The service tool that is obtaining the information.</param>
        [OperationContract]
        DateTime GetLastTimeFilesDownloaded(ServiceTools serviceTool);

        /// <summary>
        /// Retrieves the last time a file was uploaded for the specified DSM tool and user.
        /// </summary>
        /// <param name="serviceTool">The service tool that is obtaining the information.</param>
        [OperationContract]
        DateTime GetLastTimeFilesUploaded(ServiceTools serviceTool);

        /// <summary>
        /// Retrieves the file transfer time span for the specified service tool.
        /// </summary>
        /// <param name="technicianId">The technician using DSM.</param>
        /// <param name="serviceTool">The DSM service tool.</param>
        [OperationContract]
        int GetUploadTimeSpan(string technicianId, ServiceTools serviceTool);

        /// <summary>
        /// Retrieves the list of files for the specified service tool that are currently in the file transfer queue.
        /// </summary>
        /// <param name="serviceToolName">The DSM tool.</param>
        [OperationContract]
        List<string> GetListOfQueuedFiles(ServiceTools serviceToolName);

        /// <summary>
        /// Clears the list of queued files for the specified service tool.
        /// </summary>
        /// <param name="serviceToolName">The Service Tool</param>
        [OperationContract]
        int ClearQueuedFiles(ServiceTools serviceToolName);

        /// <summary>
        /// Clears a file from the file transfer upload queue.
        /// </summary>
        /// <param name="serviceTool">The service tool that is clearing the file from the queue.</param>
        /// <param name="fileName">The file name.</param>
        /// <returns>True if successfully cleared, otherwise false.</returns>
        [OperationContract]
        bool ClearFileFromUploadQueue(ServiceTools serviceTool, string fileName);

        /// <summary>
        /// Adds the specified file path to the file upload queue.
        /// </summary>
        /// <param name="serviceTool">The DSM service tool.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="serverFilePath">The actual server file path.</param>
        [OperationContract]
        void AddFileToUploadQueue(ServiceTools serviceTool,
            string localFilePath, string serverFilePath);

        /// <summary>
        /// Same as AddFileToUploadQueue, with an isProductFile flag. WCF does not allow two
        /// operations with the same name in one contract, so this variant needs its own name rather
        /// than an overload.
        /// </summary>
        [OperationContract]
        void AddFileToUploadQueueDetailed(ServiceTools serviceTool,
            string localFilePath, string serverFilePath, bool isProductFile);

        /// <summary>
        /// Adds the specified file path to the file upload queue.
        /// </summary>
        /// <param name="serviceTool">The DSM service tool.</param>
        /// <param name="localFilePath">The local file path.</param>
        /// <param name="serverFilePath">The actual server file path.</param>
        /// <param name="deviceSerialNumber">Device serial number</param>
        /// <param name="customerId">Customer ID</param>
        [OperationContract]
        bool AddDeviceFileToUploadQueue(ServiceTools serviceTool, string localFilePath,
            string serverFilePath, string deviceSerialNumber, string customerId);

        /// <summary>
        /// Retrieves the subdirectory names within the specified path
        /// </summary>
        /// <param name="serviceTool">The service tool name</param>
        /// <param name="subdirectory">The subdirectory path</param>
        [OperationContract]
        List<string> GetDirectoryContents(ServiceTools serviceTool, string subdirectory);

        /// <summary>
        /// Retrieves the subdirectory names within the specified path
        /// </summary>
        /// <param name="serviceTool">The service tool name</param>
        /// <param name="subdirectory">The subdirectory path</param>
        /// <param name="fileName">The specific file name to search</param>
        [OperationContract]
        List<string> GetFileList(ServiceTools serviceTool, string subdirectory, string fileName);
        #endregion
        #region User, Customer and Device Methods


        /// <summary>
        /// Retrieves the specified information for a specified DSM service user.
        /// </summary>
        /// <param name="technicianId">The DSM service user technician id.</param>
        [OperationContract]
        UserInformation GetSpecificUserInformation(string technicianId);

        /// <summary>
        /// Retrieves the specified information for a DSM service user.
        /// </summary>
        [OperationContract]
        UserInformation GetUserInformation();

        /// <summary>
        /// Retrieves the list of model types.
        /// </summary>
        [OperationContract]
        List<string> GetModelTypes();

        /// <summary>
        /// Retrieves the specified model.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <param name="manfacturer">The model manufacturer.</param>
        [OperationContract]
        Model GetModel(string modelName, string manfacturer = "Synerex Alnolor");

        /// <summary>
        /// Retrieves the list of models for a particular type.
        /// </summary>
        /// <param name="modelType">The model type name.</param>
        [OperationContract]
        List<string> GetModelList(string modelType);

        /// <summary>
        /// Retrieves the list of models for a particular type and manufacturer.
        /// </summary>
        /// <param name="manufacturer">The manufacturer.</param>
        /// <param name="modelType">The model type name.</param>
        [OperationContract]
        List<string> GetModelListByManufacturer(string manufacturer, string modelType);

        /// <summary>
        /// Retrieves the list of configurations that belong to a particular model and its manufacturer.
        /// </summary>
        /// <param name="modelName">The model name</param>
        /// <param name="manufacturer">The manufacturer</param>
        [OperationContract]
        List<ConfigurationWeighing> GetConfigurationsByModel(string modelName, string manufacturer);

        /// <summary>
        /// Retrieves the list of models by type that allow godot.
        /// </summary>
        [OperationContract]
        List<string> GetModelListByGodot();

        /// <summary>
        /// Retrieves a model. The configuration will be populated but not all. For example
        /// the load cell configuration definition, always custody configurations, and the
        /// terminal will not be populated for the system configuration.
        /// </summary>
        /// <param name="modelName">The model name.</param>
        /// <param name="configuration">The configuration name to filter on. Pass empty string to get all.</param>
        /// <param name="manufacturer">Manufacturer name.</param>
        [OperationContract]
        Model GetModelWeighingConfiguration(string modelName, string configuration,
            string manufacturer = "Synerex Alnolor");

        /// <summary>
        /// Retrieves the all manufacturers, who belongs to a particular model type.
        /// </summary>
        /// <param name="modelType">The modelType name.</param>
        [OperationContract]
        List<string> GetManufacturerList(string modelType);

        /// <summary>
        /// Retrieves the specified device.
        /// </summary>
        /// <param name="serialNumber">The SD card key of the weighing instrument.</param>
        [OperationContract]
        List<Device> GetDevices(string serialNumber);


        /// <summary>
        /// Retrieves the specified device.
        /// </summary>
        /// <param name="customerId">The customer ID</param>
        /// <param name="serialNumber">The SD card key of the weighing instrument.</param>
        [OperationContract]
        Device GetDevice(string customerId, string serialNumber);

        /// <summary>
        /// Retrieves the list of devices for a particular type.
        /// </summary>
        /// <param name="modelType">The device type name.</param>
        [OperationContract]
        List<string> GetDeviceList(string modelType);

        /// <summary>
        /// Retrieves the specified devices for the specified customer.
        /// </summary>
        /// <param name="customerId">The customer id</param>
        [OperationContract]
        List<Device> GetDevicesByCustomerId(string customerId);

        /// <summary>
        /// Returns the customer's devices, limited to the given model types. loadConfiguration
        /// decides whether device configurations are filled in. modelTypes is serialized as a
        /// collection, so callers should pass a concrete list or array.
        /// </summary>
        [OperationContract]
        List<Device> GetDevicesByCustomerIdAndModelTypes(string customerId, IEnumerable<string> modelTypes,
            bool loadConfiguration);

        /// <summary>
        /// Returns all devices, optionally for one customer. The empty-string default exists only
        /// in C#. It is not carried in the WSDL, so generated proxies must pass customerId
        /// explicitly.
        /// </summary>
        [OperationContract]
        List<Device> GetFastAllDevices(string customerId = "");

        /// <summary>
        /// Retrieves the specified customer.
        /// </summary>
        /// <param name="customerId">The customer id</param>
        [OperationContract]
        Customer GetCustomerById(string customerId);

        /// <summary>
        /// Retrieves the specified customers.
        /// </summary>
        /// <param name="name">The name to match.</param>
        [OperationContract]
        List<Customer> GetCustomersByName(string name);

        /// <summary>
        /// Retrieves the specified customers associated with the specified device.
        /// </summary>
        /// <param name="serialNumber">The device serial number.</param>
        [OperationContract]
        List<Customer> GetCustomersAssociatedWithDevice(string serialNumber);

        /// <summary>
        /// Searches all customers for the specified name
        /// </summary>
        /// <param name="name">The customer name to search for</param>
        /// <returns>A list of customers with names that match the search name string </returns>
        [OperationContract]
        List<Customer> GetCustomersByPartialName(string name);

        /// <summary>
        /// Retrieves all customers that this technician has access to.
        /// </summary>
        [OperationContract]
        List<Customer> GetFastAllCustomers();

        /// <summary>
        /// Retrieves a list of available customers
        /// </summary>
        /// <param name="skip">The number of records to skip.</param>
        /// <param name="count">The number of records to return.</param>
        /// <returns>A list of customers</returns>
        [OperationContract]
        List<Customer> GetFastCustomers(int skip, int count);

        /// <summary>
        /// Retrieves the service provider data for the given service provider id.
        /// </summary>
        [OperationContract]
        ServiceProvider GetServiceProviderData(string serviceProviderId);

        /// <summary>
        /// Returns, as a string, the service tool associated with the given service event file.
        /// </summary>
        [OperationContract]
        string GetServiceToolForServiceEventFile(string file);
        #endregion

        #region Logging Methods

        /// <summary>
        /// Writes the auxiliary activity log used for troubleshooting purposes.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="message">The message.</param>
        /// <param name="areaOccurred">Where the log was called from.</param>
        /// <param name="isError">True if the message is associated with an error, otherwise false.</param>
        [OperationContract]
        void WriteActivityLog(ServiceTools serviceTool, string message,
            string areaOccurred, bool isError);

        #endregion
        #region Service


        /// <summary>
        /// Adds a service event the specified device.
        /// </summary>
        /// <param name="customerId">The device customer. If the alt id is specified then the customer is ignored.</param>
        /// <param name="serialNumber">The device serial number. If the alt id is specified the serial is ignored.</param>
        /// <param name="serv">The service event to add.</param>
        /// <param name="updateDevice">Flag to indicate if the device information should be updated.  If this
        /// is true then the device must be in the current technician contact/customer through edit rights.
        /// If false, the call will succeed without the updates.</param>
        /// <returns>True if the service calls recommended, false if not.</returns>
        [OperationContract]
        bool AddServiceEvent(string customerId, string serialNumber, ServiceEvent serv, bool updateDevice = true);


        /// <summary>
        /// Adds the specified service file to the specified device.
        /// </summary>
        /// <param name="deviceSerialNumber">The device serial number</param>
        /// <param name="customerId">The device customer id</param>
        /// <param name="serviceDocumentType">The service document type</param>
        /// <param name="serviceFileLocation">The service file path</param>
        /// <param name="serviceTool">The service tool</param>
        /// <param name="modelName">The device model name. This is used to check if the device
        /// can do Godot. No need to pass it for PSD</param>
        [OperationContract]
        bool AddServiceFile(string deviceSerialNumber, string customerId,
            ServiceDocumentType serviceDocumentType,
            string serviceFileLocation, ServiceTools serviceTool, string modelName);

        /// <summary>
        /// Retrieves the specified service documents for the specified service tool.
        /// </summary>
        /// <param name="serviceTool">The service tool for which to find service documents.</param>
        [OperationContract]
        List<ServiceFileData> GetLocalFiles(ServiceTools serviceTool);


        /// <summary>
        /// Updates the cell id that might be associated with the specified device.
        /// </summary>
        /// <param name="customerId">The customer location id that can be associated with the device.</param>
        /// <param name="serialNumber">The serial number of the device.</param>
        /// <param name="cellId">The cell id to update.</param>
        [OperationContract]
        bool UpdateCellId(string customerId, string serialNumber, string cellId);

        /// <summary>
        /// Upload the attribues about the technician to drm in the form of key-value pair.
        /// </summary>
        /// <param name="technicianId">TO ID of the technician</param>
        /// <param name="attributeType">Type of the attribute like CertificateDeliverySettings.</param>
        /// <param name="values">key-Value paris passed as a list.</param>
        /// <returns>Returns true or false for success or failure</returns>
        [OperationContract]
        bool UploadTechnicianAttributes(string technicianId, string attributeType,
            List<KeyValuePair<string, string>> values);


        /// <summary>
        /// Downloads the specific file.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="localDirectory">Name of the local directory.</param>
        /// <param name="serverPath">The server path.</param>
        [OperationContract]
        bool DownloadSpecificFile(ServiceTools serviceTool, string localDirectory, string serverPath);

        /// <summary>
        /// Sets the file sequence number.
        /// </summary>
        /// <param name="sequenceNumber">The sequence number.</param>
        [OperationContract]
        bool SetFileSequenceNumber(ServiceTools serviceTool, int sequenceNumber);

        /// <summary>
        /// Sets the service tool readiness.
        /// </summary>
        /// <param name="ready">if set to <c>true</c> [ready].</param>
        [OperationContract]
        bool SetServiceToolReadiness(ServiceTools serviceTool, bool ready, string message);

        #endregion
        #region Security

        /// <summary>
        /// Encrypts the string.
        /// </summary>
        /// <param name="val">The value to encrypt.</param>
        /// <returns>Encrypted the string.</returns>
        [OperationContract]
        string Encrypt(string val);

        /// <summary>
        /// Decrypts the string.
        /// </summary>
        /// <param name="val">The value to decrypt.</param>
        /// <returns>The decrypted string.</returns>
        [OperationContract]
        string Decrypt(string val);

        /// <summary>
        /// Generates the token.
        /// </summary>
        /// <returns>A random token based on GUID</returns>
        [OperationContract]
        string GenerateToken();

        /// <summary>
        /// Generates the token.
        /// </summary>
        /// <returns>A random token based on GUID</returns>
        [OperationContract]
        string GenerateTokenFor(string subject);

        /// <summary>
        /// Validates the token.
        /// </summary>
        /// <param name="serviceTool">The service tool name ie. DSM, DSMS, DSMG etc</param>
        /// <param name="token">The token that was sent</param>
        /// <returns>boolean for successful match, otherwise false</returns>
        [OperationContract]
        bool IsTokenValid(ServiceTools serviceTool, string token);


        /// <summary>
        /// Resets the calibration counter for the specified user.
        /// </summary>
        [OperationContract]
        bool ResetPassword(string userId);
        #endregion

        ///<summary>
        /// Returns all service files.
        ///</summary>
        ///<returns>Returns all service files.</returns>
        [OperationContract]
        List<ServiceDataFile> GetServiceFiles();

        /// <summary>
        /// Deletes a Service Data File
        /// </summary>
        /// <param name="serviceDataFile">Service File to be deleted</param>
        [OperationContract]
        void DeleteServiceDataFile(ServiceDataFile serviceDataFile);

        /// <summary>
        /// Gets all the document types
        /// </summary>
        [OperationContract]
        List<ServiceDocumentType> GetServiceDocumentTypes();

        /// <summary>
        /// Looks up a single service document type by its name or code string, as opposed to
        /// GetServiceDocumentTypes, which returns them all.
        /// </summary>
        [OperationContract]
        ServiceDocumentType GetServiceDocumentType(string serviceDocumentType);

        /// <summary>
        /// Checks the status quo of the connection via the current Windows User name
        /// </summary>
        /// <param name="userName">The user name</param>
        /// <returns>false when ratus is disconnected and it wasn´t requested to connect.</returns>
        [OperationContract]
        bool CheckConnectionStatus(string userName);

        /// <summary>
        /// Checks the status quo of the connection via the current Windows User name
        /// </summary>
        /// <param name="userName">The user name</param>
        /// <param name="serviceTools">List of service tools</param>
        /// <returns>false when ratus is disconnected and it wasn´t requested to connect.</returns>
        [OperationContract]
        bool CheckConnectionStatusForTool(string userName, List<string> serviceTools);


        /// <summary>
        /// Get all Equipment
        /// </summary>
        /// <returns>A list of Equipment</returns>
        [OperationContract]
        List<Equipment> GetAllEquipment();

        /// <summary>
        /// Get all Certification Cases
        /// </summary>
        /// <returns>A list of Certification Cases</returns>
        [OperationContract]
        List<CertificationCase> GetAllCertificationCases(bool loadEquipment);

        /// <summary>
        /// Gets an Equipment Type By Id
        /// </summary>
        /// <returns>An Equipment type</returns>
        [OperationContract]
        EquipmentType GetEquipmentTypeById(long id);

        /// <summary>
        /// Saves an Equipment
        /// </summary>
        /// <param name="equipment">The equipment.</param>
        [OperationContract]
        void SaveEquipment(Equipment equipment);

        /// <summary>
        /// Saves the favorite equipment.
        /// </summary>
        /// <param name="equipmentFavoriteList">The equipment favorite list.</param>
        [OperationContract]
        void SaveFavoriteEquipment(Dictionary<long, bool> equipmentFavoriteList);

        /// <summary>
        /// Saves certification cases
        /// </summary>
        /// <param name="certificationCase">The certificationcase.</param>
        [OperationContract]
        void SaveCertificationCases(List<CertificationCase> certificationCase);

        /// <summary>
        /// Gets the application setting.
        /// </summary>
        /// <param name="isTechnicianSpecific">if set to <c>true</c> [is technician specific].</param>
        /// <param name="application">The application.</param>
        /// <param name="key1">The key1.</param>
        /// <param name="key2">The key2.</param>
        [OperationContract]
        ApplicationSetting GetApplicationSetting(bool isTechnicianSpecific, string application, string key1, string key2);

        /// <summary>
        /// Saves the application setting.
        /// </summary>
        /// <param name="setting">The setting.</param>
        [OperationContract]
        void SaveApplicationSetting(ApplicationSetting setting);

        /// <summary>
        /// Retrieves the specified configurations.
        /// </summary>
        /// <param name="modelName">The specified model.</param>
        /// <param name="manufacturer">The model manufacturer</param>
        /// <returns>The configurations.</returns>
        [OperationContract]
        List<ConfigurationWeighing> GetModelWeighingConfigurations(string modelName, string manufacturer);

        /// <summary>
        /// Gets all model type translations for a language
        /// </summary>
        /// <param name="twoLetterLanguageCode">The two letter language code.</param>
        [OperationContract]
        List<ModelTypeTranslation> GetModelTypeTranslations(string twoLetterLanguageCode);

        /// <summary>
        /// Gets the specification.
        /// </summary>
        /// <param name="deviceId">Device ID</param>
        /// <param name="certificate">certificate</param>
        /// <param name="source">Source</param>
        [OperationContract]
        Specification GetSpecification(long deviceId, string certificate, string source);

        /// <summary>
        /// Returns every extended specification for a certificate at one customer location. The
        /// IEnumerable result is enumerated when WCF serializes the reply, so an error in building
        /// the sequence shows up at that point.
        /// </summary>
        [OperationContract]
        IEnumerable<SpecificationExtended> GetAllSpecificationsForCertificateForCustomer(string certificate,
            string customerLocationCode);

        /// <summary>
        /// Saves the specification.
        /// </summary>
        /// <param name="specification">Specification to save</param>
        [OperationContract]
        void SaveSpecification(Specification specification);

        /// <summary>
        /// Gets the device by identifier.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        [OperationContract]
        Device GetDeviceById(long deviceId);

        /// <summary>
        /// Gets the device by identifier with customer sugested changes.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        [OperationContract]
        Device GetDeviceByIdWithCustomerSugestedChanges(long deviceId);

        /// <summary>
        /// Gets the best capability for a calibration method.
        /// </summary>
        [OperationContract]
        List<BestMeasurementCapability> GetAllBestMeasurementCapabilitys();

        /// <summary>
        /// Saves the a service document to the front end queue.
        /// </summary>
        /// <param name="certificateId">The certificate number</param>
        /// <param name="fullName">The fullpath of the certificate</param>
        /// <param name="complete">Whether the certificate is complete or not</param>
        /// <param name="cancelled">If the entry was canceled</param>
        /// <param name="documentTypeCode">The the document type code for the certificate.</param>
        /// <param name="serviceTool">The service tool which is adding the document</param>
        /// <param name="deviceId">Device Identifier</param>
        [OperationContract]
        void SaveServiceDocumentQueue(string certificateId, string fullName, bool complete, bool cancelled,
            string documentTypeCode, ServiceTools serviceTool, long deviceId);

        /// <summary>
        /// Saves the a service document to the front end queue.
        /// </summary>
        /// <param name="certificateId">The certificate number</param>
        /// <param name="fullName">The fullpath of the certificate</param>
        /// <param name="complete">Whether the certificate is complete or not</param>
        /// <param name="cancelled">If the entry was canceled</param>
        /// <param name="documentTypeCode">The the document type code for the certificate.</param>
        /// <param name="serviceTool">The service tool which is adding the document</param>
        /// <param name="deviceId">Device Identifier</param>
        /// <param name="alternateId">Alternate ID including the "Old" technician codes and "XMLA" or "XMLB"</param>
        [OperationContract]
        void SaveServiceDocumentQueueWithAlternateId(string certificateId, string fullName, bool complete,
            bool cancelled,
            string documentTypeCode, ServiceTools serviceTool, long deviceId, string alternateId,
            string serviceProviderNumber = null);

        /// <summary>
        /// Saves the a service document to the front end queue.
        /// </summary>
        /// <param name="certificateId">The certificate number</param>
        /// <param name="fullName">The fullpath of the certificate</param>
        /// <param name="complete">Whether the certificate is complete or not</param>
        /// <param name="cancelled">If the entry was canceled</param>
        /// <param name="documentTypeCode">The the document type code for the certificate.</param>
        /// <param name="serviceTool">The service tool which is adding the document</param>
        /// <param name="deviceId">Device Identifier</param>
        /// <param name="secondaryDevices">Identifiers for Secondary Devices used for SECU adds.</param>
        /// <param name="alternateId">Alternate ID including the "Old" technician codes and "XMLA" or "XMLB"</param>
        [OperationContract]
        void SaveServiceDocumentQueueWithDevicesAndAlternateId(string certificateId, string fullName, bool complete,
            bool cancelled,
            string documentTypeCode, ServiceTools serviceTool, long deviceId, long[] secondaryDevices,
            string alternateId, string serviceProviderNumber = null);

        /// <summary>
        /// Retrieves the service document queue entry for the matching Id
        /// </summary>
        /// <param name="queueId">The Queue identifier.</param>
        /// <returns>The ServiceDocumentQueueEntry object</returns>
        [OperationContract]
        ServiceDocumentQueue GetServiceDocumentQueue(long queueId);

        /// <summary>
        /// Saves the service document data.
        /// </summary>
        /// <param name="serviceDocumentType">Type of the service document.</param>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        [OperationContract]
        void SaveServiceDocumentData(string serviceDocumentType, string key, string value);

        /// <summary>
        /// Gets the service document data.
        /// </summary>
        /// <param name="serviceDocumentType">Type of the service document.</param>
        /// <param name="key">The key.</param>
        [OperationContract]
        ServiceDocumentData GetServiceDocumentData(string serviceDocumentType, string key);

        /// <summary>
        /// Deletes the service document data.
        /// </summary>
        /// <param name="serviceDocumentType">Type of the service document.</param>
        /// <param name="key">The key.</param>
        [OperationContract]
        void DeleteServiceDocumentData(string serviceDocumentType, string key);

        /// <summary>
        /// Gets the service event details by matching Customer and Serial Number
        /// </summary>
        /// <param name="customerId">Cusomer Acct Id or Alternate Id</param>
        /// <param name="serialNumber">The serial number</param>        
        [OperationContract]
        List<ServiceEvent> GetServiceEvents(string customerId, string serialNumber);

        /// <summary>
        /// Gets the service event details by matching Customer and Serial Number
        /// </summary>
        /// <param name="customerId">Cusomer Acct Id or Alternate Id</param>
        /// <param name="serialNumber">The serial number</param>        
        [OperationContract]
        List<ServiceEvent> GetAllServiceEvents(string customerId, string serialNumber);

        /// <summary>
        /// Adds or update the certificate spec data.
        /// </summary>
        /// <param name="certSpecData">The cert spec data.</param>
        [OperationContract]
        void AddUpateCertificateSpecData(CertificateSpecData certSpecData);

        /// <summary>
        /// Deletes the certificate spec data.
        /// </summary>
        /// <param name="serviceDocumentType">Type of the service document.</param>
        [OperationContract]
        void DeleteCertificateSpecData(string serviceDocumentType);

        /// <summary>
        /// Gets the certificate spec data.
        /// </summary>
        /// <param name="serviceDocumentType">Type of the service document.</param>
        [OperationContract]
        CertificateSpecData GetCertificateSpecData(string serviceDocumentType);

        /// <summary>
        /// Gets all uoms for length.
        /// </summary>
        [OperationContract]
        IEnumerable<ValueListModel> GetAllLengthUnitsOfMeasure();

        /// <summary>
        /// Gets all uoms for speed.
        /// </summary>
        [OperationContract]
        IEnumerable<ValueListModel> GetAllSpeedUnitsOfMeasure();

        /// <summary>
        /// Saves the dcsr print report elements for the user.
        /// </summary>
        [OperationContract]
        void SaveReportElements(IEnumerable<ReportElementModel> reportElements);

        /// <summary>
        /// Gets Translations for the dimensioner Types
        /// </summary>
        [OperationContract]
        IEnumerable<Models.TypeLocalizationContract> GetDimensionerTypeTranslations(string threeLetterCode);

        /// <summary>
        /// Gets the downloaded file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        [OperationContract]
        string GetDownloadedFile(string fileName);

        /// <summary>
        /// Gets the certificate number.
        /// </summary>
        [OperationContract]
        ServiceDocumentQueue GetServiceDocumentQueueByDocumentNumber(string documentNumber);

        /// <summary>
        /// Returns the extended specifications for a document type. The default of 0 for deviceId
        /// is not published through WSDL, so proxies must send a value.
        /// </summary>
        [OperationContract]
        IEnumerable<SpecificationExtended> GetDocGeneratorSpecifications(string documenType, long deviceId = 0);

        /// <summary>
        /// Fetches several devices in one call. The parameter is named deviceId but holds a list of
        /// device identifiers.
        /// </summary>
        [OperationContract]
        IEnumerable<Device> GetDevicesByIds(List<long> deviceId);

        /// <summary>
        /// Downloads the product files for a device serial number. Use
        /// GetProductFilesBySerialNumber to list them without downloading.
        /// </summary>
        [OperationContract]
        IEnumerable<ProductFile> DownloadProductFilesBySerialNumber(string serialNumber);

        /// <summary>
        /// Same as DownloadProductFilesBySerialNumber, limited by the content string.
        /// </summary>
        [OperationContract]
        IEnumerable<ProductFile> DownloadProductFilesBySerialNumberAndContent(string serialNumber, string content);

        /// <summary>
        /// Lists the product files for a serial number.
        /// </summary>
        [OperationContract]
        IEnumerable<ProductFile> GetProductFilesBySerialNumber(string serialNumber);

        /// <summary>
        /// Same as GetProductFilesBySerialNumber, limited by the content string.
        /// </summary>
        [OperationContract]
        IEnumerable<ProductFile> GetProductFilesBySerialNumberAndContent(string serialNumber, string content);

        /// <summary>
        /// Lists the product files for a serial number as held on the server.
        /// </summary>
        [OperationContract]
        IEnumerable<ProductFile> GetServerProductFilesBySerialNumber(string serialNumber);

        /// <summary>
        /// Same as GetServerProductFilesBySerialNumber, limited by the content string.
        /// </summary>
        [OperationContract]
        IEnumerable<ProductFile> GetServerProductFilesBySerialNumberAndContent(string serialNumber, string content);

        /// <summary>
        /// Returns the calibration and measurement capabilities for a customer location, with
        /// defaultServiceProvider as the second input.
        /// </summary>
        [OperationContract]
        IList<CalibrationAndMeasurementCapabilityContract> GetCmcsForCustomerLocationNumber(
            string customerLocationNumber, string defaultServiceProvider);

        /// <summary>
        /// Lists queued service documents of one type. The optional filters default to null, but
        /// those defaults exist only in C#; WSDL-generated proxies must pass every argument, and
        /// null may be passed for the filters.
        /// </summary>
        [OperationContract]
        List<ServiceDocumentQueue> GetServiceDocumentsByType(string documenType, string customerLocationNumber = null,
            string deviceSerialNumber = null, DateTime? certDate = null);

        /// <summary>
        /// Turns a string into an AssignmentContactData object. AssignmentContactDataToString takes
        /// the object back to a string.
        /// </summary>
        [OperationContract]
        DSMUtilities.Models.AssignmentContactData ParseAssignmentContactData(string value);

        /// <summary>
        /// Turns AssignmentContactData into its string form, for use with
        /// ParseAssignmentContactData.
        /// </summary>
        [OperationContract]
        string AssignmentContactDataToString(DSMUtilities.Models.AssignmentContactData value);

        /// <summary>
        /// Reports whether the DCSR report is enabled for the current user; no technician id is
        /// passed in.
        /// </summary>
        [OperationContract]
        bool IsDcsrReportEnabledForUser();

        /// <summary>
        /// Deletes the service document queue entry for the given certificate id.
        /// </summary>
        [OperationContract]
        void DeleteServiceDocumentQueue(string certificateId);
    }
}
