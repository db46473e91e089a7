/*
 * File distribution storage: files are listed and written, and file-access records and search
 * conditions are upserted and read back when changed. Files are deleted by a long server id. Each
 * file's local path and checksum are updated, and files with an outdated checksum can be listed.
 */
using System.Collections.Generic;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IFD_FileService
    {
		/// <summary>
		/// Count is nullable, so null is a value distinct from any number; the signature leaves its
		/// meaning to the implementation.
		/// </summary>
		System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_File> GetAllFileDistributionFiles(int? count);
		VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_File AddUpdateFileDistributionFile(VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_File file);
        VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_FileAccessed AddUpdateFileAccessed(VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_FileAccessed filesAccessed);
        VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_SearchConditions AddUpdateSearchConditions(VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_SearchConditions searchConditions);

        System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_FileAccessed> GetChangedFilesAccessed();

        System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_SearchConditions> GetChangedSearchConditions();

        /// <summary>
        /// Takes a server id, not the entity.
        /// </summary>
        void DeleteFile(long fileServerIdToDel);

        /// <summary>
        /// Sets the path and the checksum of the downloaded file together in one call.
        /// </summary>
        void UpdateFilePath(long fileId, string path, string downloadedFileCheckSum);

        System.Collections.Generic.IList<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_File> GetFilesWithOutdatedCheckSum();
    }
}
