using Castle.Core.Logging;
using VALTEMEX.Core;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace DSMUtilities.Localization
{

    /// <summary>
    /// Support for retrieving text for a specific language/culture. 
    /// </summary>
    public class TranslationSupport : DSMUtilities.Localization.ITranslationSupport
    {
        /// <summary>
        /// Both the base language files and the per-report files are picked from this pattern, so a
        /// translation file must end in .dat to be found at all.
        /// </summary>
        const string translationFileSearchFilter = "*.dat";

        /// <summary>
        /// Contains all of the varying language/culture translations to be used by currently loaded
        /// reports.  This object may get wiped out anytime a language/culture is changed, but 
        /// will not be aware of it.  All of our translation classes will need to be refreshed with
        /// the new language/culture.
        /// </summary>
        private static readonly Hashtable StringHash = new Hashtable();

        /// <summary>
        /// While this is an internal detail status, the clients of the translation support module
        /// want to query the meta-data that makes up the translation support module. This variable
        /// is here to house some basic meta-data about this module.
        /// </summary>
        private static TranslationLanguageInstance _translations;

        /// <summary>
        /// Starts as en-US; when the current language differs from it, its file fills in any keys
        /// the current language lacks.
        /// </summary>
        private TranslationLanguage _defaultLanguage;

        /// <summary>
        /// Searched in order: the per-user folder first, then the config directory, so a user copy
        /// of a language file wins over the shared one.
        /// </summary>
        private readonly IList<string> _translationDirectories;

        /// <summary>
        /// Resolved once, when the type is first used, so a logger must be registered with the
        /// service locator before any translation is loaded.
        /// </summary>
        private static readonly ILogger Logger = ServiceLocator.Current.GetInstance<ILogger>();

        public delegate void LanguageUpdatedEventHandler(object sender, EventArgs e);
        public event LanguageUpdatedEventHandler LanguageUpdated;

        private void InvokeLanguageUpdated(EventArgs e)
        {
            //Copy handler list to allow modifications from other threads.
            LanguageUpdatedEventHandler handler = LanguageUpdated;

            //Triggers all delegates stored in the 'LanguageUpdated' list of delegates.
            if (handler != null)
                handler(this, e);
        }

        /// <summary>
        /// Retrieves the translation for the specified key
        /// </summary>
        /// <param name="key">The key to retrieve translation for.</param>
        /// <returns>The formatted translation</returns>
        public static string GetText(string key)
        {
            // Lookup order: the base language table first, then every loaded report, then a
            // visible placeholder. A key is never returned empty or null.
            string val = "";

            if (StringHash.ContainsKey(key))
                val = (string) StringHash[key];
            else
            {
                // if not found in DSM base report dictionary, then check each report's dictionary
                val = GetReportTranslation(key);
                // An empty value in a report file counts as missing, so it also produces the
                // placeholder.
                if (string.IsNullOrEmpty(val))
                {
                    val = "Missing Translation Key for: " + key;
                    Logger.Error("Missing Translation Key for: " + key);
                }
            }

            return val;
        }

        public TranslationSupport()
        {
          
            // The order of this list sets the search priority in LoadTranslations.
            _translationDirectories = new List<string>
            {
                StaticUtilities.LocalUserAppDataPath + "/DSM" + "/Translations",
                Utilities.GetConfigDirectory()
            };

            _defaultLanguage = new TranslationLanguage(CultureInfo.GetCultureInfo("en-US"));
            // The language instance must exist before InitializeCurrentLanguage, which reads
            // AvailableLanguages and CurrentLanguage from it.
            _translations = new TranslationLanguageInstance(_translationDirectories, translationFileSearchFilter);

            // Goes through the CurrentLanguage setter, so the table is loaded and LanguageUpdated
            // raised during construction, before any handler can be attached.
            InitializeCurrentLanguage();
        }

        private void InitializeCurrentLanguage()
        {
            //Let the user's settings user determine the default language, but only if it exists.
            TranslationLanguage uiTranslationLanguage = null;
            string uILanguageStr = Utilities.GetUserInformation()?.UILanguage;
            if (!string.IsNullOrWhiteSpace(uILanguageStr))
            {
                // The match is exact and case-sensitive, so "en-us" will not select "en-US"; an
                // unknown code falls back to the instance's own current language.
                uiTranslationLanguage = AvailableLanguages.FirstOrDefault(tl => tl.Code.Equals(uILanguageStr));
            }
            if (uiTranslationLanguage == null)
            {
                uiTranslationLanguage = _translations.CurrentLanguage;
            }
            CurrentLanguage = uiTranslationLanguage;
        }

        /// <summary>
        /// Loads a config/report translation key/value file and assigns it to the class variable
        /// </summary>
        /// <param name="reportTranslationFolder">Report translation folder to load report translation files from (ex. $(local_appdata)\DSM\Reports\REPORTXXX\Translations</param>
        /// <param name="reportType">Report type file to load (ex. REPORTXXX)</param>
        public void ReloadReportTranslation(string reportTranslationFolder, string reportType)
        {
            try
            {
                var directoryInfo = new DirectoryInfo(reportTranslationFolder);
                if (!directoryInfo.Exists) return;

                // Takes the first .dat whose name starts with the current language code and
                // contains the report type, e.g. "de-DE_REPORT1.dat" for "de-DE" and "REPORT1".
                // The language prefix match is case-sensitive here, unlike in LoadTranslations.
                var reportFile = directoryInfo.GetFiles(translationFileSearchFilter).Where(file => file.Name.StartsWith(_translations.CurrentLanguage.Code) && file.Name.Contains(reportType)).FirstOrDefault();
                if (reportFile == null) return;

                // Report files are read with the system ANSI code page, while base files are read
                // as UTF-8, so report files must be saved to match.
                var reportTranslationKeyValueText = File.ReadAllLines(reportFile.FullName, Encoding.Default);
                
                var reportTranslations = new List<KeyValuePair<string, string>>();
                var regex = new Regex("=", RegexOptions.IgnoreCase | RegexOptions.CultureInvariant | RegexOptions.Compiled);

                foreach (var line in reportTranslationKeyValueText)
                {
                    // A limit of 2 splits only at the first '=', so "a=b=c" gives key "a" and
                    // value "b=c". Lines without '=' are skipped.
                    var keyValues = regex.Split(line, 2);
                    if (keyValues.Length == 2)
                        reportTranslations.Add(new KeyValuePair<string, string>(keyValues[0].Trim(), keyValues[1].Trim()));
                }

                //add report translations to our report translation dictionary
                if (_reportTranslations.ContainsKey(reportType))
                    _reportTranslations[reportType] = reportTranslations;
                else
                    _reportTranslations.Add(reportType, reportTranslations);

            }
            catch (Exception ex)
            {
                Logger.Error(string.Format("Error loading report '{0}' translation key/values: {1}", reportType, ex));
            }

        }

        /// <summary>
        /// The collection of report translations per report.  We keep a translation for each report to allow for the situation where report1
        /// and report2 have the same keys but different values.
        /// 
        /// In this situation we need them to be able to have a single keys that maps to the currect value for the report that is looking at it.
        /// </summary>
        static Dictionary<string, List<KeyValuePair<string, string>>> _reportTranslations = new Dictionary<string, List<KeyValuePair<string, string>>>();

        /// <summary>
        /// Searches every loaded report and returns the first case-insensitive key match, or null.
        /// When two reports share a key, the result depends on dictionary enumeration order.
        /// </summary>
        private static string GetReportTranslation(string key)
        {
            return _reportTranslations.SelectMany(reportTypes => reportTypes.Value, (reportTypes, cultureTranslations) => new { reportTypes, cultureTranslations })
                 .Where(a => a.cultureTranslations.Key.Equals(key, StringComparison.InvariantCultureIgnoreCase))
                 .Select(a => a.cultureTranslations.Value)
                 .FirstOrDefault();
        }

        /// <summary>
        /// With addMissingEntry true, existing keys are kept and only absent ones are added; this
        /// is how the default language fills gaps without overwriting.
        /// </summary>
        private void LoadTranslations(string languageToLoad = "", bool addMissingEntry = false)
        {
            if (languageToLoad == "")
            {
                languageToLoad = _translations.CurrentLanguage.Code;
            }

            try
            {
                FileInfo fileinfo = null;

                //Creates a sequence of DirectoryInfo objects that is a list of the translation directories.
                //Get the file info from the first directory info that we can find the file using the first path that has the file.
                foreach (DirectoryInfo directoryInfo in _translationDirectories.Select(language => new DirectoryInfo(language)).Where(directoryInfo => directoryInfo.Exists))
                {
                    try
                    {
                        // The language prefix match ignores case; the first matching file in the
                        // first directory that has one is used.
                        fileinfo = directoryInfo.GetFiles(translationFileSearchFilter).FirstOrDefault(x => x.Name.StartsWith(languageToLoad, StringComparison.InvariantCultureIgnoreCase));
                        if (fileinfo != null) break;
                    }
                    catch (Exception ex)
                    {
                        // Access and missing-folder problems skip to the next directory; any other
                        // error propagates to the outer catch, which logs it.
                        if (ex is System.ArgumentNullException || ex is System.IO.DirectoryNotFoundException || ex is System.Security.SecurityException)
                            continue;
                        else
                            throw;
                    }
                }
                    
                // If no directory had a matching file, fileinfo is null here; the resulting
                // exception is logged and the table stays as it was.
                TextReader read = new StreamReader(fileinfo.FullName, Encoding.UTF8);
                string line = null;
                while ((line = read.ReadLine()) != null)
                {
                    string[] splitString = line.Split('=');
                    if (splitString.Length >= 2)
                    {

                        //if we have = symbols parse accordingly.
                        StringBuilder valueStringBuilder = new StringBuilder();
                        string bufsep = "";
                        // Rejoins everything after the first '=', so values may themselves contain
                        // '='.
                        for (int i = 1; i < splitString.Length; i++)
                        {
                            valueStringBuilder.Append(bufsep + splitString[i]);
                            bufsep = "=";
                        }

                        try
                        {
                            // Keys and values are trimmed, so "key = value" and "key=value" load
                            // the same entry.
                            if (StringHash.ContainsKey(splitString[0].Trim()) && !addMissingEntry)
                            {
                                StringHash[splitString[0].Trim()] = valueStringBuilder.ToString().Trim();
                            }
                            else if (!StringHash.ContainsKey(splitString[0].Trim()))
                            {

                                StringHash.Add(splitString[0].Trim(), valueStringBuilder.ToString().Trim());
                            }
                        }
                        catch (ArgumentException)
                        {
                            //duplicate string, ignore
                        }
                    }
                }
                read.Close();

            }
            catch (Exception e)
            {
                Logger.Error("Error loading translation key/values", e);
            }
        }

        /// <summary>
        /// Retrieves the translation for the specified key
        /// </summary>
        /// <param name="key">The key to retrieve translation for.</param>
        /// <returns>The formatted translation</returns>
        string ITranslationSupport.GetText(string key)
        {
            return GetText(key); 
        }

        public IList<TranslationLanguage> AvailableLanguages
        {
            get { return _translations.AvailableLanguages; }
        }

        public TranslationLanguage CurrentLanguage
        {
            get { return _translations.CurrentLanguage; }
            // Clears and reloads the whole base table before raising LanguageUpdated, so handlers
            // always read text in the new language.
            set
            {
                _translations.CurrentLanguage = value;


                //clear out the hastable
                StringHash.Clear();

                //load up the values of the new language
                LoadTranslations();

                // if this isn't the default language, fill in missing keys from the default language
                if (_translations?.CurrentLanguage?.Code != _defaultLanguage.Code)
                    LoadTranslations(_defaultLanguage.Code, true);

                EventArgs e = EventArgs.Empty;
                InvokeLanguageUpdated(e);
            }
        }

        public TranslationLanguage DefaultLanguage
        {
            get { return _defaultLanguage; }
            set { _defaultLanguage = value; }
        }

    }
}
