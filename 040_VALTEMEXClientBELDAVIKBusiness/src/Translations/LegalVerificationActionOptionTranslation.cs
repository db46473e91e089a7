/*
 * Converts legal verification action options between data and business forms, copying identifier,
 * DataType, Name, Description, Required and DefaultValueParameter. The parent action is translated
 * through LegalVerificationActionTranslation, so each converted option holds a translated action,
 * which in turn holds a translated SalesOrg.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class LegalVerificationActionOptionTranslation
    {
        public static ILegalVerificationActionOption ToBusinessEntity(this Data.Contracts.Entities.ILegalVerificationActionOption entity)
        {
            if (entity == null)
                return null;
            // LegalVerificationAction goes through its own extension, which maps null to null, so
            // an option without an action keeps a null reference; a new business action is built
            // per call, so two options sharing one data-side action get separate business-side
            // action objects.
            return new LegalVerificationActionOption
            {
                EntityId = entity.EntityId.ToType<ILegalVerificationActionOption>(),
                LegalVerificationAction = entity.LegalVerificationAction.ToBusinessEntity(),
                DataType = entity.DataType,
                Name = entity.Name,
                Description = entity.Description,
                Required = entity.Required,
                DefaultValueParameter = entity.DefaultValueParameter,
            };
        }

        public static Data.Contracts.Entities.ILegalVerificationActionOption ToDataEntity(this ILegalVerificationActionOption entity)
        {
            if (entity == null)
                return null;
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.ILegalVerificationActionOption>();
            retVal.EntityId.Id = entity.EntityId.Id;
            // The same nested translation runs toward the data side, after the Id has been copied.
            retVal.LegalVerificationAction = entity.LegalVerificationAction.ToDataEntity();
            retVal.DataType = entity.DataType;
            retVal.Name = entity.Name;
            retVal.Description = entity.Description;
            retVal.Required = entity.Required;
            retVal.DefaultValueParameter = entity.DefaultValueParameter;
            return retVal;
        }
    }
}
