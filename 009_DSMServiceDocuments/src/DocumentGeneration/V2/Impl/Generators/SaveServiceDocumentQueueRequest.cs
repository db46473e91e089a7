namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
	using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

	/// <summary>
	/// A request to save ServiceDocumentQueue.
	/// </summary>
	public class SaveServiceDocumentQueueRequest
	{
		/// <summary>
		/// The service document queue item.
		/// </summary>
		public IServiceDocumentQueue OriginalServiceDocument { get; set; }
		/// <summary>
		/// The generated printout file path.
		/// </summary>
		public string PdfPath { get; set; }
		/// <summary>
		/// The generated official data file path.
		/// </summary>
		public string DataFilePath { get; set; }
		/// <summary>
		/// The generated unofficial data file path.
		/// </summary>
		public string OriginalDataFilePath { get; set; }
		/// <summary>
		/// The service document type system name.
		/// </summary>
		public string DocumentType { get; set; }
		/// <summary>
		/// The certificate ID. (Optional)
		/// </summary>
		public string DocumentId { get; set; }
	}
}
