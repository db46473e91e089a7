/*
 * Converts contact functions between the data-access entity and the business entity, in both
 * directions. Each direction copies the id, Code and Description. A null input gives null instead
 * of throwing.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessContactFunction = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IContactFunction;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class ContactFunctionTranslations
    {
        public static IContactFunction ToBusinessEntity(this IDataAccessContactFunction entity)
        {
            if (entity == null)
            {
                return null;
            }

            return new ContactFunction
            {
                EntityId = entity.EntityId.ToType<IContactFunction>(),

                // properties
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static IDataAccessContactFunction ToDataEntity(this IContactFunction entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The data-access object is resolved from the container instead of being constructed,
            // so the implementation registered for the interface is the one that gets filled in.
            var rtn = Container.Current.Resolve<IDataAccessContactFunction>();

            // Only the Id inside EntityId is written, so the resolved instance must already have a
            // non-null EntityId.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.Code = entity.Code;
            rtn.Description = entity.Description;

            return rtn;
        }
    }
}
