/*
 * Translates file download records between the data-layer interface and the business class.
 * ToBusinessEntity copies the file name, paths, version, descriptions, dates and the patch,
 * deployment and auto-apply flags, and converts ServiceTool with its own extension. ToDataEntity
 * copies the same values onto an object from Container.Current. Its loadAll flag chooses whether
 * ServiceTool is converted in full or reduced to a key-only stub. Both directions return null when
 * given null.
 */
using DataEntities = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;

using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class FileDownloadDataTranslations
    {
        #region To Business Methods
        public static IFileDownloadData ToBusinessEntity(this DataEntities.IFileDownloadData entity)
        {
            if (entity == null)
                return null;

            // Every value, ExecutionScript included, is moved across as it is; nothing in the
            // record is checked or altered on the way.
            return new FileDownloadData()
            {
                EntityId = entity.EntityId.ToType<IFileDownloadData>(),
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
        #endregion

        #region To Data Methods
        public static DataEntities.IFileDownloadData ToDataEntity(this IFileDownloadData entity, bool loadAll)
        {
            if (entity == null)
                return null;

            var returnEntity = Container.Current.Resolve<DataEntities.IFileDownloadData>();
            returnEntity.EntityId.Id = entity.EntityId.Id;
            returnEntity.SequenceNumber = entity.SequenceNumber;
            // With loadAll false, ServiceTool must be non-null, since its EntityId.Id is read to
            // build the stub. With loadAll true, its own ToDataEntity produces the result.
            if (loadAll)
            {
                returnEntity.ServiceTool = entity.ServiceTool.ToDataEntity();
            }
            else
            {
                returnEntity.ServiceTool = Container.Current.Resolve<DataEntities.IServiceTool>();
                returnEntity.ServiceTool.EntityId.Id = entity.ServiceTool.EntityId.Id;
            }
            // These copies run in both loadAll cases, so the flag only changes how the related
            // service tool is represented.
            returnEntity.FileName = entity.FileName;
            returnEntity.FilePath = entity.FilePath;
            returnEntity.StoragePath = entity.StoragePath;
            returnEntity.Version = entity.Version;
            returnEntity.Description1 = entity.Description1;
            returnEntity.Description2 = entity.Description2;
            returnEntity.Date = entity.Date;
            returnEntity.IsPatchFile = entity.IsPatchFile;
            returnEntity.ExecutionScript = entity.ExecutionScript;
            returnEntity.Deployed = entity.Deployed;
            returnEntity.AutoApply = entity.AutoApply;
            returnEntity.NotificationDate = entity.NotificationDate;


            return returnEntity;
        }
        #endregion
    }
}
