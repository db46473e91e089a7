/*
 * Holds the result of preparing a document's data as read-only values. It records the prepared
 * document as an untyped object, whether a transform was applied and optional printout
 * information.
 */
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace DSMServiceDocuments.DocumentGeneration.V2
{
    public class PrepareDataDocumentResult
    {
        /// <summary>
        /// `printoutInfo` may be null, and the property keeps that value unchanged.
        /// </summary>
        public PrepareDataDocumentResult( object document, bool transformApplied, CertificatePrintoutInfo? printoutInfo )
        {
            Document = document;
            TransformApplied = transformApplied;
            PrintoutDefinitionInfo = printoutInfo;
        }

        public object Document { get; }

        public bool TransformApplied { get; }

        public CertificatePrintoutInfo? PrintoutDefinitionInfo { get; }
    }
}
