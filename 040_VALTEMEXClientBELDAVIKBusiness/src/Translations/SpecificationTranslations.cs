/*
 * Maps specifications between data and business forms, translating the attached device through
 * DeviceTranslations and copying the other fields. ToDataEntity accepts only the concrete
 * Specification class and passes its loadAll flag on to the device translation.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SpecificationTranslations
    {       

        public static ISpecification ToBusinessEntity(this Data.Contracts.Entities.ISpecification entity)
        {
            if (null == entity) return null;

            Specification result = new Specification()
            {
                EntityId = entity.EntityId.ToType<ISpecification>(),
                ServerId = entity.ServerId,
                Device = DeviceTranslations.ToBusinessEntity(entity.Device),
                Certificate = entity.Certificate,
                Source = entity.Source,
                Data = entity.Data,
                IsDeleted = entity.IsDeleted,
                DataHasChanged = entity.DataHasChanged,
            };
            // Once the object is fully built and every initializer assignment has run, its change
            // state is set once more from the record through ResetDataHasChanged.
            result.ResetDataHasChanged(entity.DataHasChanged);
            return result;
        }

        public static Data.Contracts.Entities.ISpecification ToDataEntity(this ISpecification interfaceEntity, bool loadAll)
        {
            // The as cast gives null both for null input and for any ISpecification that is not a
            // Specification, so both cases return null.
            Specification entity = interfaceEntity as Specification;
            if (entity == null) return null;

            Data.Contracts.Entities.ISpecification entry = Container.Current.Resolve<Data.Contracts.Entities.ISpecification>();
            entry.EntityId.Id = entity.EntityId.Id;
            entry.ServerId = entity.ServerId;
            entry.Device = DeviceTranslations.ToDataEntity(entity.Device, loadAll);
            entry.Certificate = entity.Certificate;
            entry.Source = entity.Source;
            entry.Data = entity.Data;
            entry.IsDeleted = entity.IsDeleted;
            entry.DataHasChanged = entity.DataHasChanged;
            return entry;
        }


    }
}
