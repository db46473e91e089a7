using System.IO;
using System.Xml;
using DSMServiceDocuments.Configuration;
using System.Collections.Generic;

namespace DocGenerator.Core.Model
{
    /// <summary>
    /// Reads a service document manifest (XML) from the config directory and exposes the report
    /// template, translation and data file names it lists. If the manifest file does not exist,
    /// every property stays null, including AvailableTranslations.
    /// </summary>
    public class ServiceDocumentConfig
    {
        private string _reportType;
        public ServiceDocumentConfig(string manifestFileName, string serviceDocConfigDirectory, string reportType)
        {
            _reportType = reportType;

            string filepath = Path.Combine(serviceDocConfigDirectory, manifestFileName);

            if (File.Exists(filepath))
            {
                XmlDocument serviceDocConfigData = new XmlDocument();
                serviceDocConfigData.Load(filepath);

                if (serviceDocConfigData.SelectSingleNode("//ServiceDocumentDefinition/UITemplateV2") == null)
                    serviceDocConfigData.SelectSingleNode("//ServiceDocumentDefinition/UITemplate");

                // The manifest must contain a ReportTemplate node. If it is missing, InnerText is
                // read on null and the constructor throws.
                CrystalReportTemplateFileName = serviceDocConfigData.SelectSingleNode("//ServiceDocumentDefinition/ReportTemplate").InnerText;

                // Each TranslationFile element needs a Language attribute, or the attribute access
                // throws. An empty Translations section leaves an empty list, not null.
                var transElements = serviceDocConfigData.SelectNodes("//Translations/TranslationFile");
                AvailableTranslations = new List<ReportTranslation>();
                foreach (XmlNode element in transElements)
                {
                    ReportTranslation translation = new ReportTranslation();
                    translation.Language = element.Attributes["Language"].Value;
                    translation.FileName = element.InnerText;
                    AvailableTranslations.Add(translation);
                }

                // The data, schema, output schema and transform file names are optional. A missing
                // node leaves that property null, and PrintPreview skips the transform when its
                // name is null or empty.
                XmlNode dataFile = serviceDocConfigData.SelectSingleNode("//ReportData/DataFile");
                if (dataFile != null)
                    this.DataFileName = dataFile.InnerText;

                XmlNode schemaFile = serviceDocConfigData.SelectSingleNode("//ReportData/SchemaFile");
                if (schemaFile != null)
                    this.SchemaFileName = schemaFile.InnerText;

                XmlNode outputSchemaFile = serviceDocConfigData.SelectSingleNode("//ReportData/OutputSchemaFile");
                if (outputSchemaFile != null)
                    this.OutputDataSchemaFileName = outputSchemaFile.InnerText;

                XmlNode transForm = serviceDocConfigData.SelectSingleNode("//ReportData/TranformationFile");
                if (transForm != null)
                    this.TransformFileName = transForm.InnerText;
            }
        }

        /// <summary>
        /// Gets or sets the data filename.
        /// </summary>
        /// <value>
        /// The data filename.
        /// </value>
        public string DataFileName { get; set; }

        /// <summary>
        /// Gets or sets the schema filename.
        /// </summary>
        /// <value>
        /// The schema filename.
        /// </value>
        public string SchemaFileName { get; set; }

        /// <summary>
        /// Gets or sets the name of the output data schema file.
        /// </summary>
        /// <value>
        /// The name of the output data schema file.
        /// </value>
        public string OutputDataSchemaFileName { get; set; }
        /// <summary>
        /// Gets or sets the transform filename.
        /// </summary>
        /// <value>
        /// The transform filename.
        /// </value>
        public string TransformFileName { get; set; }

        public List<ReportTranslation> AvailableTranslations { get; set; }

        /// <summary>
        /// Gets the name of the crystal report template file.
        /// </summary>
        /// <value>
        /// The name of the crystal report template file.
        /// </value>
        public string CrystalReportTemplateFileName
        {
            get;
            private set;
        }
    }
}
