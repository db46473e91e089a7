/*
 * Maps model types between the data and business interfaces. On the way in, LocalizedName gets the
 * same value as Name. On the way out, only the identifier and Name are copied, so LocalizedName is
 * not carried back. Null input gives null.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelTypeTranslations
    {
        public static Contracts.Entities.IModelType ToBusinessEntity(this Data.Contracts.Entities.IModelType entity)
        {
            if (entity == null)
                return null;

            return new Entities.ModelType
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IModelType>(),
                Name = entity.Name,
                LocalizedName = entity.Name
            };
        }
        public static Data.Contracts.Entities.IModelType ToDataEntity(this Contracts.Entities.IModelType entity)
        {
            if (entity == null)
                return null;

            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.IModelType>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.Name = entity.Name;

            return dataEntity;
        }
    }
}
