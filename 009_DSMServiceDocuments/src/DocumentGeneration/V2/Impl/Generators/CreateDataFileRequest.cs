using System.Xml.Serialization;
using VALTEMEX.Core;
using DSMServiceDocuments.Data;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
	/// <summary>
	/// A request to create a data file with the following properties.
	/// </summary>
	public class CreateDataFileRequest
	{
		/// <summary>
		/// The data document.
		/// </summary>
		public ServiceDocumentData DataDocument { get; set; }
		/// <summary>
		/// The folder path.
		/// </summary>
		public string Folder { get; set; }
		/// <summary>
		/// The file path.
		/// </summary>
		public string FilePath { get; set; }
	}
}
