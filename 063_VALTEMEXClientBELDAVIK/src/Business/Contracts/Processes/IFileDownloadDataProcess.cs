using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for file download processes
    /// </summary>
    public interface IFileDownloadDataProcess
    {
        /// <summary>
        /// Returns the file download data for the given service tool name.
        /// </summary>
        /// <param name="serviceToolName">The service tool name.</param>
        /// <returns>THe file download data for the given service tool name.</returns>
        IList<IFileDownloadData> GetFileDownloadDataByServiceTool(string serviceToolName);

        /// <summary>
        /// Gets the latest software version for the give service tool
        /// </summary>
        /// <param name="serviceToolName">The given service tool name</param>
        /// <returns></returns>
        string GetSoftwareVersion(string serviceToolName);

        /// <summary>
        /// Sets the PatchNotificationDate after the set of patches have been deployed
        /// </summary>
        /// <param name="serviceToolName"></param>
        void SetPatchNotificationDate(string serviceToolName);

        /// <summary>
        /// Update FileDownloadData's MarkedForDelete property for the given FileDownloadData sequenceNumber
        /// </summary>
        /// <param name="sequenceNumber"></param>
        void MarkAsDeployed(long sequenceNumber);

        /// <summary>
        /// Deletes the file download data that matches both the file name and the service tool, so
        /// a file of the same name kept for another service tool is not matched.
        /// </summary>
        void DeleteFileDownloadData(string fileName, string serviceTool);

        /// <summary>
        /// Saves a file download data. The loadAll flag, which defaults to true, tells whether
        /// dependent data is loaded too, as in the other save methods of these contracts; pass
        /// false to save without loading it.
        /// </summary>
        IFileDownloadData SaveFileDownloadData(IFileDownloadData data, bool loadAll = true);

        /// <summary>
        /// Initializes a file download data for new creation.
        /// </summary>
        /// <returns>A file download data initialized with default properties.</returns>
        IFileDownloadData InitializeFileDownloadData();

        /// <summary>
        /// Gets the Software Binary Path
        /// </summary>
        /// <param name="name">Software Binary Path Name</param>
        /// <returns>The Software Binary Path with the the specified name</returns>
        IFileDownloadData GetFileDownloadData(string name);
    }
}
