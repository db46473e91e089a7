/*
 * Loads translation XML files into one key/text dictionary and returns it. Keys are the element
 * names under a `translation` element. A later file overwrites earlier values for the same key,
 * and the dictionary is never cleared, so keys from every load accumulate. Files are found through
 * the `Language` paths, so `Language` must be set before loading from them. Missing files, and
 * files without a `translation` element, are skipped silently.
 */
using System.IO;
using System.Xml;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.WPF.Core.Common;
using System.Collections.Generic;

namespace DocGenerator.Core.Common
{
    public class TranslationManager
    {
        /// <summary>
        /// Used as the base layer on the first load: its texts fill in any key a selected language
        /// file lacks.
        /// </summary>
        private const string DefaultTranslationLanguage = "enu";

        /// <summary>
        /// One dictionary is shared by all loads and returned to callers each time.
        /// </summary>
        private ObservableDictionary<string, string> Translations;

        public ILanguageInstance Language { get; set; }

        public TranslationManager()
        {
            Translations = new ObservableDictionary<string, string>();
        }

        public TranslationManager(ILanguageInstance lang) : this()
        {
            Language = lang;
        }

        /// <summary>
        /// Loads a UI file from the UI translation folder itself, with no document subfolder.
        /// </summary>
        protected void LoadTranslation(string fileName)
        {
            LoadTranslation(string.Empty, fileName, loadUITranslations: true);
        }

        /// <summary>
        /// Example: `languageCode` "deu" loads `deu-UI.xml` on top of whatever is already loaded.
        /// </summary>
        public ObservableDictionary<string, string> UpdateUITranslations(string languageCode, bool initialLoad = false)
        {
            string uiFilename = $"{languageCode}-UI.xml";
            this.LoadTranslation(uiFilename);

            return this.Translations;
        }

        /// <summary>
        /// With `initialLoad` true and "deu" for document "X", the order is `enu-UI.xml`,
        /// `X\enu_X.xml`, `deu-UI.xml`, `X\deu_X.xml`, so German texts override English ones key by
        /// key. With "ENU", the second block is skipped because English is already loaded. With
        /// `initialLoad` false, only the requested language is loaded. A null `languageCode` throws
        /// only when `initialLoad` is true.
        /// </summary>
        public ObservableDictionary<string, string> UpdateTranslations(string docName, string languageCode, bool initialLoad = false)
        {
            if (initialLoad)
            {
                string uiFilename = $"{DefaultTranslationLanguage}-UI.xml";
                this.LoadTranslation(uiFilename);

                string docFilename = $"{DefaultTranslationLanguage}_{docName}.xml";
                this.LoadTranslation(docName, docFilename);
            }

            if (!initialLoad || !languageCode.Equals(DefaultTranslationLanguage, System.StringComparison.InvariantCultureIgnoreCase))
            {
                string uiFilename = $"{languageCode}-UI.xml";
                this.LoadTranslation(uiFilename);

                string docFilename = $"{languageCode}_{docName}.xml";
                this.LoadTranslation(docName, docFilename);
            }

            return this.Translations;
        }

        /// <summary>
        /// Files are merged in list order, so later paths win on duplicate keys.
        /// </summary>
        public ObservableDictionary<string, string> LoadLanguageTranslation(IList<string> paths)
        {
            paths.ForEach((fullPath) =>
            {
                if (File.Exists(fullPath))
                {
                    var doc = new XmlDocument();
                    doc.Load(fullPath);
                    XmlNode node = doc.SelectSingleNode("//translation");
                    if (node == null)
                    {
                        // Returning from the lambda skips only this file. The remaining paths
                        // still load.
                        return;
                    }

                    foreach (XmlNode child in node.ChildNodes)
                    {
                        if (child.NodeType == XmlNodeType.Element)
                        {
                            if (Translations.ContainsKey(child.Name))
                            {
                                Translations[child.Name] = child.InnerText;
                            }
                            else
                            {
                                Translations.Add(child.Name, child.InnerText);
                            }
                        }
                    }
                }
            });

            return Translations;
        }

        /// <summary>
        /// Requires `Language`: the parameterless constructor leaves it null, and this line would
        /// then throw. The folder is `UITranslationPath` or `TranslationPath`, followed by
        /// `docDirectory`. An empty `docDirectory` adds no folder level.
        /// </summary>
        protected void LoadTranslation(string docDirectory, string fileName, bool loadUITranslations = false)
        {
            string path = Path.Combine(
                (loadUITranslations ? Language.UITranslationPath : Language.TranslationPath),
                docDirectory,
                fileName);

            if (!File.Exists(path))
            {
                return;
            }

            var doc = new XmlDocument();
            doc.Load(path);

            // Uses the first `translation` element found anywhere in the file. Any other
            // `translation` elements are ignored.
            XmlNode node = doc.SelectSingleNode("//translation");

            if (node == null)
            {
                return;
            }

            // Only element children become entries, so comments and text nodes are skipped.
            // `InnerText` flattens any nested markup into plain text.
            foreach (XmlNode child in node.ChildNodes)
            {
                if (child.NodeType == XmlNodeType.Element)
                {
                    if (Translations.ContainsKey(child.Name))
                    {
                        Translations[child.Name] = child.InnerText;
                    }
                    else
                    {
                        Translations.Add(child.Name, child.InnerText);
                    }
                }
            }
        }
    }
}
