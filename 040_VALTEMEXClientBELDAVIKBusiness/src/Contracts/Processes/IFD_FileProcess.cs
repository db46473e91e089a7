/*
 * Declares persistence for distributed files, their access records and their search conditions.
 * Each of the three kinds has an Initialize method and an AddUpdate method that returns an
 * instance of the same type. Accessed files and search conditions also have a query for changed
 * records.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
   public interface IFD_FileProcess
   {

      IList<IFD_File> GetFilesWithOutdatedCheckSum();

      IFD_FileAccessed AddUpdateFileAccessed(IFD_FileAccessed filesAccessed);

      IFD_File AddUpdateFileDistributionFile(IFD_File file);

      IFD_SearchConditions AddUpdateSearchConditions(IFD_SearchConditions searchConditions);

      void DeleteFile(long fileServerIdToDel);

      IList<IFD_File> GetAllFileDistributionFiles(int? count = null);

      IList<IFD_FileAccessed> GetChangedFilesAccessed();

      IList<IFD_SearchConditions> GetChangedSearchConditions();

      IFD_File InitializeFdFile();

      IFD_FileAccessed InitializeFDFilesAccessed();

      IFD_SearchConditions InitializeFDSearchConditions();

      /// <summary>
      /// Stores a local path together with a checksum of the downloaded file, for one file id.
      /// </summary>
      void UpdateFilePath(long fileId, string path, string downloadedFileCheckSum);
   }
}
