using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Castle.Core.Logging;
using VALTEMEX.Core;
using Microsoft.Practices.ServiceLocation;

namespace DSMUtilities.Localization
{
    /// <summary>
    /// This class handles string localization.  It provides the ability to load a
    /// STATIC language selector/translation key file that will be used to lookup the 
    /// data
    /// </summary>
    public class TranslationSupport : ITranslationSupport
    {
        const string translationFileSearchFilter = "*.dat";
        /// <summary>
        /// Static table shared by all instances: key to translated text for the current language,
        /// backed by default-language entries.
        /// </summary>
        private static readonly Hashtable StringHash = new Hashtable();
        IList<string> _translationDirectories;
        private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();
        static private TranslationLanguageInstance _translations;
        TranslationLanguage _defaultLanguage;
        /// <summary>
        /// Report translations by report type, kept apart from StringHash and looked up only when a
        /// key is missing there.
        /// </summary>
        private static Dictionary<string, List<KeyValuePair<string, string>>> _reportTranslations = new Dictionary<string, List<KeyValuePair<string, string>>>();

        /// <summary>
        /// Returns the translation for the specified key
        /// </summary>
        /// <param name="key">
        /// Key to find in the hash table.
        /// </param>
        /// <returns></returns>
        public static string GetText(string key)
        {
            var text = "";
            // Falls back to report translations, then to a visible placeholder text. It never
            // returns null for a missing key.
            if (StringHash.ContainsKey(key))
            {
                text = (string)StringHash[key];
            }
            else
            {
                text = GetReportTranslation(key);
                if (string.IsNullOrEmpty(text))
                {
                    text = "Missing Translation Key for: " + key;
                    Logger.Error("Missing Translation Key for: " + key);
                }
            }
            return text;
        }
     

        public TranslationSupport()
        {
            // The user folder is searched first, so a file found there wins over one in the config
            // directory.
            _translationDirectories = new List<string>
                                 {
                                     StaticUtilities.LocalUserAppDataPath + @"/DSM/Translations",
                                     Utilities.GetConfigDirectory()
                                 };
            _defaultLanguage = new TranslationLanguage(CultureInfo.GetCultureInfo("en-US"));   //Initialize to English Language
            _translations = new TranslationLanguageInstance(_translationDirectories, translationFileSearchFilter);
            InitializeCurrentLanguage();
        }

        /// <summary>
        /// Sets the current language from the user's preferred UI language, falling back to the current translation language
        /// </summary>
        private void InitializeCurrentLanguage()
        {
            TranslationLanguage newLanguage = null;
            var userInfo = Utilities.GetUserInformation();
            string uILanguageStr = userInfo == null ? null : userInfo.UILanguage;
            if (!string.IsNullOrWhiteSpace(uILanguageStr))
            {
                // Matches the language code exactly, including case.
                newLanguage = this.AvailableLanguages.FirstOrDefault(tl => tl.Code.Equals(uILanguageStr));
            }

            newLanguage = newLanguage ?? _translations.CurrentLanguage;
            CurrentLanguage = newLanguage;
        }

        /// <summary>
        /// Loads the report file for the current language, whose name starts with the language code
        /// and contains reportType, replacing any earlier entries for that type. A missing folder
        /// or file leaves the earlier entries in place.
        /// </summary>
        public void ReloadReportTranslation(string reportTranslationFolder, string reportType)
        {
            try
            {
                var reportTranslationDirectory = new DirectoryInfo(reportTranslationFolder);
                if (!reportTranslationDirectory.Exists)
                {
                    return;
                }

                var reportTranslationFile = reportTranslationDirectory.GetFiles(translationFileSearchFilter)
                    .Where(file => file.Name.StartsWith(_translations.CurrentLanguage.Code) && file.Name.Contains(reportType))
                    .FirstOrDefault();
                if (reportTranslationFile == null)
                {
                    return;
                }

                var txtLines = File.ReadAllLines(reportTranslationFile.FullName, Encoding.Default);
                var reportDictionary = new List<KeyValuePair<string, string>>();
                Regex equalRegex = new Regex("=", RegexOptions.IgnoreCase |
                                                      RegexOptions.Compiled |
                                                      RegexOptions.CultureInvariant);

                foreach (string line in txtLines)
                {
                    // Splits at the first '=' only, so a value can itself contain '='. Lines
                    // without '=' are skipped.
                    string[] line_ary = equalRegex.Split(line, 2);
                    if (line_ary.Length == 2)
                    {
                        reportDictionary.Add(new KeyValuePair<string, string>(line_ary[0].Trim(), line_ary[1].Trim()));
                    }
                }

                if (_reportTranslations.ContainsKey(reportType))
                {
                    _reportTranslations[reportType] = reportDictionary;
                }
                else
                {
                    _reportTranslations.Add(reportType, reportDictionary);
                }
            }
            catch (Exception e)
            {
                Logger.Error($"Error loading report '{reportType}' translation key/values: {e}");
            }
        }

