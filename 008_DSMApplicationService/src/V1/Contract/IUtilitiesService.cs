using System;
using System.Collections.Generic;
using System.ServiceModel;
using DSMApplication.Service.V1.Models;


namespace DSMApplication.Service.V1.Contract
{
    /// <summary>
    /// WCF contract for local paths, DRM attribute lookups, EULA tracking, tokens and upload and
    /// delete queue helpers. Some operation names also appear on IArmService; they are separate
    /// contracts and endpoints, so neither replaces the other.
    /// </summary>
    [ServiceContract]
    public interface IUtilitiesService
    {
        #region New Methods for Pre ARM era

        /// <summary>
        /// Determines whether [is default user direct].
        /// </summary>
        [OperationContract]
        bool IsDefaultUserDirect();

        /// <summary>
        /// Reports whether the given technician is a direct user. IsDefaultUserDirect answers the
        /// same question for the default user.
        /// </summary>
        [OperationContract]
        bool IsDirectUser(string technicianId);

        /// <summary>
        /// Gets the config directory path.
        /// </summary>
        [OperationContract]
        string GetConfigDirectory();

        /// <summary>
        /// Gets the application result directory path.
        /// </summary>
        /// <returns>The application result directory path.</returns>
        [OperationContract]
        string GetResultDirectory();

        /// <summary>
        /// Gets the patch directory path.
        /// </summary>
        [OperationContract]
        string GetPatchDirectory();

        /// <summary>
        /// Gets the Setup Directory path.
        /// </summary>
        [OperationContract]
        string GetSetupDirectory();

        /// <summary>
        /// Gets the Setup Directory path for a specific service tool.
        /// </summary>
        /// <returns>The setup directory path for a specific service tool.</returns>
        [OperationContract]
        string GetServiceToolSetupDirectory();

        /// <summary>
        /// Gets the DSM Install directory path.
        /// </summary>
        [OperationContract]
        string GetDsmInstallDirectory();

        /// <summary>
        /// Returns the assembly version for the given service tool. GetSoftwareVersion on this
        /// contract is marked obsolete in favour of this method.
        /// </summary>
        [OperationContract]
        string GetAssemblyVersion(ServiceTools serviceTool);

        /// <summary>
        /// updates the config file with the specified node name and value.
        /// </summary>
        /// <param name="serviceTool"> service tool</param>
        /// <param name="nodeName">node name</param>
        /// <param name="nodeValue">node value</param>
        [OperationContract]
        void UpdateFileTransferAttribute(ServiceTools serviceTool, string nodeName,
            string nodeValue);

        /// <summary>
        /// Updates the config file with the specified node name and value.
        /// </summary>
        /// <param name="lstSequenceNumbers">Out of sequence files</param>
        [OperationContract]
        void UpdateOutOfSequenceFiles(List<int> lstSequenceNumbers);

        /// <summary>
        /// Gets the config file with the specified node name and value.
        /// </summary>
        /// <returns>The sequence Files</returns>
        [OperationContract]
        List<int> GetOutOfSequenceFiles();

        /// <summary>
        /// gets the Node value of the drm fileTransfer element
        /// </summary>
        /// <param name="serviceTool">Name of the service tool.</param>
        /// <param name="nodeName">Name of the node.</param>
        [OperationContract]
        string GetFileTransferAttribute(ServiceTools serviceTool, string nodeName);

        /// <summary>
        /// Gets the user attribute from drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        [OperationContract]
        string GetUserAttributeFromDrm(string technicianId, string attributeName);

        /// <summary>
        /// Gets the application attribute from drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The tool.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        [OperationContract]
        string GetApplicationAttributeFromDrm(string technicianId,
            ServiceTools serviceTool, string attributeName);

        /// <summary>
        /// Gets the view attribute from drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The tool.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        [OperationContract]
        string GetViewAttributeFromDrm(string technicianId,
            ServiceTools serviceTool, string viewName, string attributeName);

