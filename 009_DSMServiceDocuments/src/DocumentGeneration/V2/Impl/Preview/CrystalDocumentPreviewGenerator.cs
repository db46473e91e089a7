/*
 * Generates a report preview through the Crystal report path. It validates the request and reads
 * the certificate language from the queued data. It then passes the queue entry, the signature
 * flag, the temporary PDF path and the language in string form to the shared report generator.
 */
using CrystalDecisions.CrystalReports.Engine;
using DSMServiceDocuments.CrystalReport;
using PRIRONOR.ValueMap.EnumConverting;
using PRIRONOR.Certificates.Metadata;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Preview
{
    public class CrystalDocumentPreviewGenerator : IDocumentPreviewGenerator
    {
        private readonly IRequestValidator<CreatePreviewRequest> _previewRequestValidator;
        private readonly ICertificateLanguageRetriever _languageRetreiver;
        private readonly IEnumConverter<CertificateLanguage> _converter;

        public CrystalDocumentPreviewGenerator(IRequestValidator<CreatePreviewRequest> previewRequestValidator,
            ICertificateLanguageRetriever languageRetreiver, IEnumConverter<CertificateLanguage> converter)
        {
            _previewRequestValidator = previewRequestValidator;
            _languageRetreiver = languageRetreiver;
            _converter = converter;
        }

        /// <summary>
        /// Method to generate crystal report preview.
        /// </summary>
        /// <param name="request">The request.</param>
        public void GeneratePreview(CreatePreviewRequest request)
        {
            _previewRequestValidator.ValidateRequest(request);

            // The original data file is preferred. A null, empty or whitespace original path falls
            // back to the data file path.
            var language = _languageRetreiver.ReadCertificateLanguage(
                string.IsNullOrWhiteSpace(request.ServiceDocumentQueue.OriginalDataFilePath)
                    ? request.ServiceDocumentQueue.DataFilePath
                    : request.ServiceDocumentQueue.OriginalDataFilePath);

            // The report generator takes the language as a string, so the enum value from the
            // retriever is passed through the converter first.
            ServiceDocumentReportGenerator.GenerateReportFromDataFile(request.ServiceDocumentQueue,
                request.IncludeSignature, request.PdfTempPath, _converter.ConvertToString(language));
        }
    } // class
}
