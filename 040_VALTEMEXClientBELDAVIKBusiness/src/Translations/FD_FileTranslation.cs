/*
 * Converts FD_File records between the data-access and business layers. Both directions copy the
 * same set of file fields one by one: naming, classification, access, checksum, size, path and
 * repository fields, along with the id and ServerId. There is no nested reference, so nothing is
 * resolved apart from the data-access instance itself. A null input gives null. A property missing
 * from either list is lost on that leg of a round trip, so the two lists have to be kept in step.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessFD_File = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_File;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class FD_FileTranslation
    {
        public static IFD_File ToBusinessEntity(this IDataAccessFD_File entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The business object is filled from the data-access object field by field. The read
            // and write lists name the same properties in the same order, so a new property has to
            // be added to both.
            return new FD_File
            {
                EntityId = entity.EntityId.ToType<IFD_File>(),

                // properties
                FileType = entity.FileType,
                FileName = entity.FileName,
                MOName = entity.MOName,
                DivName = entity.DivName,
                SBUName = entity.SBUName,
                ModelName = entity.ModelName,
                Version = entity.Version,
                ServiceType = entity.ServiceType,
                Description = entity.Description,
                IsOnlineOnly = entity.IsOnlineOnly,
                AccessLevel = entity.AccessLevel,
                Tags = entity.Tags,
                ModifiedOnDate = entity.ModifiedOnDate,
                Language = entity.Language,
                AutoDownload = entity.AutoDownload,
                CheckSum = entity.CheckSum,
                ServerId = entity.ServerId,
                FileLocalPath = entity.FileLocalPath,
                FileSize = entity.FileSize,
                RepositoryName = entity.RepositoryName,
                RelativePath = entity.RelativePath,
                DownloadedFileCheckSum = entity.DownloadedFileCheckSum
            };
        }

        public static IDataAccessFD_File ToDataEntity(this IFD_File entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The data-access target is resolved from the container, not constructed, and then
            // filled field by field.
            var rtn = Container.Current.Resolve<IDataAccessFD_File>();

            // The resolved instance must already own an EntityId, because only its Id is written
            // here.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.FileType = entity.FileType;
            rtn.FileName = entity.FileName;
            rtn.MOName = entity.MOName;
            rtn.DivName = entity.DivName;
            rtn.SBUName = entity.SBUName;
            rtn.ModelName = entity.ModelName;
            rtn.Version = entity.Version;
            rtn.ServiceType = entity.ServiceType;
            rtn.Description = entity.Description;
            rtn.IsOnlineOnly = entity.IsOnlineOnly;
            rtn.AccessLevel = entity.AccessLevel;
            rtn.Tags = entity.Tags;
            rtn.ModifiedOnDate = entity.ModifiedOnDate;
            rtn.Language = entity.Language;
            rtn.AutoDownload = entity.AutoDownload;
            rtn.CheckSum = entity.CheckSum;
            rtn.ServerId = entity.ServerId;
            rtn.FileLocalPath = entity.FileLocalPath;
            rtn.FileSize = entity.FileSize;
            rtn.RepositoryName = entity.RepositoryName;
            rtn.RelativePath = entity.RelativePath;
            rtn.DownloadedFileCheckSum = entity.DownloadedFileCheckSum;

            return rtn;
        }
    }
}
