/*
 * Produces the Crystal Reports document for a service document by handing the prepared data set to
 * the shared document-generator utility, together with the paths that select the report
 * definition, the translation file and the configuration folders. Every other generation step is
 * inherited unchanged from ServiceDocumentBase.
 */
using System.Data;
using System.IO;
using DSMUtilities;
using CrystalDecisions.CrystalReports.Engine;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.CrystalReports;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using DSMServiceDocuments.Configuration;

namespace DSMServiceDocuments.DocumentGeneration
{
    /// <summary>
    /// Derived from ServiceDocumentBase.
    /// The class is used to generate CalCert or ServiceReport and navigate Crystal Report data.
    /// </summary>
    internal class DocGenServiceDocument : ServiceDocumentBase
    {
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inputServiceDocumentFile">Service document file.</param>
        /// <param name="isSapEnabled">Flag to know wether sap is enabled or not</param>
        public DocGenServiceDocument(IServiceDocumentQueue inputServiceDocumentFile, ServiceDocument serviceDocumentDefinition,
            ServiceDocumentConfiguration serviceDocumentConfiguration, bool isSapEnabled)
            : base(inputServiceDocumentFile,
                  serviceDocumentDefinition,
                   serviceDocumentConfiguration,
                   isSapEnabled)
        {
        }

        #endregion Constructors

        /// <summary>
        /// Called with the filled data set, the report type name and the chosen translation, and
        /// returns the engine's ReportDocument directly.
        /// </summary>
        protected override ReportDocument CreateCrystalReportDocument(DataSet data,
                                                                        string reportType,
                                                                        ReportTranslation selectedLanguage)
        {
            // The translation file is found in the report configuration directory by the
            // language's FileName. Two configuration folders are passed: the subfolder named after
            // reportType first, then the shared docgenerator folder. For reportType "CalCert" the
            // list is the folder's CalCert subfolder followed by the folder itself.
            return CrystalReportBaseUtility.CreateCrystalReportDocGenerator(ServiceDocumentConfiguration.CrystalReportFileDefinitionPath,
                System.IO.Path.Combine(this.ServiceDocumentConfiguration.ReportConfigurationDirectory, selectedLanguage.FileName),
                data,
                    new[]
                {
                    Path.Combine(ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath, reportType),
                    ServiceDocumentsCommonConstants.ServicedocDocgeneratorConfigFolderPath
                },
                selectedLanguage.Language,
                false);
        }
    }
}
