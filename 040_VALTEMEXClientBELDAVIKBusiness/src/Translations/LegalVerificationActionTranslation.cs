/*
 * Translates legal verification actions between data and business entities, copying identifier,
 * Name and Description and converting the nested SalesOrg with its ToBusinessEntity and
 * ToDataEntity extensions.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class LegalVerificationActionTranslation
    {
        public static ILegalVerificationAction ToBusinessEntity(this Data.Contracts.Entities.ILegalVerificationAction entity)
        {
            // Null input returns null; LegalVerificationActionOptionTranslation relies on this
            // when an option has no action.
            if (entity == null)
                return null;
            return new LegalVerificationAction
            {
                EntityId = entity.EntityId.ToType<ILegalVerificationAction>(),
                SalesOrg = entity.SalesOrg.ToBusinessEntity(),
                Name = entity.Name,
                Description = entity.Description,
            };
        }

        public static Data.Contracts.Entities.ILegalVerificationAction ToDataEntity(this ILegalVerificationAction entity)
        {
            if (entity == null)
                return null;
            // As in the other translators, the resolved instance must already carry an EntityId,
            // since only EntityId.Id is assigned.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.ILegalVerificationAction>();
            retVal.SalesOrg = entity.SalesOrg.ToDataEntity();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.Name = entity.Name;
            retVal.Description = entity.Description;
            return retVal;
        }
    }
}