    /// <summary>
    /// With addMissingEntry true, only keys not yet present are added, which lets the default
    /// language fill gaps without overwriting the current language.
    /// </summary>
    private void LoadTranslations(string languageToLoad = "", bool addMissingEntry = false)
        {
            if (languageToLoad == "")
            {
                languageToLoad = _translations.CurrentLanguage.Code;
            }


           try
            {
                FileInfo filetoLoad = null;
                IEnumerable<DirectoryInfo> translationDirectoryList = _translationDirectories
                    .Select(language => new DirectoryInfo(language));
                foreach (var directory in translationDirectoryList)
                {
                    if (directory.Exists)
                    {
                        try
                        {
                            // Takes the first *.dat whose name starts with the language code,
                            // ignoring case, from the first directory that has one.
                            filetoLoad = directory.GetFiles(translationFileSearchFilter)
                                                  .FirstOrDefault(x => x.Name.StartsWith(languageToLoad, StringComparison.InvariantCultureIgnoreCase));
                            if (filetoLoad != null)
                            {
                                break;
                            }
                        }
                        catch (Exception e)
                        {
                            // Unreadable directories are skipped. Other errors go to the outer
                            // handler and abort the load.
                            if (e is ArgumentNullException ||
                                e is DirectoryNotFoundException ||
                                e is System.Security.SecurityException)
                            {
                                continue;
                            }

                            throw;
                        }

                    }
                }
                // read them all in and populate string table

                TextReader file = new StreamReader(filetoLoad.FullName, Encoding.UTF8);

                string line;

                // Only the first '=' separates the key. The later parts are joined again with '='.
                // Keys and values are trimmed.
                while ((line = file.ReadLine()) != null)
                {
                    var t = line.Split('=');
                    if (t.Length >= 2)     // if it does not have an = sign, we will just ignore that line
                    {
                        StringBuilder translationValue = new StringBuilder();
                        string separator = "";
                        //Some translations can have embedded equals signs in their translation, 
                        //so put these back into the translation value
                        for (int i = 1; i < t.Length; i++)
                        {
                            translationValue.Append(separator + t[i]);
                            separator = "=";
                        }

                        try
                        {
                            if (StringHash.ContainsKey(t[0].Trim()) && !addMissingEntry)
                            {
                                StringHash[t[0].Trim()] = translationValue.ToString().Trim();
                            }
                            else if (!StringHash.ContainsKey(t[0].Trim()))
                            {
                                StringHash.Add(t[0].Trim(), translationValue.ToString().Trim());
                            }
                        }
                        catch (ArgumentException)
                        {
                            // if already there, just ignore it
                        }
                    }
                }
                file.Close();
            }
            catch (Exception e)
            {
                Logger.Error("Error loading translation key/values", e);
            }
        }

        #region ITranslationSupport general translation members

        string ITranslationSupport.GetText(string key)
        {
            return GetText(key);
        }
        #endregion

        #region ITranslationSupport language selector members

        /// <summary>
        /// Defines an event type handled by a generic handler to be declared
        /// in the calling code and have it's method implemented and passed in.
        /// </summary>
        public delegate void LanguageUpdatedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Accessor for Languages.  Read-only outside of this class.
        /// </summary>
        public IList<TranslationLanguage> AvailableLanguages
        {
            get { return _translations.AvailableLanguages; }
        }

        /// <summary>
        /// Returns the current language instance.
        /// </summary>
        public TranslationLanguage CurrentLanguage
        {
            get { return _translations.CurrentLanguage; }
            // The order matters: clear, load the chosen language, then fill missing keys from the
            // default, and only then notify listeners.
            set
            {
                _translations.CurrentLanguage = value;
                // read in and define the new language
                // empty out and reload the hash list if we're reloading translations
                StringHash.Clear();
                // load the hash list
                LoadTranslations();
                // Skips the second pass when the current language already is the default.
                if (_translations?.CurrentLanguage?.Code != _defaultLanguage.Code)
                {
                    LoadTranslations(_defaultLanguage.Code, true);
                }
                InvokeLanguageUpdated(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Default Language in case it's determined the 
        /// have not yet selected a language
        /// or the translation key doesn't exist in a particular language set
        /// </summary>
        public TranslationLanguage DefaultLanguage
        {
            get { return _defaultLanguage; }
            set
            {
                _defaultLanguage = value;
            }
        }

        /// <summary>
        /// Event declaration to be raised when the language is updated
        /// </summary>
        public event LanguageUpdatedEventHandler LanguageUpdated;

        private void InvokeLanguageUpdated(EventArgs e)
        {
            if (LanguageUpdated != null)
            {
                LanguageUpdated(this, e);
            }
        }
        /// <summary>
        /// Searches all report types with a case-insensitive key match. If a key occurs in several
        /// types, whichever is enumerated first wins. Returns null when nothing matches.
        /// </summary>
        private static string GetReportTranslation(string key)
        {
            return _reportTranslations.SelectMany(reportTypes => reportTypes.Value, (reportTypes, cultureTranslations) => new { reportTypes, cultureTranslations })
                .Where(a => a.cultureTranslations.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                .Select(a => a.cultureTranslations.Value)
                .FirstOrDefault();
        }
        #endregion
    }
}
