/*
 * Fills in localized text in a report-definition XML tree, in two passes that run in a fixed
 * order. The first pass runs only when a technician configuration and both language codes are
 * given. In it, each report element naming a service tool, view and setting gets an embedded
 * translation list from that configuration, and its text becomes the entry for the preferred or
 * default language. The second pass runs only when the translation file exists. It rewrites each
 * "Value" attribute holding a TRANSLATE[KEY] marker, first from the caller's dictionary and then
 * from the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Web;

namespace VALTEMEX.Reporting.Core
{
    public class XmlFileTranslationUtility
    {
        private static readonly string TranslationKeyGroupName = "TranslationKey";
        /// <summary>
        /// Matches the whole attribute value, with the TRANSLATE prefix matched case-insensitively,
        /// optionally followed by space-separated one-to-three-digit numbers; for example
        /// "translate[Report_Title] 2" matches with key "Report_Title", while "TRANSLATE[Report
        /// Title]" does not because spaces are outside the key class.
        /// </summary>
        private static readonly Regex TranslatableItemMatchRegex = new Regex("^(?<TranslationPrefix>TRANSLATE)\\[(?<" + TranslationKeyGroupName + ">[a-zA-Z0-9_]+)\\](?<Ocurence> [0-9]{1,3})*$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// This method translates element's attributes in XML document that stores report creation data. These elements contain the text "TRANSLATE[KEY]" as value of some attribute.
        /// They have to be replaced with the value that correspond to KEY from translation XML document.
        /// </summary>
        /// <param name="translationPath">Full path to XML translation document that is used to get translated values.</param>
        /// <param name="reportData">XML document container that stores report creation data, whose parts have to be translated.</param>
        /// <param name="additionalTranslations">Additional translations that don't reside in languages XML translation doc.</param>
        /// <param name="technicianApplicationConfiguration">XML document container that stores technician application configuration.
        /// This information is used to adjust translated session values for currently selected language.</param>
        /// <param name="preferedLanguage">Language technician currently has selected.</param>
        /// <param name="defaultLanguage">Application's default language.</param>
        public static void Translate(string translationPath, XContainer reportData, Dictionary<string, string> additionalTranslations, XContainer technicianApplicationConfiguration, string preferedLanguage, string defaultLanguage)
        {
            TranslateTechnicianConfigurationSettingTranslatableItems(reportData, technicianApplicationConfiguration, preferedLanguage, defaultLanguage);
            TranslateTranslatableItems(translationPath, reportData, additionalTranslations);
        }

        private static void TranslateTechnicianConfigurationSettingTranslatableItems(XContainer reportData, XContainer technicianApplicationConfiguration, string preferedLanguage, string defaultLanguage)
        {
            if (technicianApplicationConfiguration == null || string.IsNullOrWhiteSpace(preferedLanguage) || string.IsNullOrWhiteSpace(defaultLanguage))
                return;

            // A report element qualifies only if it carries ServiceTool, ViewName and
            // AttributeName attributes. It is then matched by Name to a top-level configuration
            // application, then to one of that application's views. Within that view, children
            // named after AttributeName supply the setting. Settings are HTML-decoded and kept
            // only if they start with "<ArrayOfTranslation>"; grouping by report element keeps the
            // first such setting when several match.
            IEnumerable<Tuple<XElement, String>> technicianSettingTranslatableElements = reportData.Descendants().Where(element => element.HasAttributes)
                .Select(element => new { element = element, transAppName = element.Attribute("ServiceTool") })
                .Select(a => new { a = a, transViewName = a.element.Attribute("ViewName") })
                .Select(a => new { a = a, transAttributeName = a.a.element.Attribute("AttributeName") })
                .Where(a => a.a.a.transAppName != null && a.a.transViewName != null && a.transAttributeName != null)
                .SelectMany(a => technicianApplicationConfiguration.Elements(), (a, application) => new { a = a, application = application })
                .Where(a => a.application.HasAttributes)
                .Select(a => new { a = a, applicationName = a.application.Attribute("Name") })
                .Where(a => a.applicationName != null && a.applicationName.Value.Equals(a.a.a.a.a.transAppName.Value))
                .SelectMany(a => a.a.application.Elements(), (a, view) => new { a = a, view = view })
                .Where(a => a.view.HasAttributes)
                .Select(a => new { a = a, viewName = a.view.Attribute("Name") })
                .Where(a => a.viewName != null && a.viewName.Value.Equals(a.a.a.a.a.a.transViewName.Value))
                .SelectMany(a => a.a.view.Elements(a.a.a.a.a.transAttributeName.Value), (a, setting) => new { a = a, setting = setting })
                .Select(a => new { a = a, translations = HttpUtility.HtmlDecode(a.setting.Value) })
                .Where(a => a.translations != null && a.translations.StartsWith("<ArrayOfTranslation>"))
                .GroupBy(a => a.a.a.a.a.a.a.a.a.element, a => a.translations)
                .Select(g => new Tuple<XElement, String>(g.Key, g.FirstOrDefault()));

            foreach (Tuple<XElement, String> techActionsTranslatableItem in technicianSettingTranslatableElements)
            {
                XDocument availableTranslationsDoc;

                try
                {
                    // A setting that looks like a translation list but is not well-formed XML
                    // stops the whole translation. The rethrown message lists the element's three
                    // lookup attributes to locate the bad setting.
                    availableTranslationsDoc = XDocument.Parse(techActionsTranslatableItem.Item2);
                }
                catch (Exception ex)
                {
                    var serviceToolAttr = techActionsTranslatableItem.Item1.Attribute("ServiceTool");
                    var viewNameAttr = techActionsTranslatableItem.Item1.Attribute("ViewName");
                    var attributeNameAttr = techActionsTranslatableItem.Item1.Attribute("AttributeName");

                    throw new Exception(string.Format("Part of Technician's configuration XML is invalid. Application was not able to parse following setting as XML: {0}{1}{2}{3}{4}{5}"
                        , Environment.NewLine, serviceToolAttr, Environment.NewLine, viewNameAttr, Environment.NewLine, attributeNameAttr), ex);
                }

                // Entries for either language are ordered preferred-first. For example, with
                // preferred "de" and default "en" and entries for both, the "de" entry wins. Only
                // the first ordered entry's sibling TranslatedValue is read, so if that entry
                // lacks one the result is null even when the other language has a value.
                string value = availableTranslationsDoc.Descendants("LanguageCode")
                    .Select(translation => new { translation = translation, prefered = translation.Value.Equals(preferedLanguage)})
                    .Select(a => new { a = a, @default = a.translation.Value.Equals(defaultLanguage) })
                    .Where(a => a.a.prefered || a.@default).OrderByDescending(a => a.a.prefered).ThenByDescending(a => a.@default)
                    .Select(a => a.a.translation.Parent?.Element("TranslatedValue")?.Value).FirstOrDefault();

                // Replaces the element's whole text content; when neither language is present the
                // element is emptied rather than left unchanged.
                techActionsTranslatableItem.Item1.Value = value ?? "";
            }
        }

        private static void TranslateTranslatableItems(string translationPath, XContainer reportData, Dictionary<string, string> additionalTranslations)
        {
            if (string.IsNullOrWhiteSpace(translationPath) || !File.Exists(translationPath))
                return;

            // This query is lazy and is evaluated once per loop below. Attributes rewritten by the
            // dictionary loop therefore drop out of the file join whenever their new value no
            // longer matches the marker pattern. That is what lets the caller's translations take
            // precedence over the file.
            var translatableElements = reportData.Descendants().Where(element => element.HasAttributes)
                .Select(element => new { element = element, valueAttribute = element.Attribute("Value") })
                .Where(a => a.valueAttribute != null && TranslatableItemMatchRegex.IsMatch(a.valueAttribute.Value))
                .Select(a => new { a = a, keyAttribute = TranslatableItemMatchRegex.Match(a.valueAttribute.Value) })
                .Select(a => new { a = a, keyValue = a.keyAttribute.Groups[TranslationKeyGroupName].Value })
                .Where(a => !string.IsNullOrWhiteSpace(a.keyValue));

            if (additionalTranslations != null && additionalTranslations.Count > 0)
            {
                foreach (var translatableElement in translatableElements.Select(a => new { ValueAttribute = a.a.a.valueAttribute }))
                {
                    // The dictionary is keyed by the full attribute text, such as
                    // "TRANSLATE[Title]", not by the extracted key, so a marker with an occurrence
                    // suffix needs its own entry.
                    if (additionalTranslations.ContainsKey(translatableElement.ValueAttribute.Value))
                    {
                        translatableElement.ValueAttribute.Value = additionalTranslations[translatableElement.ValueAttribute.Value];
                    }
                }
            }

            // Loaded only after the dictionary pass; a malformed file throws here and leaves
            // dictionary replacements already applied.
            XDocument translationDocument = XDocument.Load(translationPath);

            // Each marker key is compared with the name of every element anywhere in the
            // translation document, case-sensitively. If several elements share the name, each is
            // assigned in turn and the last one in document order wins.
            foreach (var x in translatableElements.Join(translationDocument.Descendants(), a => (XName)a.keyValue, translation => translation.Name
                , (a, translation) => new { ValueAttribute = a.a.a.valueAttribute, Translation = translation }))
            {
                // Uses the element's concatenated text content, so nested child text is included
                // in the result.
                x.ValueAttribute.Value = x.Translation.Value;
            }
        }
    }
}
