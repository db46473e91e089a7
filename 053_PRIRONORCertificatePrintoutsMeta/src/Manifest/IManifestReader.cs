using System.IO;
using System.Xml.Linq;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
	/// <summary>
	/// Represents reader of printout package manifest.
	/// </summary>
	public interface IManifestReader
	{
		/// <summary>
		/// Reads the printout package manifest from a stream.
		/// </summary>
		/// <param name="stream">The stream containing the manifest.</param>
		/// <param name="extension">Extension which represents the serialized document format</param>
		/// <returns>
		/// The printout package manifest.
		/// </returns>
		PrintoutManifest ReadManifest(Stream stream, string extension);

		/// <summary>
		/// Reads the printout package manifest from XML document.
		/// </summary>
		/// <param name="document">The XML document containing the manifest.</param>
		/// <returns>
		/// The printout package manifest.
		/// </returns>
		PrintoutManifest ReadManifest(XDocument document);

		/// <summary>
		/// Reads the printout package manifest from JSON document.
		/// </summary>
		/// <param name="document">The JSON document containing the manifest.</param>
		/// <returns>
		/// The printout package manifest.
		/// </returns>
		PrintoutManifest ReadManifest(Newtonsoft.Json.Linq.JObject document);
	}
}
