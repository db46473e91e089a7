namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
	/// <summary>
	/// Saves a generated document's queue entry.
	/// </summary>
	public interface IServiceDocumentQueueWriter
	{
		void SaveServiceDocumentQueue(SaveServiceDocumentQueueRequest request);
	}
}
