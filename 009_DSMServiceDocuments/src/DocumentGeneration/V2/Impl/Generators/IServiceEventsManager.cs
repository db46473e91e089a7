namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
    /// <summary>
    /// Records the service event of a created document.
    /// </summary>
    public interface IServiceEventsManager
    {
        void CreateDocumentCreatedServiceEvent(DocumentCreatedServiceEventData eventData);
    }
}
