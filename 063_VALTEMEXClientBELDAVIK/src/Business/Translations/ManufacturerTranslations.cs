/*
 * Translates manufacturers between the data and business interfaces. The full conversions also
 * translate Status through its own translator, while the light conversion copies only the
 * identifier, server id and name. Null input gives null in every direction.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ManufacturerTranslations
    {
        public static Contracts.Entities.IManufacturer ToBusinessEntity(this Data.Contracts.Entities.IManufacturer entity)
        {
            if (entity == null)
                return null;
            // Status is converted with its own ToBusinessEntity, so a manufacturer carries its
            // status object across the layers.
            return new Entities.Manufacturer
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IManufacturer>(),
                ServerId = entity.ServerId,
                Name = entity.Name,
                Status = entity.Status.ToBusinessEntity()
            };
        }
        /// <summary>
        /// Status stays at its default here; only the id, server id and name are copied.
        /// </summary>
        public static Contracts.Entities.IManufacturer ToBusinessEntityLight(this Data.Contracts.Entities.IManufacturer entity)
        {           
            if (entity == null)
                return null;
            return new Entities.Manufacturer
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IManufacturer>(),
                ServerId = entity.ServerId,
                Name = entity.Name
            };
        }
        public static Data.Contracts.Entities.IManufacturer ToDataEntity(this Contracts.Entities.IManufacturer entity)
        {
            if (entity == null)
                return null;

            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.IManufacturer>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.ServerId = entity.ServerId;
            dataEntity.Name = entity.Name;
            // Status is translated back as a full data entity, not as an id-only reference.
            dataEntity.Status = entity.Status.ToDataEntity();
            return dataEntity;
        }
    }
}
