/*
 * Reads V3 certificate printout manifests: stream to XDocument, validation against the V3 XSD
 * embedded in the assembly, XmlSerializer into the generated Manifest, then a PrintoutManifest
 * with CertificateLanguage values. Unlike V2, the certificate store comes from the document's
 * StorageType instead of a fixed default. Only .xml streams are accepted, and JSON input is always
 * refused.
 */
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
using Newtonsoft.Json.Linq;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V3
{
	public class V3ManifestReader : IManifestReader
	{
		public const string V3Namespace = "http://mt.com/em/CertificatePrintoutManifest/V3";


		private static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(Manifest));

		private readonly IEnumConverter<CertificateLanguage> _langConverter;

		/// <summary>
		/// Built lazily on first validation and shared across instances; only one thread runs
		/// ReadSchemaSet, and a failure there, such as the missing embedded resource, is cached and
		/// rethrown on every later validation.
		/// </summary>
		private static readonly Lazy<XmlSchemaSet> SchemaLazy = new Lazy<XmlSchemaSet>(ReadSchemaSet, LazyThreadSafetyMode.ExecutionAndPublication);

		private const string XsdAssemblyStreamName = "PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V3.Manifest.xsd";

		private static XmlSchemaSet ReadSchemaSet()
		{
			var set = new XmlSchemaSet();

			using (var s = Assembly.GetExecutingAssembly().GetManifestResourceStream(XsdAssemblyStreamName))
			{
				if (s == null)
					throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.MissingEmbeddedResource, XsdAssemblyStreamName));
				using (var reader = XmlReader.Create(s))
					// ReSharper disable once AssignNullToNotNullAttribute
					set.Add(null, reader);
			}

			return set;
		}


		public V3ManifestReader(IEnumConverter<CertificateLanguage> langConverter)
		{
			_langConverter = langConverter ?? throw new ArgumentNullException(nameof(langConverter));
		}


		/// <summary>
		/// Every validation event, warnings included, throws from the handler, so only schema-valid
		/// documents are deserialized; an absent or empty CertificateTypes list is then rejected.
		/// </summary>
		public PrintoutManifest ReadManifest(XDocument document)
		{
			if (document == null)
				throw new ArgumentNullException(nameof(document));

			//  validate xml
			document.Validate(SchemaLazy.Value, (sender, args) => { throw args.Exception; });

			Manifest manifest;
			using (var reader = document.CreateReader())
				manifest = (Manifest)XmlSerializer.Deserialize(reader);

			if (manifest.CertificateTypes == null || manifest.CertificateTypes.Length == 0)
				throw new ArgumentException(ErrorMessages.XmlMissingCertificateTypes);

			Log.Debug("Manifest V3 from stream deserialized: {@printoutName}.{@printoutVersion}", manifest.Name, manifest.PrintoutVersion);

			// Repeated language strings are removed before conversion, and ToArray runs the
			// conversion immediately, so an unknown language fails here rather than later.
			return new PrintoutManifest(manifest.Name, manifest.CertificateTypes.Select(x => new CertificateInfo(x.code,
				ConvertLanguages(x.languages.Distinct(),
					x.code,
					manifest.Name,
					manifest.PrintoutVersion)
					.ToArray()))
				.ToArray(),
				manifest.ContractVersion,
				manifest.ModelVersion,
				manifest.PrintoutVersion,
				manifest.EntryAssemblyName,
				manifest.StorageType);
		}


		/// <summary>
		/// Each string is converted as it is enumerated; an ArgumentException from the converter is
		/// replaced by a ManifesCertificatetLanguageException naming the language, certificate
		/// code, printout name and version.
		/// </summary>
		private IEnumerable<CertificateLanguage> ConvertLanguages(IEnumerable<string> strLanguages, string certificateCode, string printoutName, string version)
		{
			foreach (string lang in strLanguages)
			{
				CertificateLanguage enumValue;
				try
				{
					enumValue = _langConverter.ConvertToEnum(lang);
				}
				catch (ArgumentException)
				{
					throw new ManifesCertificatetLanguageException(lang, certificateCode, printoutName, version);
				}
				yield return enumValue;
			}
		}


		public PrintoutManifest ReadManifest(Stream stream, string extension)
		{
			Log.Debug("Loading manifest V3 from stream");
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));

			// Matches .xml in any case; a null or other extension throws before the stream is
			// read.
			if (!string.Equals(extension, ".xml", StringComparison.OrdinalIgnoreCase))
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.XmlSupported, nameof(V3ManifestReader)));

			// ReSharper disable once AssignNullToNotNullAttribute
			var doc = XDocument.Load(stream);
			return ReadManifest(doc);
		}
		public PrintoutManifest ReadManifest(JObject document)
		{
			throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.JsonNotSupported, nameof(V3ManifestReader)));
		}
	}
}
