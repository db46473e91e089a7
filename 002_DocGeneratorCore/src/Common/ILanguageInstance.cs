using System.Collections.Generic;

namespace DocGenerator.Core.Common
{
    /// <summary>
    /// The language the DocGenerator shows and where its translation files are.
    /// </summary>
    public interface ILanguageInstance
    {
        void Initialize(string documentName);

        string UITranslationPath { get; }

        string TranslationPath { get; }

        VALTEMEX.Core.TranslationLanguage CurrentLanguage { get; set; }

        IList<VALTEMEX.Core.TranslationLanguage> AvailableLanguages { get; }
    }
}
