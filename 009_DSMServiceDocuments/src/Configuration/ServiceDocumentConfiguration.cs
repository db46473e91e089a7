/*
 * Loads one report's configuration from the manifest XML in its configuration directory. The
 * transformation file name is read first, whenever a manifest exists. When the queue has a file
 * path and the printout info provider finds a definition, that definition alone supplies the
 * translations. Otherwise, a loaded manifest supplies the multiple-device flag, the UI pages from
 * the UI template file, the report and document templates, the translations and the data and
 * schema file names. The path properties join the configuration directory with these names.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Castle.Core.Logging;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using Microsoft.Practices.ServiceLocation;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace DSMServiceDocuments.Configuration
{
    public class ServiceDocumentConfiguration
    {
        public IServiceDocumentQueue DocumentQueue { get; }

        string _crystalReportTemplateFileName;

        List<ReportTranslation> _translations;
        string _dataFileName;

        string _schemaFileName;
        string _outputDataSchemaFileName;
        string _transformFileName;

        bool _allowMultipleDevices;
        List<DeviceServiceDetailUIPage> _deviceServiceDetailUIPages;
        List<ReportMasterDetailUIPage> _reportMasterDetailUIPages;

        string _reportType;
        /// <summary>
        /// Set only when the queue has a file path and the provider finds a definition; when set,
        /// the manifest's other settings are not read.
        /// </summary>
        public CertificatePrintoutInfo? PrintoutInfo{get; private set;}

        private ILogger _logger;

        /// <summary>
        /// In the printout-info case each entry has only a report code and language, and FileName
        /// stays null.
        /// </summary>
        public List<ReportTranslation> AvailableTranslations
        {
            get { return _translations; }
            private set { _translations = value; }
        }

        public string DataFileName
        {
            get { return _dataFileName; }
            private set {_dataFileName = value;}
        }

        public string SchemaFileName
        {
            get { return _schemaFileName; }
            private set { _schemaFileName = value; }
        }

        public string OutputDataSchemaFileName
        {
            get { return _outputDataSchemaFileName; }
            set { _outputDataSchemaFileName = value; }
        }

        public string TransformFileName
        {
            get { return _transformFileName; }
            set { _transformFileName = value; }
        }

        public string CrystalReportTemplateFileName
        {
            get { return _crystalReportTemplateFileName; }
            private set { _crystalReportTemplateFileName = value; }
        }

        public bool AllowMultipleDevices
        {
            get { return _allowMultipleDevices; }
            private set { _allowMultipleDevices = value; }
        }

        public List<DeviceServiceDetailUIPage> DeviceServiceDetailUIPages
        {
            get { return _deviceServiceDetailUIPages; }
            private set { _deviceServiceDetailUIPages = value; }
        }

        public List<ReportMasterDetailUIPage> ReportMasterDetailUIPages
        {
            get { return _reportMasterDetailUIPages; }
            private set { _reportMasterDetailUIPages = value; }
        }

        [XmlIgnore]
        public string ReportType
        {
            get { return _reportType; }
        }

        [XmlIgnore]
        public string ReportConfigurationDirectory
        {
            get;
        }


        [XmlIgnore]
        public bool? IsDocGeneratorConfiguration
        {
            get;
        }

        [XmlIgnore]
        public bool TransformInputFile
        {
            // True when a non-blank transformation file name was read from the manifest.
            get { return !string.IsNullOrWhiteSpace(TransformFileName); }
        }

        [XmlIgnore]
        public string SchemaFilePath
        {
            // Path.Combine throws if SchemaFileName was never set, as when the manifest lacks
            // ReportData/SchemaFile or the printout-info branch was taken; the other path
            // properties behave the same way.
            get { return Path.Combine(ReportConfigurationDirectory, SchemaFileName); }
        }

        [XmlIgnore]
        public string TransformationFilePath
        {
            get
            {
                // Returns null instead of combining when there is no transformation file.
                if (!TransformInputFile)
                    return null;

                return Path.Combine(ReportConfigurationDirectory, TransformFileName);
            }
        }

        [XmlIgnore]
        public string OutputSchemaFilePath
        {
            get { return Path.Combine(ReportConfigurationDirectory, OutputDataSchemaFileName); }
        }

        [XmlIgnore]
        public string CrystalReportFileDefinitionPath
        {
            get { return Path.Combine(ReportConfigurationDirectory, CrystalReportTemplateFileName); }
        }

        public ServiceDocumentConfiguration(IServiceDocumentQueue documentQueue, string manifestFileName,
            string serviceDocConfigDirectory, string reportType, bool? isDocGeneratorConfiguration = null)
        {
            DocumentQueue = documentQueue;
            _logger = ServiceLocator.Current.GetInstance<ILogger>();
            _reportType = reportType;
            IsDocGeneratorConfiguration = isDocGeneratorConfiguration;
            ReportConfigurationDirectory = serviceDocConfigDirectory;
            string manifestFilePath = Path.Combine(serviceDocConfigDirectory, manifestFileName);

            XmlDocument xmlDoc = new XmlDocument();
            if (File.Exists(manifestFilePath))
            {
                xmlDoc.Load(manifestFilePath);

                // Read before the branch below, so the transformation file is known whichever
                // branch supplies the rest.
                XmlNode node = xmlDoc.SelectSingleNode("//ReportData/TranformationFile");
                if (node != null)
                    TransformFileName = node.InnerText;
            }
            else
            {
                // A missing manifest is only logged; xmlDoc stays empty, so its FirstChild is null
                // and the manifest branch below is skipped.
                _logger.Warn("Cannot find manifest for report " + reportType + ". Missing file: " + manifestFilePath);
            }

            var provider = ServiceLocator.Current.GetInstance<IPrintoutInfoProvider>();

            // The lookup is tried only with a non-empty queue file path; otherwise PrintoutInfo
            // stays null.
            if (!string.IsNullOrEmpty(documentQueue.FilePath))
            {
                this.PrintoutInfo = provider.TryFindDefinitionInfo(reportType, documentQueue.FilePath);
            }

            if (this.PrintoutInfo.HasValue)
            {
                // One translation per supported language, with the report type as code and no file
                // name.
                this.AvailableTranslations = PrintoutInfo.Value.SupportedLanguages.Select(l => new ReportTranslation{ReportCode = ReportType, Language = l.ToString()}).ToList();                
            }
            else if (xmlDoc?.FirstChild != null)
            {
                // Reloads this report's translations from its configuration directory before the
                // manifest settings are read.
                DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.ReloadReportTranslation(serviceDocConfigDirectory, reportType);
                // The element must exist and hold "true" or "false" (case-insensitive), or this
                // throws.
                AllowMultipleDevices =
                    bool.Parse(xmlDoc.SelectSingleNode("//ServiceDocumentDefinition/AllowMultipleDevices").InnerText);

                // UITemplateV2 is preferred over UITemplate; one of the two must exist, or reading
                // InnerText throws.
                var uiMarkupTemplateFileName = (xmlDoc.SelectSingleNode("//ServiceDocumentDefinition/UITemplateV2") ??
                                               xmlDoc.SelectSingleNode("//ServiceDocumentDefinition/UITemplate")).InnerText;

                LoadUIMarkupPages(serviceDocConfigDirectory, uiMarkupTemplateFileName);

                // The ReportTemplate element is required in this branch; DocumentTemplate below is
                // optional.
                CrystalReportTemplateFileName =
                    xmlDoc.SelectSingleNode("//ServiceDocumentDefinition/ReportTemplate").InnerText;

                var documentTemplateFileName =
                    xmlDoc.SelectSingleNode("//ServiceDocumentDefinition/DocumentTemplate");

                if (documentTemplateFileName != null)
                    DocumentTemplate = documentTemplateFileName.InnerText;

                // Each TranslationFile element must carry a Language attribute, and its text is
                // the file name.
                XmlNodeList nodeList = xmlDoc.SelectNodes("//Translations/TranslationFile");
                AvailableTranslations = new List<ReportTranslation>();

                foreach (XmlNode translationFile in nodeList)
                {
                    AvailableTranslations.Add(new ReportTranslation
                    {
                        Language = translationFile.Attributes["Language"].Value,
                        FileName = translationFile.InnerText,
                        ReportCode = reportType
                    });
                }

                // The data, schema and output schema names are optional and stay null when their
                // elements are absent.
                XmlNode dataFile = xmlDoc.SelectSingleNode("//ReportData/DataFile");
                if (dataFile != null)
                    DataFileName = dataFile.InnerText;

                XmlNode xsdData = xmlDoc.SelectSingleNode("//ReportData/SchemaFile");
                if (xsdData != null)
                    SchemaFileName = xsdData.InnerText;

                XmlNode outputXsdData = xmlDoc.SelectSingleNode("//ReportData/OutputSchemaFile");
                if (outputXsdData != null)
                    OutputDataSchemaFileName = outputXsdData.InnerText;
            }
        }

        public string DocumentTemplate { get; set; }

        /// <summary>
        /// Builds both page lists from Page elements in document order, each needing a Title
        /// attribute and holding its markup as text. A missing section gives an empty list, and a
        /// missing template file throws.
        /// </summary>
        private void LoadUIMarkupPages(string serviceDocConfigDirectory, string uiTemplateFileName)
        {
            var uiTemplateFilePath = Path.Combine(serviceDocConfigDirectory, uiTemplateFileName);
            
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.Load(uiTemplateFilePath);

            XmlNodeList nodeList = xmlDoc.SelectNodes("//DeviceServiceDataUI/Page");
            DeviceServiceDetailUIPages = new List<DeviceServiceDetailUIPage>();
            foreach (XmlNode node in nodeList)
            {
                DeviceServiceDetailUIPages.Add(new DeviceServiceDetailUIPage()
                {
                    Title = node.Attributes["Title"].Value,
                    XamlMarkup = node.InnerText
                });
            }

            XmlNodeList nodeListReports = xmlDoc.SelectNodes("//ReportMasterDetailUI/Page");
            ReportMasterDetailUIPages = new List<ReportMasterDetailUIPage>();
            foreach (XmlNode node in nodeListReports)
            {
                ReportMasterDetailUIPages.Add(new ReportMasterDetailUIPage()
                {
                    Title = node.Attributes["Title"].Value,
                    XamlMarkup = node.InnerText
                });
            }
        }
    }
}
