namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// File service interface contract.  This service manages the files on the
    /// file distribution service.
    /// </summary>
    public interface IFD_FileService
    {
        /// <summary>
        /// Gets a list of file distribution files.
        /// </summary>
        /// <param name="count">Number of files to return.</param>
        /// <returns>
        /// Returns a list of files.
        /// </returns>
        IList<IFD_File> GetAllFileDistributionFiles(int? count);

        /// <summary>
        /// Adds or Updates file distribution file.
        /// </summary>
        /// <param name="file">The file distribution file.</param>
        /// <returns>Returns the added or updated file.</returns>
        IFD_File AddUpdateFileDistributionFile(IFD_File file);

        /// <summary>
        /// Add or update the file accessed.
        /// </summary>
        /// <param name="filesAccessed">▶ The file accessed.</param>
        /// <returns>▲ The file accessed.</returns>
        IFD_FileAccessed AddUpdateFileAccessed(IFD_FileAccessed filesAccessed);

        /// <summary>
        /// Add or update search conditions.
        /// </summary>
        /// <param name="searchConditions">▶ The search conditions.</param>
        /// <returns>▲ The search conditions.</returns>
        IFD_SearchConditions AddUpdateSearchConditions(IFD_SearchConditions searchConditions);

        /// <summary>
        /// Gets the changed file access.
        /// </summary>
        /// <returns>▲ The change files accessed.</returns>
        IList<IFD_FileAccessed> GetChangedFilesAccessed();

        /// <summary>
        /// Gets the changed search conditions.
        /// </summary>
        /// <returns>▲ The changed search conditions.</returns>
        IList<IFD_SearchConditions> GetChangedSearchConditions();

        /// <summary>
        /// Deletes the file.
        /// </summary>
        /// <param name="fileServerIdToDel">▶ The file server identifier to delete.</param>
        void DeleteFile(long fileServerIdToDel);

        /// <summary>
        /// Updates the file path.
        /// </summary>
        /// <param name="fileId">The file identifier.</param>
        /// <param name="path">The path.</param>
        /// <param name="downloadedFileCheckSum">The check sum of the downloaded file.</param>
        void UpdateFilePath(long fileId, string path, string downloadedFileCheckSum);

        /// <summary>
        /// Gets the file distribution files whose stored check sum is treated as out of date.
        /// UpdateFilePath records the check sum of the downloaded file next to its local path, so a
        /// file listed here still needs its local copy fetched again and its path and check sum
        /// written back through UpdateFilePath. Only interface members are declared here, so
        /// nothing in this contract shows the comparison that selects them.
        /// </summary>
        IList<IFD_File> GetFilesWithOutdatedCheckSum();
    }
}
