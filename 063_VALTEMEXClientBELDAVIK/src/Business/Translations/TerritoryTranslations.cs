/*
 * Maps territories between the data and business interfaces, copying the identifier and the
 * service provider and territory values unchanged. Null input gives null both ways.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class TerritoryTranslations
    {
        public static Contracts.Entities.ITerritory ToBusinessEntity(this Data.Contracts.Entities.ITerritory entity)
        {
            if (entity == null)
                return null;

            return new Entities.Territory
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ITerritory>(),
                ServiceProvider = entity.ServiceProvider,
                ServiceTerritory = entity.ServiceTerritory
            };
        }
        public static Data.Contracts.Entities.ITerritory ToDataEntity(this Contracts.Entities.ITerritory entity)
        {
            if (entity == null)
                return null;

            // A fresh container-resolved instance; its existing EntityId object receives the
            // business entity's Id.
            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.ITerritory>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.ServiceProvider = entity.ServiceProvider;
            dataEntity.ServiceTerritory = entity.ServiceTerritory;

            return dataEntity;
        }
    }
}
