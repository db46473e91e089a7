/*
 * Maps country records in both directions between the data contract ICountry and the business
 * Country, carrying the identifier, Code and Description over unchanged.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class CountryTranslations
    {
        public static Contracts.Entities.ICountry ToBusinessEntity(this Data.Contracts.Entities.ICountry entity)
        {
            // Null in gives null out, so a missing country passes through nested translations
            // without an exception.
            if (entity == null)
                return null;
            return new Country
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ICountry>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.ICountry ToDataEntity(this Contracts.Entities.ICountry entity)
        {
            if (entity == null)
                return null;
            // The data-side instance is resolved from the container instead of constructed, and
            // only the Id inside its existing EntityId is written, so the registered type must
            // supply a non-null EntityId.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.ICountry>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.Code = entity.Code;
            retVal.Description = entity.Description;
            return retVal;
        }
    }
}
