/*
 * Converts month records between the data contract IMonth and the business Month, copying
 * identifier, Code and Description; the class is public so code outside this assembly can call it.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class MonthTranslations
    {
        public static Contracts.Entities.IMonth ToBusinessEntity(this Data.Contracts.Entities.IMonth entity)
        {
            // Null maps to null in both directions.
            if (entity == null)
                return null;

            return new Month
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.IMonth>(),
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IMonth ToDataEntity(this Contracts.Entities.IMonth entity)
        {
            if (entity == null)
                return null;

            // Only EntityId.Id is written, so the resolved instance must already hold an EntityId.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IMonth>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.Code = entity.Code;
            retVal.Description = entity.Description;
            return retVal;
        }
    }
}
