using PRIRONOR.Certificates.Metadata;
using Newtonsoft.Json;
using static DSMServiceDocuments.DocumentGeneration.ServiceDocumentBase;
using System;
using System.IO;
using System.Xml;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl.Generators
{
	/// <summary>
	/// Writes a data file required for printouts.
	/// </summary>
	public class PrintoutDataFileWriter : IPrintoutDataFileWriter
	{
		private readonly ICertificateMetadataReader _metadataReader;

		public PrintoutDataFileWriter(ICertificateMetadataReader metadataReader)
		{
			_metadataReader = metadataReader ?? throw new ArgumentNullException("metadataReader");
		}

		/// <summary> 
		/// Serializes an object to a file path.
		/// </summary>
		/// <param name="request">Contains the ServiceDocumentData, folder path, and file path.</param>
		/// <returns>The resulting file path.</returns>
		public string CreateDataFile(CreateDataFileRequest request)
		{
			string filePath = Path.Combine(request.Folder, request.FilePath);

			// The output format is taken from template metadata for this path; any format other
			// than XML or JSON writes no file, yet the path is still returned.
			switch (_metadataReader.GetCertificateDataFormat(filePath)) //write printout data file in correct format from template metadata
			{
				case CertificateDataFormat.Xml:
					var xws = new XmlWriterSettings
					{
						Indent = true,
						ConformanceLevel = ConformanceLevel.Document
					};

					// An empty prefix and namespace keep the serializer from adding the default
					// xsi and xsd namespace declarations to the root element.
					var xsn = new System.Xml.Serialization.XmlSerializerNamespaces();
					xsn.Add("", "");

					using (XmlWriter writer = XmlWriter.Create(filePath, xws))
					{
						ServiceDocumentDataSerializer.Serialize(writer, request.DataDocument, xsn);
					}
					break;
				case CertificateDataFormat.Json:
					// StreamWriter overwrites any existing file at this path, so regenerating
					// under the same document name replaces the earlier data.
					using (StreamWriter file = new StreamWriter(filePath))
					using (JsonWriter jsonWriter = new JsonTextWriter(file))
					{
						ServiceDocumentBase.JsonSerializer.Serialize(jsonWriter, request.DataDocument);
					}
					break;
			}

			return filePath;
		}
	}
}
