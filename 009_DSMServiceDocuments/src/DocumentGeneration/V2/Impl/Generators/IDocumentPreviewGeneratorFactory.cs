namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
    /// <summary>
    /// Chooses the preview generator for a document's data file.
    /// </summary>
    public interface IDocumentPreviewGeneratorFactory
    {
        IDocumentPreviewGenerator CreateGenerator(string xmlDataPath, string certificateType);
    }
}
