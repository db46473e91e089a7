using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// File download data service interface contract. Each record is found by file name, or grouped
    /// by service tool name, and carries a patch notification date and a deployed mark set
    /// separately by identifier. Delete needs both the file name and the service tool, so a file
    /// name alone does not pick out one record to remove. GetSoftwareVersion returns the current
    /// version as a string for the named service tool.
    /// </summary>
    public interface IFileDownloadDataService
    {
        /// <summary>
        /// Gets the file download data for the service tool specified.
        /// </summary>
        /// <param name="serviceToolName">▶ The service tool name</param>
        /// <returns>Contract of the file download date.</returns>
        IList<IFileDownloadData> GetFileDownloadDataByServiceTool(string serviceToolName);

        /// <summary>
        /// Gets the current software version
        /// </summary>
        /// <param name="serviceToolName">▶ The service tool name</param>
        /// <returns>Returns a string with the current software version.</returns>  
        string GetSoftwareVersion(string serviceToolName);

        /// <summary>
        /// Marks a file download data as patch notification received.
        /// </summary>
        /// <param name="id">The file download data identifier.</param>
        void SetPatchNotificationDate(long id);

        /// <summary>
        /// Marks a file download data as deployed.
        /// </summary>
        /// <param name="id">The file download data identifier.</param>
        void MarkAsDeployed(long id);

        /// <summary>
        /// Deletes a file download data
        /// </summary>
        /// <param name="fileName"> File name</param>
        /// <param name="serviceTool"> Service tool</param>
        void DeleteFileDownloadData(string fileName, string serviceTool);

        /// <summary>
        /// Saves a file download data.
        /// </summary>
        /// <param name="data">File download data that is going to be added.</param>
        /// <returns>The saved file download data.</returns>
        IFileDownloadData SaveFileDownloadData(IFileDownloadData data);

        /// <summary>
        /// Gets the file download date from the file name specified.
        /// </summary>
        /// <param name="name">The file name</param>
        /// <returns>Contract of the file download date.</returns>
        IFileDownloadData GetFileDownloadData(string name);
    }
}
