namespace DSMServiceDocuments.DocumentGeneration.V2
{
    /// <summary>
    /// Writes a preview (unsigned) PDF of a document.
    /// </summary>
    public interface IDocumentPreviewGenerator
    {
        void GeneratePreview(CreatePreviewRequest request);
    }
}
