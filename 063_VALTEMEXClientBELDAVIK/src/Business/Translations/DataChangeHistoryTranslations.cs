/*
 * Maps data-change history records between the data and business interfaces field by field. Both
 * directions return null for null input. The data-side object is resolved from the container, and
 * only its EntityId's Id is copied.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class DataChangeHistoryTranslations
    {
        public static Contracts.Entities.IDataChangeHistory ToBusinessEntity(this Data.Contracts.Entities.IDataChangeHistory entity)
        {
            if (entity == null)
                return null;

            return new Entities.DataChangeHistory
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IDataChangeHistory>(),
                DataType = entity.DataType,
                Message = entity.Message,
                TimeStamp = entity.TimeStamp,
                KeyFieldValue = entity.KeyFieldValue
            };
        }
        public static Data.Contracts.Entities.IDataChangeHistory ToDataEntity(this Contracts.Entities.IDataChangeHistory entity)
        {
            if (entity == null)
                return null;

            // The resolved instance must already carry an EntityId, since only its Id is assigned
            // below.
            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.IDataChangeHistory>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.DataType = entity.DataType;
            dataEntity.Message = entity.Message;
            dataEntity.TimeStamp = entity.TimeStamp;
            dataEntity.KeyFieldValue = entity.KeyFieldValue;

            return dataEntity;
        }
    }
}
