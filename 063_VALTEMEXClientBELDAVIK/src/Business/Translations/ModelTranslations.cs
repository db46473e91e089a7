using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelTranslations
    {
        public static Contracts.Entities.IModel ToBusinessEntity(this Data.Contracts.Entities.IModel entity)
        {
            if (entity == null)
                return null;
            return new Entities.Model
                       {
                           EntityId = entity.EntityId.ToType<Contracts.Entities.IModel>(),
                           ServerId = entity.ServerId,
                           Name = entity.Name,
                           Manufacturer = entity.Manufacturer.ToBusinessEntity(),
                           ProductHierarchy = entity.ProductHierarchy,
                           MaterialDescription = entity.MaterialDescription,
                           ModelType = entity.ModelType.ToBusinessEntity(),
                           Family = entity.Family.ToBusinessEntity(),
                           SAPDefined = entity.SAPDefined,
                           Status = entity.Status.ToBusinessEntity(),
                           IsGeneric = entity.IsGeneric
                       };
        }
        public static Contracts.Entities.IModel ToBusinessEntityLight(this Data.Contracts.Entities.IModel entity)
        {
            if (entity == null)
                return null;
            // Manufacturer, family, product hierarchy, material description and the flags are left
            // at their defaults.
            return new Entities.Model
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IModel>(),
                ServerId = entity.ServerId,
                Name = entity.Name,
                ModelType = entity.ModelType.ToBusinessEntity(),
                Status = entity.Status.ToBusinessEntity()
            };
        }
        /// <summary>
        /// With loadAll true, the nested objects are translated in full; with false, they become
        /// new data entities that hold only their ids.
        /// </summary>
        public static Data.Contracts.Entities.IModel ToDataEntity(this Contracts.Entities.IModel entity, bool loadAll)
        {
            if (entity == null)
                return null;

            var dataEntity = Core.Container.Current.Resolve<Data.Contracts.Entities.IModel>();
            dataEntity.EntityId.Id = entity.EntityId.Id;
            dataEntity.ServerId = entity.ServerId;
            dataEntity.Name = entity.Name;
            dataEntity.ProductHierarchy = entity.ProductHierarchy; 
            dataEntity.MaterialDescription = entity.MaterialDescription; 
            dataEntity.SAPDefined = entity.SAPDefined; 
            dataEntity.IsGeneric = entity.IsGeneric;

            if (loadAll)
            {
                // Each nested translator returns null for null input, so a missing reference stays
                // null on this branch.
                dataEntity.Manufacturer = entity.Manufacturer.ToDataEntity();
                dataEntity.ModelType = entity.ModelType.ToDataEntity();
                dataEntity.Family = entity.Family.ToDataEntity();
                dataEntity.Status = entity.Status.ToDataEntity();
            }
            else
            {
                // This branch reads Manufacturer.EntityId and ModelType.EntityId without null
                // checks, so both must be set on the business model.
                dataEntity.Manufacturer = Core.Container.Current.Resolve<Data.Contracts.Entities.IManufacturer>();
                dataEntity.Manufacturer.EntityId.Id = entity.Manufacturer.EntityId.Id;
                dataEntity.ModelType = Core.Container.Current.Resolve<Data.Contracts.Entities.IModelType>();
                dataEntity.ModelType.EntityId.Id = entity.ModelType.EntityId.Id;
                // Family is the only nested reference this branch treats as optional; when it is
                // null, dataEntity.Family keeps whatever the resolved instance holds.
                if (entity.Family != null)
                {
                    dataEntity.Family = Core.Container.Current.Resolve<Data.Contracts.Entities.IFamily>();
                    dataEntity.Family.EntityId.Id = entity.Family.EntityId.Id;
                }
                dataEntity.Status = Core.Container.Current.Resolve<Data.Contracts.Entities.IStatus>();
                // The stub's id is the numeric value of the business status taken through the int
                // cast; for example, a status whose value is 3 gives EntityId.Id 3.
                dataEntity.Status.EntityId.Id = (int)entity.Status;
            }

            return dataEntity;
        }
    }
}
