/*
 * Turns a JSON printout manifest into a PrintoutManifest. The stream overload checks the extension
 * and parses the text into a JObject. The JObject overload validates that object against a schema
 * embedded in the assembly, deserializes it into ServiceDocumentConfiguration and maps it to a
 * single certificate whose code is the short name prefixed with EasyGenReportPrefix. Each language
 * string goes through the injected converter, and a string it rejects becomes a
 * ManifesCertificatetLanguageException naming the certificate and version. The schema is read once
 * and shared by all instances, and XML documents are refused with NotSupportedException.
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
using System.Xml.Linq;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.ValueMap.EnumConverting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.EasyGen
{
	/// <summary>
	/// Represents printout manifest reader for EasyGen report converted certificates. 
	/// </summary>
	public class EasyGenManifestReader : IManifestReader
	{
		/// <summary>
		/// The default contract version associated with this manifest format.
		/// </summary>
		public static readonly SignificantVersion DefaultContractVersion = SignificantVersion.Empty;
		/// <summary>
		/// The default store for certificates using this manifest format.
		/// </summary>
		public static readonly CertificateStore DefaultCertificateStore = CertificateStore.Xlsx;
		/// <summary>
		/// The namespace of manifest schema EasyGen
		/// </summary>
		public const string EasyGenNamespace = "";
		/// <summary>
		/// The report name prefix included in certificate type.
		/// </summary>
		public const string EasyGenReportPrefix = "EG-";
		/// <summary>
		/// The longest property name of the EasyGen manifest.
		/// </summary>
		public const string EasyGenLongestPropertyName = nameof(ServiceDocumentConfiguration.ShortName);

		/// <summary>
		/// Maps manifest language strings to CertificateLanguage; it is set once in the constructor
		/// and is never null afterwards.
		/// </summary>
		private readonly IEnumConverter<CertificateLanguage> _langConverter;

		private const string SchemaAssemblyStreamName = "PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.EasyGen.Manifest.json";

		/// <summary>
		/// The schema is built on first use with thread-safe one-time initialization. In this Lazy
		/// mode an exception from ReadSchemaSet is cached, so a missing resource makes every later
		/// validation throw that same error.
		/// </summary>
		private static readonly Lazy<JSchema> SchemaLazy = new Lazy<JSchema>(ReadSchemaSet, LazyThreadSafetyMode.ExecutionAndPublication);

		private static JSchema ReadSchemaSet()
		{
			using (var  schemaStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(SchemaAssemblyStreamName))
			{
				if (schemaStream == null)
				{
					throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.MissingEmbeddedResource, SchemaAssemblyStreamName));
				}

				using var sReader = new StreamReader(schemaStream);
				using var jReader = new JsonTextReader(sReader);
				return JSchema.Load(jReader);
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EasyGenManifestReader"/> class.
		/// </summary>
		/// <param name="langConverter">The language converter.</param>
		/// <exception cref="System.ArgumentNullException">langConverter</exception>
		public EasyGenManifestReader(IEnumConverter<CertificateLanguage> langConverter)
		{
			_langConverter = langConverter ?? throw new ArgumentNullException(nameof(langConverter));
		}

		/// <inheritdoc />
		public PrintoutManifest ReadManifest(JObject document)
		{
			if (document is null) throw new ArgumentNullException(nameof(document));

			// IsValid collects every schema error instead of stopping at the first one, so all the
			// messages are joined into one exception, one per line.
			document.IsValid(SchemaLazy.Value, out IList<ValidationError> errors);
			if (errors.Any())
			{
				throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.InvalidJson, string.Join(Environment.NewLine, errors.Select(x => x.Message))));
			}

			var manifest = document.ToObject<ServiceDocumentConfiguration>();

			var shortName = manifest?.ShortName;

			if (string.IsNullOrWhiteSpace(shortName))
				throw new ArgumentException(ErrorMessages.XmlMissingCertificateTypes);

			var version = SignificantVersion.Parse(manifest?.Version);
			var modelName = Path.GetFileName(manifest?.FileName);

			// A missing or empty Language array falls back to the single code "ENU", and
			// duplicates are dropped before conversion.
			var languages = manifest?.Language?.Length > 0 ? manifest?.Language : new[] { "ENU" };

			// For example, ShortName "Cal" yields "EG-Cal", which is used as the manifest name,
			// the certificate code and the printout name.
			var entityName = EasyGenReportPrefix + shortName;

			Log.Debug("Manifest EasyGen from stream deserialized: {@printoutName}.{@printoutVersion}",
				entityName,
				version);

			// The manifest always carries exactly one certificate, and the same parsed version is
			// passed as both the model version and the printout version.
			return new PrintoutManifest(
				entityName,
				new [] { new CertificateInfo(entityName, ConvertLanguages(
					languages.Distinct(), 
					entityName,
					entityName, 
					(string)version).ToArray()) },
				DefaultContractVersion,
				version,
				version,
				modelName,
				DefaultCertificateStore
			);
		}

		/// <summary>
		/// This is an iterator, so conversion runs only when ToArray in ReadManifest enumerates it,
		/// and a bad code fails while the manifest is being built. Only ArgumentException is
		/// translated; other converter exceptions pass through unchanged.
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
			Log.Debug("Loading manifest EasyGen from stream");
			if (stream == null) throw new ArgumentNullException(nameof(stream));
			// The comparison ignores case, so ".JSON" passes, but the leading dot is required.
			if (!string.Equals(extension, ".json", StringComparison.OrdinalIgnoreCase))
			{
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.JsonSupported, nameof(EasyGenManifestReader)));
			}

			// Disposing the StreamReader also closes the stream the caller passed in.
			using var reader = new StreamReader(stream);
			using var jReader = new JsonTextReader(reader);
			var load = JObject.Load(jReader, new JsonLoadSettings() { CommentHandling = CommentHandling.Ignore, LineInfoHandling = LineInfoHandling.Ignore });
			return ReadManifest(load);
		}

		/// <inheritdoc />
		public PrintoutManifest ReadManifest(XDocument document)
		{
			throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.XmlNotSupported, nameof(EasyGenManifestReader)));
		}
	}
}
