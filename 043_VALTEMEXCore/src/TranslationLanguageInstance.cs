using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace VALTEMEX.Core
{
    /// <summary>
    /// The languages found in translation folders: each file matching the filter whose name starts with a
    /// three-letter language code (enu-UI.xml, DEU_Report.xml, enu.dat) gives one language; a code found
    /// in several files or folders counts once, from the first. The current language starts as the one of
    /// the UI culture, else English, else the first found.
    /// </summary>
    public class TranslationLanguageInstance
    {
        private const int CodeLength = 3;

        public TranslationLanguageInstance(string directory, string searchFilter)
            : this(new List<string> { directory }, searchFilter)
        {
        }

        public TranslationLanguageInstance(IList<string> directories, string searchFilter)
        {
            AvailableLanguages = new List<TranslationLanguage>();
            foreach (var directory in directories.Where(Directory.Exists))
            {
                foreach (var file in Directory.GetFiles(directory, searchFilter).Select(Path.GetFileName).OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    var language = FromFileName(file);
                    if (language != null && !AvailableLanguages.Any(x => x.Code.Equals(language.Code, StringComparison.OrdinalIgnoreCase)))
                    {
                        AvailableLanguages.Add(language);
                    }
                }
            }

            CurrentLanguage = Find(CultureInfo.CurrentUICulture.ThreeLetterWindowsLanguageName)
                              ?? Find(CultureInfo.GetCultureInfo("en-US").ThreeLetterWindowsLanguageName)
                              ?? AvailableLanguages.FirstOrDefault();
        }

        public IList<TranslationLanguage> AvailableLanguages { get; }

        public TranslationLanguage CurrentLanguage { get; set; }

        private TranslationLanguage Find(string code)
        {
            return AvailableLanguages.FirstOrDefault(x => x.Code.Equals(code, StringComparison.OrdinalIgnoreCase));
        }

        private static TranslationLanguage FromFileName(string fileName)
        {
            if (fileName.Length < CodeLength || (fileName.Length > CodeLength && char.IsLetter(fileName[CodeLength])))
            {
                return null;
            }

            var code = fileName.Substring(0, CodeLength);
            var culture = CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                .FirstOrDefault(x => x.ThreeLetterWindowsLanguageName.Equals(code, StringComparison.OrdinalIgnoreCase));
            return culture == null ? null : new TranslationLanguage(culture, code, fileName);
        }
    }
}
