using System;
using System.Globalization;

namespace VALTEMEX.Core
{
    /// <summary>
    /// A language translations are kept in: Code is its three-letter Windows code (ENU for en-US), as
    /// translation file names start with it and localizations are stored under it.
    /// </summary>
    public class TranslationLanguage
    {
        public TranslationLanguage(CultureInfo culture)
            : this(culture, culture.ThreeLetterWindowsLanguageName, null)
        {
        }

        public TranslationLanguage(CultureInfo culture, string code, string fileName)
        {
            Culture = culture;
            Code = code;
            FileName = fileName;
        }

        public CultureInfo Culture { get; }

        public string Code { get; }

        /// <summary>
        /// The two-letter ISO code (en for en-US).
        /// </summary>
        public string TwoLetterCode
        {
            get { return Culture.TwoLetterISOLanguageName; }
        }

        public string Name
        {
            get { return Culture.NativeName; }
        }

        /// <summary>
        /// The translation file the language was found in, if any.
        /// </summary>
        public string FileName { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
