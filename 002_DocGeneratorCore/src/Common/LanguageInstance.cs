/*
 * Provides translation folder paths and language selection. Construction registers the instance as
 * `Current`. `Initialize` must be called before `CurrentLanguage` or `AvailableLanguages` is used,
 * because until then the inner translation instance is null. Folder paths are built from the local
 * user app data path, fetched through the wrapper on each access.
 */
using System.IO;
using System.Collections.Generic;
using VALTEMEX.Core;
using DocGenerator.Core.Exceptions;

namespace DocGenerator.Core.Common
{
    public class LanguageInstance : ILanguageInstance
    {
        private readonly IDsmUtilitiesWrapper _wrapper;

        private string _documentName;

        public LanguageInstance(IDsmUtilitiesWrapper wrapper)
        {
            _wrapper = wrapper;
            // The static `Current` always points to the most recently constructed instance.
            Current = this;
        }

        public void Initialize(string documentName)
        {
            _documentName = documentName;
            // Every `*.xml` file in the UI translation folder is offered as a language. If the
            // folder yields none, the constructor that follows throws.
            TranslationInstance = new TranslationLanguageInstance(UITranslationPath, "*.xml");
            if (TranslationInstance.AvailableLanguages.Count == 0)
            {
                throw new TranslationsNotFoundException();
            }
        }

        public string UITranslationPath
        {
            // Example result: `<app data>\<tool name>\Translations`.
            get { return Path.Combine(_wrapper.LocalUserAppDataPath, SettingsAccess.ServiceToolName, "Translations"); }
        }

        public string TranslationPath
        {
            get
            {
                // With no document name set, the path stops at the tool folder. Otherwise the
                // document name is appended as one more folder level.
                return string.IsNullOrEmpty(_documentName)
                    ? Path.Combine(_wrapper.LocalUserAppDataPath, "Config", "ServiceDocuments", SettingsAccess.ServiceToolName)
                    : Path.Combine(_wrapper.LocalUserAppDataPath, "Config", "ServiceDocuments", SettingsAccess.ServiceToolName, _documentName);
            }
        }

        private TranslationLanguageInstance TranslationInstance { get; set; }

        public static ILanguageInstance Current { get; protected internal set; }

        public VALTEMEX.Core.TranslationLanguage CurrentLanguage
        {
            get { return TranslationInstance.CurrentLanguage; }
            set { TranslationInstance.CurrentLanguage = value; }
        }

        public IList<VALTEMEX.Core.TranslationLanguage> AvailableLanguages
        {
            get { return TranslationInstance.AvailableLanguages; }
        }
    }
}
