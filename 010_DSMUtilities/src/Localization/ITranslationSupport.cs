using VALTEMEX.Core;
using System.Collections.Generic;

namespace DSMUtilities.Localization
{
    public interface ITranslationSupport
    {
        /// <summary>
        /// Gets the translated value for a given key.
        /// </summary>
        /// <param name="key">The key to translate</param>
        string GetText(string key);

        /// <summary>
        /// Replaces any earlier translations for the same report type; a missing folder or file
        /// leaves them unchanged.
        /// </summary>
        void ReloadReportTranslation(string reportTranslationFolder, string reportType);

        /// <summary>
        /// Gets the languages that have been loaded based on this TranslationSupport instance's translation file path.
        /// </summary>
        IList<TranslationLanguage> AvailableLanguages
        {
            get;
        }

        /// <summary>
        /// Gets or sets the current language to query translations from.
        /// </summary>
        TranslationLanguage CurrentLanguage
        {
            get;
            set; 
        }

        TranslationLanguage DefaultLanguage
        {
            get;
            set; 
        }

        /// <summary>
        /// Raised after each CurrentLanguage change, once the new text is loaded.
        /// </summary>
        event TranslationSupport.LanguageUpdatedEventHandler LanguageUpdated;
    }
}
