/*
 * Reads the namespaced XML manifest format into a PrintoutManifest tagged with contract version
 * 2.2.0. The stream overload requires a .xml extension and loads an XDocument. The XDocument
 * overload validates it against an embedded XSD and deserializes it into the Manifest type. Names,
 * versions and the model name come straight from manifest fields, with no prefix or fallback. A
 * manifest may hold several certificate types, each with its own languages. The schema set and the
 * serializer are static and shared, and JSON input is refused.
 */
#nullable enable
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.ValueMap.EnumConverting;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V1
{
	/// <summary>
	/// Represents printout manifest reader for V1 (contract version 2.2.0).
	/// </summary>
	public class V1ManifestReader : IManifestReader
	{
		/// <summary>
		/// The default contract version associated with this manifest format.
		/// </summary>
		public static readonly SignificantVersion DefaultContractVersion = (SignificantVersion)"2.2.0";
		/// <summary>
		/// The default store for certificates using this manifest format.
		/// </summary>
		public static readonly CertificateStore DefaultCertificateStore = CertificateStore.Xml;
		/// <summary>
		/// The XML namespace of manifest schema V1 (second version).
		/// </summary>
		public const string V1Namespace = "http://mt.com/em/CertificatePrintoutManifest/V1";

		private readonly IEnumConverter<CertificateLanguage> _langConverter;

		/// <summary>
		/// One serializer for the Manifest type is built once and shared by every instance.
		/// </summary>
		static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(Manifest));

		private const string XsdAssemblyStreamName = "PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V1.Manifest.xsd";

		/// <summary>
		/// The schema is loaded once on first access, with thread-safe initialization.
		/// </summary>
		private static readonly Lazy<XmlSchemaSet> SchemaLazy = new Lazy<XmlSchemaSet>(ReadSchemaSet, LazyThreadSafetyMode.ExecutionAndPublication);

		private static XmlSchemaSet ReadSchemaSet()
		{
		    var xsdSchemaSet = new XmlSchemaSet();
		    using (Stream xsdStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(XsdAssemblyStreamName))
		    {
		        if (xsdStream == null)
		        {
		            throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.MissingEmbeddedResource, XsdAssemblyStreamName));
		        }

		        using (var reader = XmlReader.Create(xsdStream))
		        {
		            xsdSchemaSet.Add(null, reader);
		        }
		    }

		    return xsdSchemaSet;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="V1ManifestReader"/> class.
		/// </summary>
		/// <param name="langConverter">The language converter.</param>
		/// <exception cref="System.ArgumentNullException">langConverter</exception>
		public V1ManifestReader(IEnumConverter<CertificateLanguage> langConverter)
		{
			_langConverter = langConverter ?? throw new ArgumentNullException(nameof(langConverter));
		}

		/// <inheritdoc />
		public PrintoutManifest ReadManifest(XDocument document)
		{
			if (document == null) throw new ArgumentNullException(nameof(document));

			// The first validation event is rethrown, so a document that breaks the schema never
			// reaches deserialization.
			document.Validate(SchemaLazy.Value, (sender, args) => throw args.Exception);

			Manifest manifest;

			using (XmlReader reader = document.CreateReader())
			{
				manifest =  (Manifest)XmlSerializer.Deserialize(reader);
			}

			// A null or empty CertificateTypes array is rejected, so every returned manifest lists
			// at least one certificate.
			if(manifest.CertificateTypes == null || manifest.CertificateTypes.Length == 0)
				throw new ArgumentException(ErrorMessages.XmlMissingCertificateTypes);

			Log.Debug("Manifest V1 from stream deserialized: {@printoutName}.{@printoutVersion}",
				manifest.Name,
				manifest.PrintoutVersion);

			// Languages are deduplicated per certificate and converted directly, so any exception
			// from ConvertToEnum propagates unchanged. The model and printout versions are cast
			// from their strings, and EntryAssemblyName serves as the model name.
			return new PrintoutManifest(
				manifest.Name,
				manifest.CertificateTypes.Select(x => new CertificateInfo(
					x.code,
					x.languages
						.Distinct()
						.Select(lang => _langConverter.ConvertToEnum(lang))
						.ToArray()))
					.ToArray(),
				DefaultContractVersion,
				(SignificantVersion)manifest.ModelVersion,
				(SignificantVersion)manifest.PrintoutVersion,
				manifest.EntryAssemblyName,
				DefaultCertificateStore
			);
		}

		/// <inheritdoc />
		public PrintoutManifest ReadManifest(Stream stream, string extension)
		{
			Log.Debug("Loading manifest V1 from stream");
			if (stream == null) throw new ArgumentNullException(nameof(stream));
			// The comparison ignores case, so ".XML" is accepted.
			if (!string.Equals(extension, ".xml", StringComparison.OrdinalIgnoreCase))
			{
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.XmlSupported, nameof(V1ManifestReader)));
			}

			var document = XDocument.Load(stream);
			return ReadManifest(document);
		}

		/// <inheritdoc />
		public PrintoutManifest ReadManifest(Newtonsoft.Json.Linq.JObject document)
		{
			throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.JsonNotSupported, nameof(V1ManifestReader)));
		}
	}
}
