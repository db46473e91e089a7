/*
 * Generates and prints service documents through the printouts manager instead of building a
 * Crystal report in this class. Generate prepares the output document and header data, sends them
 * as a CreateDocumentRequest, and keeps the returned GenerateReportResult. GeneratedReportFilePath
 * and the unsigned print path both read that result, so Generate must run first. Printing without
 * the technician signature rebuilds the header, asks a preview generator for a signature-free PDF
 * from the stored data file, and sends it to the printer. Translations are extended with one
 * procedure statement chosen by matching the selected language.
 */
using System.Collections.Generic;
using System.IO;
using Castle.Core.Logging;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using DSMUtilities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Reporting.Core.ServiceDocuments;
using Microsoft.Practices.ServiceLocation;
using DSMServiceDocuments.Configuration;
using DSMServiceDocuments.CrystalReport;
using DSMServiceDocuments.DocumentGeneration.V2;

namespace DSMServiceDocuments.DocumentGeneration
{
    internal class MiraCalPlusServiceDocument : ServiceDocumentBase
    {
        public MiraCalPlusServiceDocument(IServiceDocumentQueue inputServiceDocumentFile, ServiceDocument serviceDocumentDefinition, ServiceDocumentConfiguration serviceDocumentConfiguration, bool isSapEnabled)
            : base(inputServiceDocumentFile, serviceDocumentDefinition, serviceDocumentConfiguration, isSapEnabled)
        {
            // Resolved from the service locator during construction, so the locator must be able
            // to supply an ILogger whenever an instance is created.
            Logger = ServiceLocator.Current.GetInstance<ILogger>();
        }

        public override string GeneratedReportFilePath
        {
            // Null until Generate has stored a result; after that, the PDF path reported by the
            // printouts manager.
            get { return GenerateResult?.PdfPath; }
            // Assigned values are discarded, so the path always comes from GenerateResult.
            protected set { }
        }

        /// <summary>
        /// Each Generate call overwrites this with a new result; the unsigned print method refuses
        /// to run while it is null.
        /// </summary>
        protected GenerateReportResult GenerateResult { get; set; }

        public ILogger Logger { get; }

        public override void Generate(string userName, GenerationConfiguration configuration,
            ExportFormatType formatType)
        {
            // userName and formatType are not used; the manager produces the document without
            // showing a print dialog.
            GenerateServiceReport(configuration, false);
        }

        private void GenerateServiceReport(GenerationConfiguration configuration,
            bool showPrintDialog)
        {
            // The output document must exist before header data is loaded into it and before it is
            // placed in the request.
            InitializeOutputServiceDocument();
            // Uses the queue entry's own provider number when the configuration marks providers as
            // document-specific, otherwise the configured number. For example, configured 100 and
            // document 200 with the flag set gives 200.
            LoadDataForReportHeader(
                configuration.IsDocumentSpecificServiceProvider
                    ? InputServiceDocumentFile.ServiceProviderNumber
                    : configuration.ServiceProviderNumber, configuration.Language.Language);

            var manager = ServiceLocator.Current.GetInstance<IPrintoutsManager>();

            var requestData = new CreateDocumentRequest()
            {
                SelectedLanguage = configuration.Language.Language,
                ServiceDocument = ServiceDocumentDefinition,
                ServiceDocumentConfiguration = ServiceDocumentConfiguration,
                ServiceDocumentData = OutputServiceDocument,
                ServiceDocumentQueue = InputServiceDocumentFile,
                ShowPrintDialog = showPrintDialog
            };

            // The result carries the PDF path and the data file paths that later printing reads.
            GenerateResult = manager.CreateNewDocument(requestData);
        }

