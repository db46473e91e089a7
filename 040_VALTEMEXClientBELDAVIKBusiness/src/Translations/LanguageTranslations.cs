/*
 * Converts languages between data and business entities, copying the identifier, both
 * language-code strings and Description; ModelTypeLocalizationTranslations uses it for its nested
 * Language.
 */
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Translations
{
    internal static class LanguageTranslations
    {
        public static Contracts.Entities.ILanguage ToBusinessEntity(this Data.Contracts.Entities.ILanguage entity)
        {
            if (entity == null)
                return null;
            // The two- and three-letter codes are copied as given, with no check of their length
            // or format.
            return new Language
            {
                EntityId = entity.EntityId.ToType<Contracts.Entities.ILanguage>(),
                TwoLetterLanguageCode = entity.TwoLetterLanguageCode,
                ThreeLetterLanguageCode = entity.ThreeLetterLanguageCode,
                Description = entity.Description
            };
        }

        public static Data.Contracts.Entities.ILanguage ToDataEntity(this Contracts.Entities.ILanguage entity)
        {
            if (entity == null)
                return null;
            // Resolved from the container; only the Id within its EntityId is written, so the
            // registered type must create that EntityId itself.
            var retVal = Container.Current.Resolve<Data.Contracts.Entities.ILanguage>();
            retVal.EntityId.Id = entity.EntityId.Id;
            retVal.TwoLetterLanguageCode = entity.TwoLetterLanguageCode;
            retVal.ThreeLetterLanguageCode = entity.ThreeLetterLanguageCode;
            retVal.Description = entity.Description;
            return retVal;
        }
    }
}
