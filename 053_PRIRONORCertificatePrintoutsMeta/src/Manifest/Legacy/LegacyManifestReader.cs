/*
 * Reads the unversioned XML manifest format into a PrintoutManifest. The stream overload requires
 * a .xml extension and loads an XDocument. The XDocument overload validates it against an embedded
 * XSD, deserializes it into ServiceDocumentConfiguration and maps it to one certificate per
 * comma-separated report name, each prefixed with LegacyReportPrefix. The schema set and the
 * XmlSerializer are static, built once and shared by every instance. Language conversion failures
 * become ManifesCertificatetLanguageException, and JSON input is refused.
 */
#nullable enable
using System;
using System.Collections.Generic;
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

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.Legacy
{
	/// <summary>
	/// Represents printout manifest reader for the legacy (unversioned and obsolete).
	/// </summary>
	public class LegacyManifestReader : IManifestReader
	{
		/// <summary>
		/// The default store for certificates using this manifest format.
		/// </summary>
		public static readonly CertificateStore DefaultCertificateStore = CertificateStore.Xml;
		/// <summary>
		/// Creating an XmlSerializer for a type is costly, so one instance is reused for every
		/// document.
		/// </summary>
		static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(ServiceDocumentConfiguration));

		/// <summary>
		/// The default contract version associated with this manifest format.
		/// </summary>
		public static readonly SignificantVersion DefaultContractVersion = SignificantVersion.Empty;
		/// <summary>
		/// The XML namespace of manifest schema legacy
		/// </summary>
		public const string LegacyNamespace = "";
		/// <summary>
		/// The report name prefix included in certificate type.
		/// </summary>
		public const string LegacyReportPrefix = "SR-";

		private readonly IEnumConverter<CertificateLanguage> _langConverter;

		private const string XsdAssemblyStreamName = "PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.Legacy.Manifest.xsd";

		/// <summary>
		/// The schema is built once on first access; an exception from ReadSchemaSet is cached and
		/// rethrown on every later use.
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
		            // A null target namespace makes the set use whatever namespace the XSD itself
		            // declares.
		            xsdSchemaSet.Add(null, reader);
		        }
		    }

		    return xsdSchemaSet;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="LegacyManifestReader"/> class.
		/// </summary>
		/// <param name="langConverter">The language converter.</param>
		/// <exception cref="System.ArgumentNullException">langConverter</exception>
		public LegacyManifestReader(IEnumConverter<CertificateLanguage> langConverter)
		{
			_langConverter = langConverter ?? throw new ArgumentNullException(nameof(langConverter));
		}

		/// <inheritdoc />
		public PrintoutManifest ReadManifest(XDocument document)
		{
			if (document == null) throw new ArgumentNullException(nameof(document));

			// The handler rethrows the first validation event, so a document with any schema
			// problem stops here, before deserialization.
			document.Validate(SchemaLazy.Value, (sender, args) => throw args.Exception);

			ServiceDocumentConfiguration configuration;

			using (XmlReader reader = document.CreateReader())
			{
				configuration = (ServiceDocumentConfiguration) XmlSerializer.Deserialize(reader);
			}

			var name = configuration.ServiceDocumentDefinition?.ReportName;
			// When ReportName is blank, the name comes from the UI template file name, trying
			// UITemplate before UITemplateV2. For "UI_Balance.xml" the extension is dropped and
			// "UI_" and "_UI" are removed, giving "Balance".
			if (string.IsNullOrWhiteSpace(name))
			{
				//RAT-15956: file with missing ReportName and report name encoded in the filename
				var fileName = configuration.ServiceDocumentDefinition?.UITemplate?.Value
				            ?? configuration.ServiceDocumentDefinition?.UITemplateV2?.Value;
				var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(fileName);
				if(!string.IsNullOrWhiteSpace(fileNameWithoutExtension))
					name = fileNameWithoutExtension.Replace("UI_", string.Empty).Replace("_UI", string.Empty);
			}

			if (string.IsNullOrWhiteSpace(name))
				throw new ArgumentException(ErrorMessages.XmlMissingCertificateTypes);
		
			// ReportName may list several reports: "A, B" becomes "SR-A" and "SR-B". Empty entries
			// between commas are skipped, and each part is trimmed before the prefix is added.
			var reportNames = name.Split(new [] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => LegacyReportPrefix + x.Trim()).ToArray();

			// ReportVersion wins when it is non-empty; otherwise the Version attribute of
			// ReportTemplate is parsed. The printout version in turn falls back to this result
			// when PrintoutVersion is empty.
			var version = string.IsNullOrEmpty(configuration.ServiceDocumentDefinition.ReportVersion) ? SignificantVersion.Parse(configuration.ServiceDocumentDefinition.ReportTemplate.Version) : SignificantVersion.Parse(configuration.ServiceDocumentDefinition.ReportVersion);
			var printoutVersion = string.IsNullOrEmpty(configuration.ServiceDocumentDefinition.PrintoutVersion) ? version : SignificantVersion.Parse(configuration.ServiceDocumentDefinition.PrintoutVersion);
			var modelName = Path.GetFileName(configuration.ServiceDocumentDefinition?.ReportTemplate?.Value);
			// Translations is used only when it has at least one entry; otherwise
			// CommonTranslations supplies the language list.
			var translations = configuration.Translations?.Any() == true
				? configuration.Translations
				: configuration.CommonTranslations;
			var languages = translations.Select(x => x.Language);

			Log.Debug("Manifest Legacy from stream deserialized: [{@printoutName}].{@printoutVersion}", string.Join(",", reportNames), version);

			// The first report name names the manifest. Every certificate gets the same distinct
			// language set, and language errors report the model version.
			return new PrintoutManifest(
				reportNames.First(),
				reportNames.Select(x => new CertificateInfo(
					x, 
					ConvertLanguages(languages.Distinct(), x, x, (string)version).ToArray()))
					.ToArray(),
				DefaultContractVersion,
				version,
				printoutVersion,
				modelName,
				DefaultCertificateStore
			);
		}

		/// <summary>
		/// This is an iterator, so conversion happens at ToArray inside ReadManifest, once per
		/// report name. Only ArgumentException from the converter is wrapped with the certificate
		/// code and version.
		/// </summary>
		private IEnumerable<CertificateLanguage> ConvertLanguages(IEnumerable<string> strLangs, string certificateCode, string printoutName, string version)
		{
			foreach (var lang in strLangs)
			{
				CertificateLanguage parsed;
				try
				{
					parsed = _langConverter.ConvertToEnum(lang);
				}
				catch (ArgumentException)
				{
					throw new ManifesCertificatetLanguageException(lang, certificateCode, printoutName, version);
				}

				yield return parsed;
			}
		}

		/// <inheritdoc />
		public PrintoutManifest ReadManifest(Stream stream, string extension)
		{
			Log.Debug("Loading manifest legacy from stream");
			if (stream == null) throw new ArgumentNullException(nameof(stream));
			// The comparison ignores case, and the leading dot is required.
			if (!string.Equals(extension, ".xml", StringComparison.OrdinalIgnoreCase))
			{
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.XmlSupported, nameof(LegacyManifestReader)));
			}

			var document = XDocument.Load(stream);
			return ReadManifest(document);
		}

		/// <inheritdoc />
		public PrintoutManifest ReadManifest(Newtonsoft.Json.Linq.JObject document)
		{
			throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.JsonNotSupported, nameof(LegacyManifestReader)));
		}
	}
}
