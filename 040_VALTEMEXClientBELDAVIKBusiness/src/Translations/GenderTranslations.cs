/*
 * Converts genders between the data-access entity and the business entity. Each direction copies
 * the id, Code and Description, and a null input gives null.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using IDataAccessGender = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.IGender;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    public static class GenderTranslations
    {
        public static IGender ToBusinessEntity(this IDataAccessGender entity)
        {
            if (entity == null)
            {
                return null;
            }

            // A new business Gender is built, and its EntityId is converted through ToType so that
            // it is typed for IGender.
            return new Gender
            {
                EntityId = entity.EntityId.ToType<IGender>(),

                // properties
                Code = entity.Code,
                Description = entity.Description
            };
        }

        public static IDataAccessGender ToDataEntity(this IGender entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The target is resolved from the container, so the implementation registered for the
            // interface is the one that gets filled.
            var rtn = Container.Current.Resolve<IDataAccessGender>();

            // This assignment assumes the resolved instance has created its EntityId already.
            rtn.EntityId.Id = entity.EntityId.Id;

            // properties
            rtn.Code = entity.Code;
            rtn.Description = entity.Description;

            return rtn;
        }
    }
}
