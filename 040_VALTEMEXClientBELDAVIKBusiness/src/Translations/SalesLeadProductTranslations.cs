/*
 * Maps sales lead products between data and business entities, copying identifier, Code, Division
 * and Description unchanged in both directions.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class SalesLeadProductTranslations
    {
        public static Contracts.Entities.ISalesLeadProduct ToBusinessEntity(this Data.Contracts.Entities.ISalesLeadProduct entity)
        {
            // A null product yields null instead of an empty entity, so callers must check the
            // result.
            if (entity == null)
                return null;
            return new SalesLeadProduct
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ISalesLeadProduct>(),
                Code = entity.Code,
                Division = entity.Division,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.ISalesLeadProduct ToDataEntity(this Contracts.Entities.ISalesLeadProduct entity)
        {
            if (entity == null)
                return null;
            // The data-side instance is resolved rather than constructed, and only the Id inside
            // its existing EntityId is assigned.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.ISalesLeadProduct>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.Code = entity.Code;
            retVal.Division = entity.Division;
            retVal.Description = entity.Description;
            return retVal;
        }
    }
}
