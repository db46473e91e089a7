/*
 * Maps families between the data and business interfaces, copying only the identifier and name.
 * Both directions return null for null input.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class FamilyTranslations
    {
        public static Contracts.Entities.IFamily ToBusinessEntity(this Data.Contracts.Entities.IFamily entity)
        {
            if (entity == null)
                return null;

            return new Entities.Family
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IFamily>(),
                Name = entity.Name
            };
        }
        public static Data.Contracts.Entities.IFamily ToDataEntity(this Contracts.Entities.IFamily entity)
        {
            if (entity == null)
                return null;

            // Resolved from the container; the code relies on the instance having an EntityId so
            // that its Id can be set.
            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.IFamily>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.Name = entity.Name;

            return dataEntity;
        }
    }
}