        /// <summary>
        /// Gets the dsm data attribute from drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        [OperationContract]
        string GetDsmDataAttributeFromDrm(string technicianId, string attributeName);

        /// <summary>
        /// Gets the last authentication date.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The tool.</param>
        [OperationContract]
        DateTime? GetLastAuthenticationDate(string technicianId, ServiceTools serviceTool);

        /// <summary>
        /// Gets the version of default eula.
        /// </summary>
        [OperationContract]
        string GetDefaultEulaVersion();

        /// <summary>
        /// Gets the default eula.
        /// </summary>
        [OperationContract]
        string GetDefaultEula();

        /// <summary>
        /// Gets the latest eula accepted.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The tool.</param>
        [OperationContract]
        string GetLatestEulaAccepted(string technicianId, ServiceTools serviceTool);

        /// <summary>
        /// Sets the latest eula.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The tool.</param>
        /// <param name="version">The version.</param>
        [OperationContract]
        void SetLatestEula(string technicianId, ServiceTools serviceTool, string version);

        /// <summary>
        /// Gets the user attribute.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The tool.</param>
        /// <param name="nodeName">Name of the node.</param>
        [OperationContract]
        string GetUserAttribute(string technicianId, ServiceTools serviceTool, string nodeName);



        /// <summary>
        /// Gets the user attribute node.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The tool.</param>
        /// <param name="nodeName">Name of the node.</param>
        [OperationContract]
        string GetUserAttributeNode(string technicianId, ServiceTools serviceTool, string nodeName);



        /// <summary>
        /// Gets the service tools from user DRM.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        [OperationContract]
        List<string> GetServiceToolsFromUserDrm(string technicianId);

        /// <summary>
        /// Gets the service tools Enum from user DRM.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        [OperationContract]
        IList<ServiceTools> GetServiceToolsEnumFromUserDrm(string technicianId);

        /// <summary>
        /// Returns true if Service Tool is configured for the first user.
        /// </summary>
        /// <param name="serviceTool">Service Tool name</param>
        /// <returns>True if Service Tool is configured otherwise false</returns>
        [OperationContract]
        bool IsServiceToolConfigured(ServiceTools serviceTool);

        /// <summary>
        /// Updates the user DRM with the given SE user information after authentication.
        /// </summary>
        [OperationContract]
        void UpdateUserDrmAttribute(string technicianId, ServiceTools serviceTool, string nodeName,
            string nodeValue);

        /// <summary>
        /// Gets the name of the DSM user configured.
        /// </summary>
        [OperationContract]
        string GetDsmUserName();

        /// <summary>
        /// Returns the Service Provider Key fields as per the user name and Service Tool.
        /// </summary>
        /// <returns>List of Service Provider Key fields for given user and service tool.</returns>
        [OperationContract]
        List<ServiceProviderKeyFields> GetServiceProvidersForUser(
            string userName, ServiceTools? serviceTool = null);

        /// <summary>
        /// Creates the file transfer configuration.
        /// </summary>
        [OperationContract]
        void CreateFileTransferConfig();

        #endregion
        #region Methods from old arm service


        /// <summary>
        /// Returns the upload queue for the given service tool as an XML string, not as parsed
        /// entries.
        /// </summary>
        [OperationContract]
        string GetUploadQueueXml(ServiceTools serviceTool);

        /// <summary>
        /// Removes one file from the given service tool's upload queue by file name. It has the
        /// same signature as the IArmService operation, but is exposed on this contract's own
        /// endpoint.
        /// </summary>
        [OperationContract]
        bool ClearFileFromUploadQueue(ServiceTools serviceTool, string uploadFileName);

        /// <summary>
        /// Retrieves the authentication period.
        /// The method uses DSMUtilities.
        /// The DSMUtilities method checks for DirectUser internally.
        /// </summary>
        [OperationContract]
        int GetAuthenticationPeriod(string userName);

