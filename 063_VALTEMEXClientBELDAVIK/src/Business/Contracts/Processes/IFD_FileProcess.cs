using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    /// <summary>
    /// Interface for file distribution processes
    /// </summary>
    public interface IFD_FileProcess
    {
        /// <summary>
        /// Returns all service tool file distribution files that have an outdated checksum (i.e. the checksums have changed in price match or file merge files have changed in PAI)
        /// </summary>
        /// <returns>All service tool files with outdated checksums</returns>
        IList<IFD_File> GetFilesWithOutdatedCheckSum();

        /// <summary>
        /// Add or update a service tool file distribution file access
        /// </summary>
        /// <param name="filesAccessed">The service tool file distribution access to add or update.</param>
        /// <returns></returns>
        IFD_FileAccessed AddUpdateFileAccessed(IFD_FileAccessed filesAccessed);

        /// <summary>
        /// Add or update a service tool file distribution file
        /// </summary>
        /// <param name="file">The service tool file distribution file to add or update.</param>
        /// <returns></returns>
        IFD_File AddUpdateFileDistributionFile(IFD_File file);

        /// <summary>
        /// Adds or udpates a search condition
        /// </summary>
        /// <param name="searchConditions">The FD_SearchConditions to add or update.</param>
        /// <returns></returns>
        IFD_SearchConditions AddUpdateSearchConditions(IFD_SearchConditions searchConditions);

        /// <summary>
        /// Deletes a service tool file distribution file
        /// </summary>
        /// <param name="fileServerIdToDel">The server ID to delete.</param>
        void DeleteFile(long fileServerIdToDel);

        /// <summary>
        /// Returns a list of service tool file distribution files.
        /// </summary>
        /// <param name="count">The amount of files to return.</param>
        /// <returns>A list of service tool file distribution files.</returns>
        IList<IFD_File> GetAllFileDistributionFiles(int? count = null);

        /// <summary>
        /// Returns the service tool files accessed by the customer local to the store
        /// </summary>
        /// <returns>The service tool files accessed by the customer local to the store that have changes</returns>
        IList<IFD_FileAccessed> GetChangedFilesAccessed();

        /// <summary>
        /// Get all changed FD_SearchConditions entities
        /// </summary>
        /// <returns>A list of Changed FD_SearchConditions entities</returns>
        IList<IFD_SearchConditions> GetChangedSearchConditions();

        /// <summary>
        /// Gets a new IFd_File object that is filled with default values
        /// </summary>
        /// <returns></returns>
        IFD_File InitializeFdFile();

        /// <summary>
        /// Gets a new IFd_FileAccessed object that is filled with default values
        /// </summary>
        /// <returns></returns>
        IFD_FileAccessed InitializeFDFilesAccessed();

        /// <summary>
        /// Gets a new FD_SearchConditions object that is filled with default values
        /// </summary>
        /// <returns></returns>
        IFD_SearchConditions InitializeFDSearchConditions();

        /// <summary>
        /// Updates the downloaded file's path and checksum
        /// </summary>
        /// <param name="fileId">The file id</param>
        /// <param name="path">The path to the downloaded file</param>
        /// <param name="downloadedFileCheckSum">The checksum of the downloaded file</param>
        void UpdateFilePath(long fileId, string path, string downloadedFileCheckSum);
    }
}
