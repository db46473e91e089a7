/*
 * Maps the reasons for a service sub-status change between the data and business interfaces,
 * carrying the id, code and description; null yields null in both directions.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    public static class ServiceSubStatusChangeReasonTranslations
    {
        public static Contracts.Entities.IServiceSubStatusChangeReason ToBusinessEntity(this Data.Contracts.Entities.IServiceSubStatusChangeReason entity)
        {
            if (entity == null) return null;
            return new Entities.ServiceSubStatusChangeReason()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IServiceSubStatusChangeReason>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IServiceSubStatusChangeReason ToDataEntity(this Contracts.Entities.IServiceSubStatusChangeReason entity)
        {
            if (entity == null) return null;
            // The data entity is resolved from the container rather than constructed here. Its
            // existing EntityId receives the business Id, and the code and description follow
            // unchanged.
            var result = Container.Current.Resolve<Data.Contracts.Entities.IServiceSubStatusChangeReason>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
