namespace DSMServiceDocuments.DocumentGeneration.V2
{
    /// <summary>
    /// Chooses the generator (Crystal or Printly) for a document.
    /// </summary>
    public interface IDocumentGeneratorFactory
    {
        IDocumentGenerator CreateGenerator(CreateDocumentGeneratorParams createParams);
    }
}
