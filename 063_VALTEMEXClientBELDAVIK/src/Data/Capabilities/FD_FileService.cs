/*
 * Stores and queries file-distribution records in the local database: file metadata, access
 * records, search conditions and each file's local download state. Files are matched to stored
 * rows by ServerId, and each upsert copies the stored entity id onto the incoming object before
 * calling Save, then writes Save's result back onto it. Access and search records with
 * UploadedToServer false are selected separately. A checksum query finds files whose downloaded
 * checksum does not match. Each method opens and disposes its own data-access scope.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using NHibernate;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
	internal class FD_FileService : IFD_FileService
    {
        private readonly IDataAccessComponent _dac;
        private readonly IDataUpdateTrackingService _dataUpdateTrackingService;

        public FD_FileService(IDataAccessComponent dac, IDataUpdateTrackingService dataUpdateTrackingService)
		{
            _dac = dac;
            _dataUpdateTrackingService = dataUpdateTrackingService;
        }

        public IList<IFD_File> GetAllFileDistributionFiles(int? count)
        {
			using (var dataAccess = _dac.Open())
			{
                // A null count returns every file, newest ModifiedOnDate first; a count of 5
                // returns the five most recently modified, and 0 returns an empty list.
                var fileList = count == null ? dataAccess.Query<FD_File>().OrderByDescending(x => x.ModifiedOnDate) : dataAccess.Query<FD_File>().OrderByDescending(x => x.ModifiedOnDate).Take(count.Value);
                return fileList.ToList().Cast<IFD_File>().ToList();
            }

        }

        public IFD_File AddUpdateFileDistributionFile(IFD_File file)
        {
            using (var dataAccess = _dac.Open())
            {
                // ServerId is the match key, so the incoming object's local Id plays no part in
                // finding the existing row.
                var existingFile = dataAccess.Query<FD_File>().FirstOrDefault(m => m.ServerId == file.ServerId);

                if (existingFile != null)
                {
                    file.EntityId.Id = existingFile.EntityId.Id;
                    // preserve those properties that never get sent from server
                    file.FileLocalPath = existingFile.FileLocalPath;
                }

                // The cast needs the object to be an FD_File, or it throws InvalidCastException;
                // the id Save returns is stored back so the caller's object holds the saved id.
                file.EntityId.Id = ((FD_File)file).Save(dataAccess);
                return file;
            }
        }

        public IFD_FileAccessed AddUpdateFileAccessed(IFD_FileAccessed filesAccessed)
        {
            using (var dataAccess = _dac.Open())
            {
                // Access records are matched by Id, not by a server key as files are.
                var existingFileAccessed = dataAccess.Query<FD_FileAccessed>().FirstOrDefault(m => m.Id == filesAccessed.Id);

                if (existingFileAccessed != null)
                {
                    filesAccessed.EntityId.Id = existingFileAccessed.EntityId.Id;
                }

                filesAccessed.EntityId.Id = ((FD_FileAccessed)filesAccessed).Save(dataAccess);
                return filesAccessed;
            }
		}

        public IFD_SearchConditions AddUpdateSearchConditions(IFD_SearchConditions searchConditions)
        {
            using (var dataAccess = _dac.Open())
            {
                var existingSearchConditions = dataAccess.Query<FD_SearchConditions>().FirstOrDefault(m => m.Id == searchConditions.Id);

                if (existingSearchConditions != null)
                {
                    searchConditions.EntityId.Id = existingSearchConditions.EntityId.Id;
                }

                searchConditions.EntityId.Id = ((FD_SearchConditions)searchConditions).Save(dataAccess);
                return searchConditions;
            }
        }

        public IList<IFD_FileAccessed> GetChangedFilesAccessed()
        {
            using (var dataAccess = _dac.Open())
            {
                // Only records with UploadedToServer false are returned, and the list is built
                // before the scope is disposed.
                return dataAccess.Query<FD_FileAccessed>().Where(se => se.UploadedToServer == false).ToList<FD_FileAccessed, IFD_FileAccessed>();
            }
        }

        public IList<IFD_SearchConditions> GetChangedSearchConditions()
        {
            using (var dataAccess = _dac.Open())
            {
                return dataAccess.Query<FD_SearchConditions>().Where(se => se.UploadedToServer == false).ToList<FD_SearchConditions, IFD_SearchConditions>();
            }
        }

        public void DeleteFile(long fileServerIdToDel)
        {
            using (var dataAccess = _dac.Open())
            {
                // No match deletes nothing; two files sharing a ServerId make SingleOrDefault
                // throw.
                var fileForDelete = dataAccess.Query<FD_File>().Where(f => f.ServerId == fileServerIdToDel).SingleOrDefault();

                if (fileForDelete != null)
                {
                    dataAccess.Delete(fileForDelete);
                }
            }
        }

        public void UpdateFilePath(long fileId, string path, string downloadedFileCheckSum)
        {
            using (var dataAccess = _dac.Open())
            {
                // fileId is the local Id, not the ServerId; an unknown id leaves everything
                // unchanged.
                var fdFile = dataAccess.Query<FD_File>().FirstOrDefault(m => m.Id == fileId);
                if (fdFile != null)
                {
                    fdFile.FileLocalPath = path;
                    // Path and checksum are stored together, and the checksum query compares
                    // DownloadedFileCheckSum against CheckSum.
                    fdFile.DownloadedFileCheckSum = downloadedFileCheckSum;
                    dataAccess.Save(fdFile);
                }
            }
        }

        public IList<IFD_File> GetFilesWithOutdatedCheckSum()
        {
            using (var dataAccess = _dac.Open())
            {
                // Rows that are not online-only are chosen when CheckSum differs from the
                // downloaded checksum, with a NULL download read as an empty string. For example,
                // CheckSum 'a1' with no download becomes 'a1' <> '' and the file is listed, while
                // a NULL CheckSum makes the comparison unknown and the row is skipped.
                return dataAccess.Session.CreateSQLQuery("SELECT * FROM FD_File WHERE IsOnliNeOnly = 0 AND [CheckSum] <> IsNULL(DownloadedFileCheckSum, '')")
                                          .AddEntity(typeof(FD_File)).List<FD_File>().ToList<FD_File, IFD_File>();
            }
        }
    }
}
