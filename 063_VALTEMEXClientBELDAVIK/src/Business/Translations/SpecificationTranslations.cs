/*
 * Translates a specification between data and business forms, including its Device, which goes
 * through the device translation. ToBusinessEntity carries the persisted DataHasChanged flag
 * across and then calls ResetDataHasChanged with it. ToDataEntity accepts only the concrete
 * Specification class and passes its loadAll flag down to the device.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using IDataElements = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SpecificationTranslations
    {
        public static ISpecification ToBusinessEntity(this IDataElements.ISpecification entity)
        {
            if (entity == null) return null;

            var newEntity = new Specification()
            {
                EntityId = entity.EntityId.ToType<ISpecification>(),
                ServerId = entity.ServerId,
                Device = entity.Device.ToBusinessEntity(),
                Certificate = entity.Certificate,
                Source = entity.Source,
                Data = entity.Data,
                IsDeleted = entity.IsDeleted,
                DataHasChanged = entity.DataHasChanged
            };

            // Runs after the initializer has assigned every property and hands it the stored flag,
            // so it sees the fully populated object.
            newEntity.ResetDataHasChanged(entity.DataHasChanged);

            return newEntity;

        }

        public static IDataElements.ISpecification ToDataEntity(this ISpecification interfaceEntity, bool loadAll)
        {
            // Anything that is not a Specification gives null here, as null does; a different
            // implementation of ISpecification is not translated at all.
            var entity = interfaceEntity as Specification;

            if (entity == null) return null;

            var newEntity = Container.Current.Resolve<IDataElements.ISpecification>();

            newEntity.EntityId.Id = entity.EntityId.Id;
            newEntity.ServerId = entity.ServerId;
            // loadAll is used only for the device; the other fields are copied regardless of it.
            newEntity.Device = entity.Device.ToDataEntity(loadAll);
            newEntity.Certificate = entity.Certificate;
            newEntity.Source = entity.Source;
            newEntity.Data = entity.Data;
            newEntity.IsDeleted = entity.IsDeleted;
            newEntity.DataHasChanged = entity.DataHasChanged;

            return newEntity;
        }
    }
}
