namespace DSMApplication.Service.V1
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Castle.Core.Logging;

    using Microsoft.Practices.ServiceLocation;
    using PRIRONOR.TD.Contracts.Tokens;

    using DSMApplication.Service.V1.Contract;
    using DSMApplication.Service.V1.Models;
    using VALTEMEX.Core;

    using ServiceTools = Models.ServiceTools;

    /// <summary>
    /// Service facade. Most members forward to DSMUtilities.Utilities, converting the contract
    /// ServiceTools with ToUtility and results back with ToContract.
    /// </summary>
    public class UtilitiesService : IUtilitiesService
    {
        #region Fields

        /// <summary>
        /// The valid token results
        /// </summary>
        private static readonly TokenValidationResult[] AcceptableValidationResults
            = new[] { TokenValidationResult.Found, TokenValidationResult.Ok };

        private readonly IValidationTokenStore _tokenStore;
        private readonly IValidationTokenFactory _tokenFactory;
        private readonly IValidationTokenFacade _tokenFacade;

        #endregion

        /// <summary>
        /// Defaults to NullLogger.Instance, so logging calls need no null check when no logger is
        /// injected.
        /// </summary>
        public ILogger Logger { get; set; } = NullLogger.Instance;


        /// <summary>
        /// Token dependencies come from the container. Only the store and the facade are called in
        /// this class.
        /// </summary>
        public UtilitiesService(IValidationTokenStore tokenStore, IValidationTokenFactory tokenFactory, IValidationTokenFacade tokenFacade)
        {
            _tokenStore = tokenStore;
            _tokenFactory = tokenFactory;
            _tokenFacade = tokenFacade;
        }


        #region IUtilitiesService Members

        /// <summary>
        /// Determines whether [is default user direct].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is default user direct]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDefaultUserDirect()
        {
            // Parameterless form. The utility decides which user is the default.
            return DSMUtilities.Utilities.IsDirectUser();
        }

        /// <summary>
        /// Determines whether [is direct user] [the specified username].
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <returns>
        ///   <c>true</c> if [is direct user] [the specified username]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsDirectUser(string technicianId)
        {
            return DSMUtilities.Utilities.IsDirectUser(technicianId);
        }

        /// <summary>
        /// Gets the config directory.
        /// </summary>
        /// <returns>config directory as string</returns>
        public string GetConfigDirectory()
        {
            return DSMUtilities.Utilities.GetConfigDirectory();
        }

        /// <summary>
        /// Gets the result directory.
        /// </summary>
        /// <returns>result directory as string</returns>
        public string GetResultDirectory()
        {
            return DSMUtilities.Utilities.GetResultDirectory();
        }

        /// <summary>
        /// Gets the patch directory.
        /// </summary>
        /// <returns>patch directory as string</returns>
        public string GetPatchDirectory()
        {
            return DSMUtilities.Utilities.GetPatchDirectory();
        }

        /// <summary>
        /// Gets the setup directory.
        /// </summary>
        /// <returns>setup directory as string</returns>
        public string GetSetupDirectory()
        {
            return DSMUtilities.Utilities.GetSetupDirectory();
        }

        /// <summary>
        /// Gets the service tool setup directory.
        /// </summary>
        /// <returns>service tool setup directory as string</returns>
        public string GetServiceToolSetupDirectory()
        {
            return DSMUtilities.Utilities.GetServiceToolSetupDirectory();
        }

        /// <summary>
        /// Gets the DSM install directory.
        /// </summary>
        /// <returns>dsm instillation directory as string</returns>
        public string GetDsmInstallDirectory()
        {
            return DSMUtilities.Utilities.GetDsmInstallDirectory();
        }

        /// <summary>
        /// Gets the assembly version.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>assebmbly version as string</returns>
        public string GetAssemblyVersion(ServiceTools serviceTool)
        {
            // The logger is resolved from ServiceLocator at call time rather than taken from the
            // Logger property.
            return DSMUtilities.Utilities.GetAssemblyVersion(serviceTool.ToUtility(), ServiceLocator.Current.GetInstance<ILogger>());
        }

        /// <summary>
        /// Updates the file transfer attribute.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="nodeValue">The node value.</param>
        public void UpdateFileTransferAttribute(ServiceTools serviceTool, string nodeName, string nodeValue)
        {
            // The contract enum is converted before the call. Node name and value pass through
            // unchanged.
            DSMUtilities.Utilities.UpdateFileTransferAttribute(serviceTool.ToUtility(), nodeName, nodeValue);
        }

        /// <summary>
        /// Updates the out of sequence files.
        /// </summary>
        /// <param name="lstSequenceNumbers">The LST sequence numbers.</param>
        public void UpdateOutOfSequenceFiles(List<int> lstSequenceNumbers)
        {
            // The list is handed over as received.
            DSMUtilities.Utilities.UpdateOutOfSequenceFiles(lstSequenceNumbers);
        }

        /// <summary>
        /// Gets the out of sequence files.
        /// </summary>
        /// <returns>list of integer sequence numbers</returns>
        public List<int> GetOutOfSequenceFiles()
        {
            return DSMUtilities.Utilities.GetOutOfSequenceFiles();
        }

        /// <summary>
        /// Gets the file transfer attribute.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>file transfer attribute as string</returns>
        public string GetFileTransferAttribute(ServiceTools serviceTool, string nodeName)
        {
            // Same tool conversion as UpdateFileTransferAttribute, so reads and writes address the
            // same node.
            return DSMUtilities.Utilities.GetFileTransferAttribute(serviceTool.ToUtility(), nodeName);
        }

        /// <summary>
        /// Gets the user attribute from drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>user drm attribute as string</returns>
        public string GetUserAttributeFromDrm(string technicianId, string attributeName)
        {
            return DSMUtilities.Utilities.GetUserAttributeFromDrm(technicianId, attributeName);
        }

        /// <summary>
        /// Gets the application attribute from drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>application drm attribute as string</returns>
        public string GetApplicationAttributeFromDrm(string technicianId, ServiceTools serviceTool, string attributeName)
        {
            // The technician id and attribute name pass through unchanged. Only the tool is
            // converted.
            return DSMUtilities.Utilities.GetApplicationAttributeFromDrm(technicianId, 
                serviceTool.ToUtility(), attributeName);
        }

        /// <summary>
        /// Gets the view attribute from drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="viewName">Name of the view.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>view drm attribute as string</returns>
        public string GetViewAttributeFromDrm(string technicianId, ServiceTools serviceTool, string viewName,
            string attributeName)
        {
            return DSMUtilities.Utilities.GetViewAttributeFromDrm(technicianId, serviceTool.ToUtility(), viewName,
                attributeName);
         
        }

        /// <summary>
        /// Gets the dsm data attribute from drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="attributeName">Name of the attribute.</param>
        /// <returns>dsm drm data attribute as string</returns>
        public string GetDsmDataAttributeFromDrm(string technicianId, string attributeName)
        {
            return DSMUtilities.Utilities.GetDsmDataAttributeFromDrm(technicianId, attributeName);
            
        }

        /// <summary>
        /// Gets the last authentication date.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>last authentication date as nullable DateTime</returns>
        public DateTime? GetLastAuthenticationDate(string technicianId, ServiceTools serviceTool)
        {
            // Null means the utility returned no date.
            return DSMUtilities.Utilities.GetLastAuthenticationDate(technicianId, serviceTool.ToUtility());
        }

        /// <summary>
        /// Gets the default eula version.
        /// </summary>
        /// <returns>default eula version as string</returns>
        public string GetDefaultEulaVersion()
        {
            return DSMUtilities.Utilities.GetDefaultEulaVersion();
        }

        /// <summary>
        /// Gets the default eula.
        /// </summary>
        /// <returns>default eula as string</returns>
        public string GetDefaultEula()
        {
            return DSMUtilities.Utilities.GetDefaultEula();
        }

        /// <summary>
        /// Gets the latest eula accepted.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>latest eula accepted as string</returns>
        public string GetLatestEulaAccepted(string technicianId, ServiceTools serviceTool)
        {
            return DSMUtilities.Utilities.GetLatestEulaAccepted(technicianId, serviceTool.ToUtility());
             
        }

        /// <summary>
        /// Sets the latest eula.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="version">The version.</param>
        public void SetLatestEula(string technicianId, ServiceTools serviceTool, string version)
        {
            DSMUtilities.Utilities.SetLatestEula(technicianId, serviceTool.ToUtility(), version);
        }

        /// <summary>
        /// Gets the user attribute.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>user attribute as string</returns>
        public string GetUserAttribute(string technicianId, ServiceTools serviceTool, string nodeName)
        {
            return DSMUtilities.Utilities.GetUserAttribute(technicianId, serviceTool.ToUtility(), nodeName);
        }

        /// <summary>
        /// Gets the user attribute node.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <returns>inner xml of the user attribute node as string</returns>
        public string GetUserAttributeNode(string technicianId, ServiceTools serviceTool, string nodeName)
        {
            // Only the node's inner XML goes back to the caller, without the node's own tag.
            return DSMUtilities.Utilities.GetUserAttributeNode(technicianId, serviceTool.ToUtility(), nodeName).InnerXml;
        }

        /// <summary>
        /// Gets the service tools from user drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <returns>user service tools as string list</returns>
        public List<string> GetServiceToolsFromUserDrm(string technicianId)
        {
            // Names as strings. GetServiceToolsEnumFromUserDrm returns the same tools as contract
            // enum values.
            return DSMUtilities.Utilities.GetServiceToolsFromUserDrm(technicianId);
        }

        /// <summary>
        /// Gets the service tools from user drm.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <returns>user service tools as enum list</returns>
        public IList<ServiceTools> GetServiceToolsEnumFromUserDrm(string technicianId)
        {
            // Each utility enum value is mapped back to the contract enum. Order follows the
            // utility's list.
            return DSMUtilities.Utilities.GetServiceToolsEnumFromUserDrm(technicianId).Select(x =>
            {
                return x.ToContract();
            })
            .ToList();
        }

        /// <summary>
        /// Determines whether [is service tool configured] [the specified service tool].
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>
        ///   <c>true</c> if [is service tool configured] [the specified service tool]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsServiceToolConfigured(ServiceTools serviceTool)
        {
            // The check is per tool, not per user.
            return DSMUtilities.Utilities.IsServiceToolConfigured(serviceTool.ToUtility());
        }

        /// <summary>
        /// Updates the user drm attribute.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="nodeName">Name of the node.</param>
        /// <param name="nodeValue">The node value.</param>
        public void UpdateUserDrmAttribute(string technicianId, ServiceTools serviceTool, string nodeName, string nodeValue)
        {
            DSMUtilities.Utilities.UpdateUserDrmAttribute(technicianId, serviceTool.ToUtility(), nodeName, nodeValue);
         
        }

        /// <summary>
        /// Gets the name of the DSM USER.
        /// </summary>
        /// <returns>DSM User Name as string</returns>
        public string GetDsmUserName()
        {
            return DSMUtilities.Utilities.GetDsmUserName();
        }

        /// <summary>
        /// Gets the service providers for user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>service provider key fields as list</returns>
        public List<ServiceProviderKeyFields> GetServiceProvidersForUser(string userName, ServiceTools? serviceTool = null)
        {
            // serviceTool is optional. The nullable value goes to ToUtility as is, and each result
            // is converted to its contract type.
            return DSMUtilities.Utilities.GetServiceProvidersForUser(userName, serviceTool.ToUtility()).Select(x =>
            {
                return x.ToContract();
            })
            .ToList();
        }

        /// <summary>
        /// Creates the file transfer config.
        /// </summary>
        public void CreateFileTransferConfig()
        {
            DSMUtilities.Utilities.CreateFileTransferConfig();
        }

        /// <summary>
        /// Gets the upload queue XML.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>string of concatenated xml</returns>
        public string GetUploadQueueXml(ServiceTools serviceTool)
        {
            // Returns the inner XML of the queue node, so several entries arrive as one
            // concatenated string.
            return DSMUtilities.Utilities.GetUploadQueueXml(serviceTool.ToUtility()).InnerXml;
        }

        /// <summary>
        /// Clears the file from upload queue.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <param name="uploadFileName">Name of the upload file.</param>
        /// <returns>true if cleared else false as bool</returns>
        public bool ClearFileFromUploadQueue(ServiceTools serviceTool, string uploadFileName)
        {
            // The result reports whether the utility cleared the entry.
            return DSMUtilities.Utilities.ClearFileFromUploadQueue(serviceTool.ToUtility(), uploadFileName);
        }

        /// <summary>
        /// Gets the authentication period.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>auth period as int</returns>
        public int GetAuthenticationPeriod(string userName)
        {
            return DSMUtilities.Utilities.GetAuthenticationPeriod(userName);
        }

        /// <summary>
        /// Sets the past due uses.
        /// </summary>
        /// <param name="technicianId">The technician identifier.</param>
        /// <param name="usesLeft">The uses left.</param>
        public void SetPastDueUses(string technicianId, int usesLeft)
        {
            // usesLeft is stored as given. No range check happens here.
            DSMUtilities.Utilities.SetPastDueUses(technicianId, usesLeft);
        }

        /// <summary>
        /// Checks if data is available that needs to be deleted.
        /// </summary>
        /// <returns>true if data to delete exists else false as bool</returns>
        public bool DataToDeleteExists()
        {
            return DSMUtilities.Utilities.DataToDeleteExists();
        }

        /// <summary>
        /// Adds the node to delete queue.
        /// </summary>
        /// <param name="deleteItem">The delete item.</param>
        public void AddNodeToDeleteQueue(DeleteData deleteItem)
        {
            // The contract item is converted before queueing.
            DSMUtilities.Utilities.AddNodeToDeleteQueue(deleteItem.ToUtility());
        }

        /// <summary>
        /// Gets the name of the first DSM USER.
        /// </summary>
        /// <returns>first DSM User Name as string</returns>
        public string GetFirstUser()
        {
            return DSMUtilities.Utilities.GetFirstUser();
        }

        /// <summary>
        /// Gets the delete data items.
        /// </summary>
        /// <returns>delete data as list</returns>
        public List<DeleteData> GetDeleteDataItems()
        {
            // Each queued item is converted back to the contract type.
            return DSMUtilities.Utilities.GetDeleteDataItems().Select(x =>
            {
                return x.ToContract();
            })
            .ToList();
        }

        /// <summary>
        /// Writes data to file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="data">The data.</param>
        public void WriteToFile(string fileName, string data)
        {
            // The file name and data pass through unchanged.
            DSMUtilities.Utilities.WriteToFile(fileName, data);
        }

        /// <summary>
        /// Gets the my work backlog days.
        /// </summary>
        /// <returns>backlog days as int</returns>
        public int GetMyWorkBacklogDays()
        {
            return DSMUtilities.Utilities.GetMyWorkBacklogDays();
        }

        /// <summary>
        /// Computes the token.
        /// </summary>
        /// <param name="dt">The dt.</param>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>token for service tool as string</returns>
        public string ComputeToken(DateTime dt, ServiceTools serviceTool)
        {
            // Issues a store token under the description of the converted tool enum. Only the
            // token's Value string is returned.
            return _tokenStore.IssueToken(serviceTool.ToUtility().GetDescription()).Value;
        }


        public string GenerateToken()
        {
            // Always issues for DSM, using the same description key as the other token methods.
            return _tokenStore.IssueToken(ServiceTools.DSM.GetDescription()).Value;
        }

        public string GenerateTokenFor(string subject)
        {
            ServiceTools serviceToolEnum;
            // Matches enum member names ignoring case. Enum.TryParse also accepts a numeric
            // string.
            if (Enum.TryParse(subject, true, out serviceToolEnum))
            {
                return _tokenStore.IssueToken(serviceToolEnum.GetDescription()).Value;
            }

            // A null or unmatched subject ends here and gets no token.
            throw new NotSupportedException(subject + " not supported");
        }

        public bool IsTokenValid(ServiceTools serviceTool, string token)
        {
            // Both checks key on the tool description. The launch token check runs first, and the
            // store is consulted only when it fails.
            try
            {
                // A tool DSM started holds the launch token it was started with (LaunchToken.ComputeToken for the
                // tool); any other caller holds a token of the store.
                return LaunchToken.IsTokenValid(serviceTool.GetDescription(), token)
                    || AcceptableValidationResults.Contains(_tokenFacade.Validate(serviceTool.GetDescription(), token));
            }
            catch
            {
                // Any exception during validation is reported as an invalid token. Callers cannot
                // tell an error from a rejected token.
                return false;
            }
        }


        /// <summary>
        /// Gets the service assignment backlog days.
        /// </summary>
        /// <returns>backlog days as int</returns>
        public int GetServiceAssignmentBacklogDays()
        {
            return DSMUtilities.Utilities.GetServiceAssignmentBacklogDays();
        }

        /// <summary>
        /// Gets the software version.
        /// </summary>
        /// <param name="serviceTool">The service tool.</param>
        /// <returns>software version as string</returns>
        [Obsolete("This method is replaced with GetAssemblyVersion and will be withdrawn with next version")]
        public string GetSoftwareVersion(ServiceTools serviceTool)
        {
            // Same value as GetAssemblyVersion.
            return this.GetAssemblyVersion(serviceTool);
        }

        /// <summary>
        /// Gets the local user application data path.
        /// </summary>
        /// <returns>local user app data path as string</returns>
        public string GetLocalUserAppDataPath()
        {
            // The local data path members read static properties and involve no tool conversion.
            return DSMUtilities.StaticUtilities.LocalUserAppDataPath;
        }

        /// <summary>
        /// Gets the local user application data configuration path.
        /// </summary>
        /// <returns>local user app data config path as string</returns>
        public string GetLocalUserAppDataConfigPath()
        {
            return DSMUtilities.StaticUtilities.LocalUserAppDataConfigPath;
        }

        /// <summary>
        /// Gets the local user application data setup path.
        /// </summary>
        /// <returns>local user app data setup path as string</returns>
        public string GetLocalUserAppDataSetupPath()
        {
            return DSMUtilities.StaticUtilities.LocalUserAppDataSetupPath;
        }

        /// <summary>
        /// Gets the local data root path.
        /// </summary>
        /// <returns>local data root path as string</returns>
        public string GetLocalDataRootPath()
        {
            return DSMUtilities.StaticUtilities.LocalDataRootPath;
        }
        
        /// <summary>
        /// Returns the full path for the service tool application launcher
        /// </summary>
        /// <param name="serviceTool">The name of service tool for which to retrieve the full path of the launcher</param>
        public string GetServiceToolLaunchPath(DSMUtilities.ServiceTools serviceTool)
        {
            // Takes the utility enum directly, so no ToUtility conversion is needed.
            return DSMUtilities.ServiceTool.ServiceToolPaths.Instance.GetLaunchPath(serviceTool);
        }


        public bool IsOnline()
        {
            // Reports the current connection state of the service access. Nothing is cached here.
            return Utilities.ServiceAccess.Connected;
        }

        #endregion
    }
}
