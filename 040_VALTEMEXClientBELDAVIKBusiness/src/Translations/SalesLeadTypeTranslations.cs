/*
 * Translates sales lead types between the data and business interfaces, carrying the id, code,
 * description and the Custom flag; a null input returns null.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    using VALTEMEX.Core;

    internal static class SalesLeadTypeTranslations
    {
        public static Contracts.Entities.ISalesLeadType ToBusinessEntity(this Data.Contracts.Entities.ISalesLeadType entity)
        {
            if (entity == null) return null;
            return new Entities.SalesLeadType()
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ISalesLeadType>(),
                Code = entity.Code,
                Description = entity.Description,
                Custom = entity.Custom
            };
        }

        public static Data.Contracts.Entities.ISalesLeadType ToDataEntity(this Contracts.Entities.ISalesLeadType entity)
        {
            if (entity == null) return null;
            // The instance is resolved from the container, so it must arrive with an EntityId
            // object already set; only its Id is copied, and the other three fields match the ones
            // read in ToBusinessEntity.
            var result = Container.Current.Resolve<Data.Contracts.Entities.ISalesLeadType>();
            result.EntityId.Id = entity.EntityId.Id;
            result.Code = entity.Code;
            result.Custom = entity.Custom;
            result.Description = entity.Description;
            return result;
        }
    }
}
