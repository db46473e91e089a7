/*
 * Translates downloadable file records between the data contract and the business entity. The
 * business-bound direction copies every field and translates ServiceTool in full. The data-bound
 * direction fills a container-resolved object and, according to the loadAll flag, either
 * translates ServiceTool in full or keeps only its id.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    #region Namespace Imports

    #region System
    #endregion

    #region VALTEMEX.Core
    using VALTEMEX.Core;
    #endregion

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Entities;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    #endregion

    internal static class FileDownloadDataTranslations
    {
        /// <summary>
        /// Null in gives null out. Every field other than EntityId and ServiceTool is copied
        /// unchanged, including ExecutionScript, the flags and both dates.
        /// </summary>
        public static VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IFileDownloadData ToBusinessEntity(this VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFileDownloadData entity)
        {
            if (entity == null)
                return null;

            return new VALTEMEX.Client.BELDAVIK.Business.Entities.FileDownloadData
                       {
                           EntityId = entity.EntityId.ToType<VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IFileDownloadData>(),
                           SequenceNumber = entity.SequenceNumber,
                           ServiceTool = entity.ServiceTool.ToBusinessEntity(),
                           FileName = entity.FileName,
                           FilePath = entity.FilePath,
                           StoragePath = entity.StoragePath,
                           Version = entity.Version,
                           Description1 = entity.Description1,
                           Description2 = entity.Description2,
                           Date = entity.Date,
                           IsPatchFile = entity.IsPatchFile,
                           ExecutionScript = entity.ExecutionScript,
                           Deployed = entity.Deployed,
                           AutoApply = entity.AutoApply,
                           NotificationDate = entity.NotificationDate
                       };
        }

        public static VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFileDownloadData ToDataEntity(this VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IFileDownloadData entity, bool loadAll)
        {
            if (entity == null)
                return null;

            // The object is resolved from the container, so the concrete data type is decided by
            // registration, not here. The id goes into the instance's existing EntityId.
            var data = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFileDownloadData>();
            data.EntityId.Id = entity.EntityId.Id;
            data.SequenceNumber = entity.SequenceNumber;
            // loadAll true runs the full ServiceTool translation. False builds a shell that holds
            // only the ServiceTool id, which requires a non-null ServiceTool on the source.
            if (loadAll)
            {
                data.ServiceTool = entity.ServiceTool.ToDataEntity();
            }
            else
            {
                data.ServiceTool = Container.Current.Resolve<VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IServiceTool>();
                data.ServiceTool.EntityId.Id = entity.ServiceTool.EntityId.Id;
            }
            // The remaining fields are plain copies and do not depend on loadAll.
            data.FileName = entity.FileName;
            data.FilePath = entity.FilePath;
            data.StoragePath = entity.StoragePath;
            data.Version = entity.Version;
            data.Description1 = entity.Description1;
            data.Description2 = entity.Description2;
            data.Date = entity.Date;
            data.IsPatchFile = entity.IsPatchFile;
            data.ExecutionScript = entity.ExecutionScript;
            data.Deployed = entity.Deployed;
            data.AutoApply = entity.AutoApply;
            data.NotificationDate = entity.NotificationDate;
            return data;
        }
    }
}
