using VALTEMEX.Core;
using System.Collections.Generic;

namespace DSMUtilities.Localization
{
    public interface ITranslationSupport
    {
        /// <summary>
        /// Returns the translated text for the given key in the current language.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Gets the full collection of used languages.
        /// </summary>
        IList<TranslationLanguage> AvailableLanguages { get; }

        /// <summary>
        /// Gets or sets the current language of the application. All translated documents will be translated using this language.
        /// </summary>
        TranslationLanguage CurrentLanguage { get; set; }

        /// <summary>
        /// Gets and sets the default application language.
        /// </summary>
        TranslationLanguage DefaultLanguage { get; set; }

        /// <summary>
        /// Loads translations for one report type from the given folder.
        /// </summary>
        void ReloadReportTranslation(string reportTranslationFolder, string reportType);
        /// <summary>
        /// Raised when the language changes, so subscribers can refresh displayed text.
        /// </summary>
        event TranslationSupport.LanguageUpdatedEventHandler LanguageUpdated;
    }
}
