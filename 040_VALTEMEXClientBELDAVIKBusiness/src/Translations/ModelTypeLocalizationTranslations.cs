/*
 * Translates per-language model type descriptions between data and business entities, converting
 * the nested ModelType and Language and copying the identifier and Description.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class ModelTypeLocalizationTranslations
    {
        public static IModelTypeLocalization ToBusinessEntity(this Data.Contracts.Entities.IModelTypeLocalization entity)
        {
            if (entity == null)
                return null;
            // Language is converted through LanguageTranslations, so a null language stays null; a
            // new business Language is built on each call rather than shared among localizations.
            return new ModelTypeLocalization
            {
                EntityId = entity.EntityId.ToType<IModelTypeLocalization>(),
                ModelType = entity.ModelType.ToBusinessEntity(),
                Language = entity.Language.ToBusinessEntity(),
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.IModelTypeLocalization ToDataEntity(this IModelTypeLocalization entity)
        {
            if (entity == null)
                return null;
            // Resolved from the container; the nested ModelType and Language are converted to data
            // form before being assigned.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.IModelTypeLocalization>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.ModelType = entity.ModelType.ToDataEntity();
            retVal.Language = entity.Language.ToDataEntity();
            retVal.Description = entity.Description;
            return retVal;
        }
    }
}
