/*
 * Renders a preview PDF through the printout service. The request is validated and the certificate
 * language is read from the original data file. The service is then called in preview mode with
 * the document type's system name, that file as input and the temporary PDF path as output.
 * Failures are logged and rethrown.
 */
using System;
using Castle.Core.Logging;
using BELDAVIK.Printout.Printly;
using PRIRONOR.Certificates.Metadata;
using DSMUtilities;
using VALTEMEX.Service.Proxy;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Preview
{
    public class PrintlyDocumentPreviewGenerator : IDocumentPreviewGenerator
    {
        private readonly IRequestValidator<CreatePreviewRequest> _createPreviewRequestValidator;
        private readonly ICertificateLanguageRetriever _languageRetriever;
        private readonly IPrintlyService _printlyService;

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public PrintlyDocumentPreviewGenerator(IRequestValidator<CreatePreviewRequest> createPreviewRequestValidator,
            ICertificateLanguageRetriever languageRetriever, IPrintlyService printlyService)
        {
            _createPreviewRequestValidator = createPreviewRequestValidator;
            _languageRetriever = languageRetriever;
            _printlyService = printlyService;
        }

        public void GeneratePreview(CreatePreviewRequest request)
        {
            _createPreviewRequestValidator.ValidateRequest(request);

            // This log line runs before the path check, so it can record an empty path for a
            // request that is then rejected.
            Logger.Info("Generating preview using Stimulsoft printouts for " + request.ServiceDocumentQueue.OriginalDataFilePath);

            // There is no fallback to the data file path here, because both the language and the
            // printout input are read from the original file.
            if (string.IsNullOrWhiteSpace(request.ServiceDocumentQueue.OriginalDataFilePath))
            {
                throw new ArgumentException("Original Xml document path missing.");
            }

            var language = _languageRetriever.ReadCertificateLanguage(request.ServiceDocumentQueue.OriginalDataFilePath);
            try
            {
                // The certificate type comes from the queue entry's document type system name, not
                // from a printout definition lookup.
                _printlyService.GeneratePrintout(new PrintlyArguments
                {
                    CertificateType = request.ServiceDocumentQueue.ServiceDocumentType.SystemName,
                    TechnicianId = Utilities.ConfigurationData.UserName,
                    InputPath = request.ServiceDocumentQueue.OriginalDataFilePath,
                    OutputPath = request.PdfTempPath,
                    Language = language,
                    Preview = true
                });

                Logger.Info("Preview using Stimulsoft printouts for " + request.ServiceDocumentQueue.OriginalDataFilePath + " generated.");
            }
            catch (Exception e)
            {
                Logger.Error("Error generating Stimulsoft printout preview", e);
                throw;
            }
        }
    } // class
}
