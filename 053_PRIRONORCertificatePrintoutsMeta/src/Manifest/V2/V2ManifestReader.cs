/*
 * Reads V2 certificate printout manifests from XML. It validates the document against an XSD
 * embedded in the assembly, deserializes it into the generated Manifest type and maps that to a
 * PrintoutManifest, converting language strings to CertificateLanguage values. V2 documents carry
 * no storage type, so every result gets CertificateStore.Xml. Stream input needs a .xml extension,
 * and JSON input is always refused.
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

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V2
{
	public class V2ManifestReader : IManifestReader
	{
		public const string V2Namespace = "http://mt.com/em/CertificatePrintoutManifest/V2";

		public static readonly CertificateStore DefaultCertificateStore = CertificateStore.Xml;


		private static readonly XmlSerializer XmlSerializer = new XmlSerializer(typeof(Manifest));

		private readonly IEnumConverter<CertificateLanguage> _langConverter;

		/// <summary>
		/// The schema set is built once, on first use, and shared by all instances;
		/// ExecutionAndPublication lets only one thread run ReadSchemaSet, and an exception from it
		/// is cached and rethrown on each later access.
		/// </summary>
		private static readonly Lazy<XmlSchemaSet> SchemaLazy = new Lazy<XmlSchemaSet>(ReadSchemaSet, LazyThreadSafetyMode.ExecutionAndPublication);

		private const string XsdAssemblyStreamName = "PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V2.Manifest.xsd";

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


		public V2ManifestReader(IEnumConverter<CertificateLanguage> langConverter)
		{
			_langConverter = langConverter ?? throw new ArgumentNullException(nameof(langConverter));
		}


		/// <summary>
		/// The handler throws on every validation event, warnings included, so a document that
		/// breaks the schema never reaches deserialization; an absent or empty CertificateTypes
		/// list is rejected after deserializing.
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

			Log.Debug("Manifest V2 from stream deserialized: {@printoutName}.{@printoutVersion}", manifest.Name, manifest.PrintoutVersion);

			// Distinct drops repeated language strings before conversion, and ToArray forces the
			// lazy ConvertLanguages, so an unknown language throws while the manifest is built.
			return new PrintoutManifest(manifest.Name, manifest.CertificateTypes.Select(x => new CertificateInfo(x.code,
				ConvertLanguages(x.languages.Distinct(), x.code, manifest.Name, manifest.PrintoutVersion).
				ToArray())).
				ToArray(),
				manifest.ContractVersion,
				manifest.ModelVersion,
				manifest.PrintoutVersion,
				manifest.EntryAssemblyName,
				DefaultCertificateStore);
		}


		/// <summary>
		/// Converts each string only as it is enumerated; an ArgumentException from the converter
		/// becomes a ManifesCertificatetLanguageException carrying the language, certificate code,
		/// printout name and version.
		/// </summary>
		private IEnumerable<CertificateLanguage> ConvertLanguages(IEnumerable<string> strLangs, string certificateCode, string printoutName, string version)
		{
			foreach (var lang in strLangs)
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
			Log.Debug("Loading manifest V2 from stream");
			if (stream == null)
				throw new ArgumentNullException(nameof(stream));

			// The comparison ignores case, so ".XML" passes, while a null extension fails like any
			// other value.
			if (!string.Equals(extension, ".xml", StringComparison.OrdinalIgnoreCase))
				throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.XmlSupported, nameof(V2ManifestReader)));

			// ReSharper disable once AssignNullToNotNullAttribute
			var doc = XDocument.Load(stream);
			return ReadManifest(doc);
		}
		public PrintoutManifest ReadManifest(JObject document)
		{
			throw new NotSupportedException(string.Format(CultureInfo.CurrentCulture, ErrorMessages.JsonNotSupported, nameof(V2ManifestReader)));
		}
	}
}
