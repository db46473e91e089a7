/*
 * Converts sales lead service types between the data-layer interface and the business-layer
 * interface in both directions, copying the id, code and description; a null input in either
 * direction yields null.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class SalesLeadServiceTypeTranslations
    {
        public static Contracts.Entities.ISalesLeadServiceType ToBusinessEntity(this Data.Contracts.Entities.ISalesLeadServiceType entity)
        {
            if (entity == null) return null;
            return new Entities.SalesLeadServiceType()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ISalesLeadServiceType>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.ISalesLeadServiceType ToDataEntity(this Contracts.Entities.ISalesLeadServiceType entity)
        {
            if (entity == null) return null;
            // The data instance comes from the container rather than being constructed here, so it
            // must already carry an EntityId object, because only its Id is assigned below.
            var result = Container.Current.Resolve<Data.Contracts.Entities.ISalesLeadServiceType>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Description = entity.Description;
            return result;
        }
    }
}
