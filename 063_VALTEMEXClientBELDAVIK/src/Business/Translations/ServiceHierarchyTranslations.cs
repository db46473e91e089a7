/*
 * Translates a service hierarchy entry between data and business forms. The nested ModelType goes
 * through its own translation in each direction. SapId, Division, ServiceBusinessUnit and both
 * descriptions are copied as they stand. Null in gives null out in both methods, and the two
 * methods must keep the same field list.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ServiceHierarchyTranslations
    {
        public static IServiceHierarchy ToBusinessEntity(this IDataElements.IServiceHierarchy entity)
        {
            if (entity == null) return null;

            return new ServiceHierarchy()
            {
                EntityId = entity.EntityId.ToType<IServiceHierarchy>(),
                ModelType = entity.ModelType.ToBusinessEntity(),
                SapId = entity.SapId,
                Division=entity.Division,
                ServiceBusinessUnit=entity.ServiceBusinessUnit,
                Description=entity.Description,
                Level3Description=entity.Level3Description
            };

        }

        public static IDataElements.IServiceHierarchy ToDataEntity(this IServiceHierarchy entity)
        {
            if (entity == null) return null;

            // Resolved from the container. Its EntityId must already exist, because only Id is
            // written.
            var newEntity = Container.Current.Resolve<IDataElements.IServiceHierarchy>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            // The model type is converted back through its data-side translation, matching the
            // business-side call above.
            newEntity.ModelType = entity.ModelType.ToDataEntity();
            newEntity.SapId = entity.SapId;
            newEntity.Division = entity.Division;
            newEntity.ServiceBusinessUnit = entity.ServiceBusinessUnit;
            newEntity.Description = entity.Description;
            newEntity.Level3Description = entity.Level3Description;

            return newEntity;
        }
    }
}
