/*
 * Converts service hierarchy entries between their data and business forms. The model type is
 * translated through its own overload, while the SAP id, division, business unit and both
 * descriptions are copied directly. A null input returns null in either direction.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class ServiceHierarchyTranslations
    {
        public static Contracts.Entities.IServiceHierarchy ToBusinessEntity(this Data.Contracts.Entities.IServiceHierarchy entity)
        {
            if (entity == null) return null;
            // ModelType.ToBusinessEntity is called even when ModelType is null, because extension
            // methods accept a null receiver; what comes back in that case depends on that
            // overload.
            return new Entities.ServiceHierarchy()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IServiceHierarchy>(),
                ModelType = entity.ModelType.ToBusinessEntity(),
                SapId = entity.SapId,
                Division = entity.Division,
                ServiceBusinessUnit = entity.ServiceBusinessUnit,
                Description = entity.Description,
                Level3Description = entity.Level3Description
            };
        }

        public static Data.Contracts.Entities.IServiceHierarchy ToDataEntity(this Contracts.Entities.IServiceHierarchy entity)
        {
            if (entity == null) return null;
            // The instance is resolved from the container, and only EntityId.Id is set, so it must
            // arrive with its EntityId already present.
            var result = Container.Current.Resolve<Data.Contracts.Entities.IServiceHierarchy>();
            result.EntityId.Id = entity.EntityId.Id;
            result.ModelType = entity.ModelType.ToDataEntity();
            result.SapId = entity.SapId;
            result.Division = entity.Division;
            result.ServiceBusinessUnit = entity.ServiceBusinessUnit;
            result.Description = entity.Description;
            result.Level3Description = entity.Level3Description;
            return result;
        }
    }
}
