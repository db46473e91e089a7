/*
 * Picks the preview generator for a document. When the printout-definition provider finds a
 * definition for the certificate type and data file, the printout-service generator is used;
 * otherwise the Crystal report generator is used. The provider and both generators come in through
 * the constructor and are the only state.
 */
using System;
using DSMServiceDocuments.DocumentGeneration.V2.Impl.Preview;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
    public class DocumentPreviewGeneratorFactory : IDocumentPreviewGeneratorFactory
    {
        private readonly IPrintoutInfoProvider _certPrintoutProcessManager;
        private readonly CrystalDocumentPreviewGenerator _crystalDocumentGenerator;
        private readonly PrintlyDocumentPreviewGenerator _stiDocumentGenerator;

        public DocumentPreviewGeneratorFactory(
            IPrintoutInfoProvider certPrintoutProcessManager,
            CrystalDocumentPreviewGenerator crystalDocumentGenerator,
            PrintlyDocumentPreviewGenerator stiDocumentGenerator)
        {
            _certPrintoutProcessManager = certPrintoutProcessManager;
            _crystalDocumentGenerator = crystalDocumentGenerator;
            _stiDocumentGenerator = stiDocumentGenerator;
        }

        public IDocumentPreviewGenerator CreateGenerator(string xmlDataPath, string certificateType)
        {
            // Null and empty strings are both rejected with ArgumentNullException before the
            // definition lookup runs.
            if (string.IsNullOrEmpty(xmlDataPath))
            {
                throw new ArgumentNullException("xmlDataPath");
            }

            if (string.IsNullOrEmpty(certificateType))
            {
                throw new ArgumentNullException("certificateType");
            }

            // A null lookup result is the only case that falls back to the Crystal generator. The
            // same injected generator instances are returned on every call.
            return _certPrintoutProcessManager.TryFindDefinitionInfo(certificateType, xmlDataPath) != null ?
                _stiDocumentGenerator : _crystalDocumentGenerator;
        }
    }
}
