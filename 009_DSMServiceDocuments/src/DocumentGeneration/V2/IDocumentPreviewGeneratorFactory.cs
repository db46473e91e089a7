namespace DSMServiceDocuments.DocumentGeneration.V2
{
    /// <summary>
    /// Chooses the preview generator for a document's data file.
    /// </summary>
    public interface IDocumentPreviewGeneratorFactory
    {
        IDocumentPreviewGenerator CreateGenerator(string xmlDataPath, string certificateType);
    }
}