        /// <summary>
        /// Sets the past due uses.
        /// </summary>
        /// <param name="technicianId">the user technician ID</param>
        /// <param name="usesLeft">the number of past due uses.</param>
        [OperationContract]
        void SetPastDueUses(string technicianId, int usesLeft);

        /// <summary>
        /// Checks if the delete data queue has data or not.
        /// If data exists, it returns true else false
        /// </summary>
        [OperationContract]
        bool DataToDeleteExists();

        /// <summary>
        /// Adds nodes to the data delete queue
        /// </summary>
        /// <param name="deleteItem">Matching DSM data item</param>
        [OperationContract]
        void AddNodeToDeleteQueue(DeleteData deleteItem);

        /// <summary>
        /// returns the first user in drm
        /// </summary>
        [OperationContract]
        string GetFirstUser();
        /// <summary>
        /// gets the nodes from deleteQ section within fileTransferAttributes
        /// </summary>

        [OperationContract]
        List<DeleteData> GetDeleteDataItems();

        /// <summary>
        /// Writes to log file
        /// </summary>
        /// <param name="fileName">File name.</param>
        /// <param name="data">The data.</param>
        [OperationContract]
        void WriteToFile(string fileName, string data);
        #endregion
        /// <summary>
        /// Gets the backlog days for RDB querying.
        /// </summary>
        /// <returns>The backlog days for rdb querying.</returns>
        [OperationContract]
        int GetMyWorkBacklogDays();

        /// <summary>
        /// Computes the token for the service tool. This is meant to be used for 
        /// verification in the middle tier service.
        /// </summary>
        /// <param name="dt">The date time token</param>
        /// <param name="serviceTool">The service tool</param>
        [OperationContract]
        string ComputeToken(DateTime dt, ServiceTools serviceTool);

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
        /// Gets the service assignment backlog days to retrieve backlog service assignments
        /// </summary>
        /// <returns>The backlog days for service assignments</returns>
        [OperationContract]
        int GetServiceAssignmentBacklogDays();

        /// <summary>
        /// Retrieves the version of the specified DSM service tool. This is the version that is stored in
        /// the StmGlobalAssemblyInfo.cs
        /// </summary>
        [OperationContract]
        [Obsolete("This method is replaced with GetAssemblyVersion and will be withdrawn with next version")]
        string GetSoftwareVersion(ServiceTools serviceTool);

        #region Get Paths from DSM Utilities to be used

        ///<summary>
        /// Retrieves path to the CurrentUser-UserAppDataPath
        /// with parameter local
        ///</summary>
        ///<returns>Returns path to local user app data.</returns>
        [OperationContract]
        string GetLocalUserAppDataPath();

        ///<summary>
        /// Retrieves path to the CurrentUser-UserAppDataPath
        /// with parameters local and config
        ///</summary>
        ///<returns>Returns path to local user app data config directory.</returns>
        [OperationContract]
        string GetLocalUserAppDataConfigPath();

        ///<summary>
        /// Retrieves path to the CurrentUser-UserAppDataSetupPath
        ///</summary>
        ///<returns>Returns path to local user app data config directory.</returns>
        [OperationContract]
        string GetLocalUserAppDataSetupPath();

        ///<summary>
        /// Retrieves path to the RootPath
        ///</summary>
        ///<returns>Returns path to local StM data directory.</returns>
        [OperationContract]
        string GetLocalDataRootPath();

        /// <summary>
        /// Gets the path to launch the service tool.
        /// </summary>
        /// <param name="serviceTool">The DSM Service Tool for which you wanted the path.</param>
        [OperationContract]
        string GetServiceToolLaunchPath(global::DSMUtilities.ServiceTools serviceTool);

        #endregion

        #region PSD Delivery Methods

        /// <summary>
        /// Pings the MT network.
        /// </summary>
        [OperationContract]
        bool IsOnline();

        #endregion
    }
}