        public override void PrintGeneratedDocumentWithoutTechnicianSignature(string printerName, string userName,
            GenerationConfiguration configuration, ExportFormatType fileFormatType)
        {
            // The preview needs the data file recorded by an earlier Generate call.
            if (GenerateResult == null)
            {
                throw new System.NullReferenceException(
                    @"Document was not generated yet. Please use one of Generate methods before calling this method");
            }

            // Rebuilds the output document and header data in the same order as
            // GenerateServiceReport.
            InitializeOutputServiceDocument();

            LoadDataForReportHeader(
                configuration.IsDocumentSpecificServiceProvider
                    ? InputServiceDocumentFile.ServiceProviderNumber
                    : configuration.ServiceProviderNumber, configuration.Language.Language);

            // Prefers the original data file when the result recorded one, otherwise the current
            // data file.
            var dataFilePath = GenerateResult.OriginalDataFilePath ?? GenerateResult.DataFilePath;
            // The generator is chosen by the data file path and the document type's system name.
            var generator = ServiceLocator.Current.GetInstance<IDocumentPreviewGeneratorFactory>()
                .CreateGenerator(dataFilePath, InputServiceDocumentFile.ServiceDocumentType.SystemName);

            // GetTempFileName creates an empty file to reserve a unique name. The PDF is written
            // to that name plus ".pdf", and the reserved file itself is deleted in finally.
            var tempFilePath = Path.GetTempFileName();
            var pdfPath = tempFilePath + ".pdf";

            try
            {
                generator.GeneratePreview(new CreatePreviewRequest()
                {
                    ServiceDocumentQueue = InputServiceDocumentFile,
                    IncludeSignature = false,
                    PdfTempPath = pdfPath
                });

                PrintGeneratedDocument(pdfPath, printerName);

                File.Delete(pdfPath);
            }
            catch (System.Exception ex)
            {
                // Errors from the preview, printing or deletion are logged and not rethrown; the
                // method then returns normally.
                Logger.Error("PrintGeneratedDocumentWithoutTechnicianSignature error", ex);
            }
            finally
            {
                File.Delete(tempFilePath);
            }
        }

        protected override Dictionary<string, string> CreateAdditionalTranslationsDictionary(string userName,
            string selectedLanguage)
        {
            // Supplies the extra translations built by GetVSCAProcedures, which hold at most one
            // entry.
            return GetVSCAProcedures(userName, selectedLanguage);
        }

        protected override bool ApplyPreparedServiceDocumentData(PrepareDataDocumentResult dataPreparationResult)
        {
            // A false result from the base step returns here without touching ReportRoot.
            if (!base.ApplyPreparedServiceDocumentData(dataPreparationResult))
            {
                return false;
            }

            // Keeps a root already set by the base step and only falls back to the prepared
            // document when none exists.
            if (OutputServiceDocument.ReportRoot == null)
            {
                OutputServiceDocument.ReportRoot = dataPreparationResult.Document;
            }

            return true;
        }

        // Include VSCA procedures translation
        private Dictionary<string, string> GetVSCAProcedures(string userName, string selectedLanguage)
        {
            // Each pair maps a setting whose value is compared with the language to a setting
            // holding the output text. Both settings are read from the user's "Vehicle Scale
            // Settings" view.
            var translation = new Dictionary<string, string>();

            var vSCAProceduresTranslations = new Dictionary<string, string>();
            vSCAProceduresTranslations.Add("Setting10.1", "Setting10.2");
            vSCAProceduresTranslations.Add("Setting11.1", "Setting11.2");
            vSCAProceduresTranslations.Add("Setting12.1", "Setting12.2");

            // Pairs are checked in insertion order, and the first whose language value equals
            // selectedLanguage (case-sensitive) wins. With no match the dictionary stays empty.
            foreach (var procedure in vSCAProceduresTranslations)
            {
                var language = Utilities.GetViewAttributeFromDrm(userName, ServiceTools.DSM, "Vehicle Scale Settings", procedure.Key);
                var output = Utilities.GetViewAttributeFromDrm(userName, ServiceTools.DSM, "Vehicle Scale Settings", procedure.Value);

                if (!string.IsNullOrWhiteSpace(language) && !string.IsNullOrEmpty(procedure.Value) && language.Equals(selectedLanguage))
                {
                    // The break stops a second match from adding the same key again, which
                    // Dictionary.Add would reject with an exception.
                    translation.Add(@"Translate[TranslatedProcedureStatement]", output);
                    break;
                }
            }

            return translation;
        }
    }
}
