using PRIRONOR.Certificates.Metadata;

namespace DSMServiceDocuments.DocumentGeneration.Printly
{
	/// <summary> Arguments to pass to Printly </summary>
	public class PrintlyArguments
	{
		/// <summary> The Certificate type name </summary>
		public string CertificateType { get; set; }

		/// <summary> The technicians ID </summary>
		public string TechnicianId { get; set; }

		/// <summary> The language of the report </summary>
		public CertificateLanguage Language { get; set; }

		/// <summary> The data input path </summary>
		public string InputPath { get; set; }

		/// <summary> The output data path </summary>
		public string OutputPath { get; set; }

		/// <summary> Whether or not this a preview </summary>
		public bool Preview { get; set; }
	}
}
