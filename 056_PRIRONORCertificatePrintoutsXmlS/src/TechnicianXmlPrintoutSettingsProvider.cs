/*
 * Answers a typed setting lookup for one user. GetSettingValue loads that user's settings document
 * through ISettingsXmlReader, picks a source by collection name, and passes the string it finds to
 * StringDataConverter. "Application" is computed rather than read, "UserDetails" reads children of
 * /DRM/UserDetails, and any other name selects a View element under
 * /DRM/ApplicationSettings/Application. A missing collection or setting throws ArgumentException.
 */
using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.XPath;
using PRIRONOR.CertificatePrintouts.Common.Facade;
using PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.XmlSettings
{
    // ReSharper disable once InconsistentNaming

    /// <summary>
    /// Provider of contract printout settings based on Xml and User Id
    /// </summary>
    public class TechnicianXmlPrintoutSettingsProvider : IContractPrintoutSettingsProvider
    {
        private readonly ISettingsXmlReader _settingsXmlReader;

        public TechnicianXmlPrintoutSettingsProvider(ISettingsXmlReader settingsXmlReader)
        {
            _settingsXmlReader = settingsXmlReader ?? throw new System.ArgumentNullException(nameof(settingsXmlReader));
        }

        public T GetSettingValue<T>(string settingCollection, string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            Log.Debug("Getting value of {settingName} from collection {settingCollection} for user {@userIdentity}", settingName, settingCollection, userIdentity);

            if (userIdentity == null)
            {
                throw new ArgumentNullException(nameof(userIdentity));
            }

            if (string.IsNullOrEmpty(settingName))
            {
                throw new ArgumentNullException(nameof(settingName));
            }

            // The document is loaded before the switch, so even an "Application" lookup needs a
            // readable settings source for the user.
            var xmlDocument = _settingsXmlReader.ReadTechnicianSettings(userIdentity.UserId);

            string valueString;
            switch (settingCollection)
            {
                case "Application":
                    valueString = GetAppValue(settingName);
                    break;
                case "UserDetails":
                    valueString = GetUserDetail(xmlDocument, settingName, userIdentity);
                    break;
                default:
                    valueString = GetAppSettingValue(xmlDocument, settingCollection, settingName);
                    break;
            }

            return StringDataConverter.ConvertValue<T>(valueString);
        }

        private static string GetUserDetail(XContainer settings, string settingName, IContractPrintoutUserIdentity userIdentity)
        {
            // Element on the document matches only a root named DRM. The null-conditional chain
            // turns a missing root, UserDetails or detail element into the same not-found error.
            XContainer drmElement = settings.Element("DRM");
            XContainer userDetailsElement = drmElement?.Element("UserDetails");

            var detailElement = userDetailsElement?.Element(settingName);

            if (detailElement == null)
            {
                throw new ArgumentException($"Setting {settingName} not found in view UserDetails.");
            }

            // This check runs after the existence check, so the element must still exist. For a
            // preview identity, SignatureFile yields null, which ConvertValue returns as null for
            // string. The name test here ignores case, while the element lookup above does not.
            if (string.Equals("SignatureFile", settingName, StringComparison.OrdinalIgnoreCase) && userIdentity is PreviewTechnicianIdentity)
            {
                return null;
            }

            return detailElement.Value;
        }

        private static string GetAppValue(string settingName)
        {
            // Only this exact, case-sensitive name is supported.
            if (settingName == "ExecutingApplicationName")
            {
                return AppNameFormatter.AppName;
            }

            throw new ArgumentException($"Unknown setting {settingName}");
        }

        private static string GetAppSettingValue(XContainer document, string settingCollection, string settingName)
        {
            // The children of every Application element whose local name starts with "View" (in
            // any case, e.g. ViewPrint) are scanned in document order. The first one whose Name
            // attribute equals settingCollection exactly wins. The XPath uses unprefixed names, so
            // elements in an XML namespace are not matched.
            var filteredAppSettings =
                document.XPathSelectElements("/DRM/ApplicationSettings/Application")
                    .SelectMany(x => x.Elements().Where(n => n.Name.LocalName.StartsWith("View", StringComparison.CurrentCultureIgnoreCase)))
                    .FirstOrDefault(x => x.Attribute("Name")?.Value == settingCollection);

            if (filteredAppSettings == null)
            {
                throw new ArgumentException($"Setting collection {settingCollection} not found.");
            }

            // Only direct children are searched. Value concatenates all descendant text.
            var settingNode = filteredAppSettings.Element(settingName);
            if (settingNode == null)
            {
                throw new ArgumentException($"Setting {settingName} not found.");
            }

            return settingNode.Value;
        }
    }
}
