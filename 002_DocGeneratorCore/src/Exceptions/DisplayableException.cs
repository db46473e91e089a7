using System;
using VALTEMEX.WPF.Core.Common;

namespace DocGenerator.Core.Exceptions
{
    /// <summary>
    /// An error the user is shown: its message is a translation key, translated with the document's
    /// translations when they are at hand (the key itself otherwise).
    /// </summary>
    public class DisplayableException : Exception
    {
        public DisplayableException(string messageKey)
            : base(messageKey)
        {
            MessageKey = messageKey;
        }

        public DisplayableException(string messageKey, ObservableDictionary<string, string> translations)
            : base(Translate(messageKey, translations))
        {
            MessageKey = messageKey;
        }

        public string MessageKey { get; }

        public string GetTranslatedMessage(ObservableDictionary<string, string> translations)
        {
            return Translate(MessageKey, translations);
        }

        private static string Translate(string key, ObservableDictionary<string, string> translations)
        {
            return translations != null && key != null && translations.ContainsKey(key) ? translations[key] : key;
        }
    }
}
