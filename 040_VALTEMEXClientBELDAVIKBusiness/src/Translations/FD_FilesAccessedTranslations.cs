/*
 * Converts FD_FileAccessed entries between the data-access and business forms. Each direction
 * copies the id, FileName and the UploadedToServer flag. A null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessFD_FileAccessed = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IFD_FileAccessed;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class FD_FilesAccessedTranslations
    {
        public static IFD_FileAccessed ToBusinessEntity(this IDataAccessFD_FileAccessed entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The business object is created with its EntityId converted to the IFD_FileAccessed
            // type through ToType.
            return new FD_FileAccessed
            {
                EntityId = entity.EntityId.ToType<IFD_FileAccessed>(),

                // properties
                FileName = entity.FileName,
                UploadedToServer = entity.UploadedToServer,
            };
        }

        public static IDataAccessFD_FileAccessed ToDataEntity(this IFD_FileAccessed entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The target instance comes from the container, and only its Id, FileName and
            // UploadedToServer are set.
            var rtn = Container.Current.Resolve<IDataAccessFD_FileAccessed>();

            // This relies on the resolved instance creating its EntityId, because only the Id is
            // assigned.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.FileName = entity.FileName;
            rtn.UploadedToServer = entity.UploadedToServer;

            return rtn;
        }
    }
}
