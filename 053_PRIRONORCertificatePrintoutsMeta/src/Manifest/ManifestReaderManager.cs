/*
 * Hands manifest reading to a version-specific reader from the factory, keyed by the XML root
 * namespace or, for JSON, by the longest top-level property name. Streams whose extension is .json
 * in any case are parsed as JSON and all others as XML. Every reader taken from the factory is
 * released in a finally block, so it goes back even when reading throws.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Serilog;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
	public class ManifestReaderManager : IManifestReader
	{
		private readonly IManifestReaderFactory _manifestReaderFactory;

		public ManifestReaderManager(IManifestReaderFactory manifestReaderFactory)
		{
			_manifestReaderFactory = manifestReaderFactory ?? throw new ArgumentNullException(nameof(manifestReaderFactory));
		}

		public PrintoutManifest ReadManifest(Stream stream, string extension)
		{
			Log.Debug("Reading manifest from stream");

			try
			{
				// Any other extension, null included, falls through to XML loading; any failure is
				// logged and rethrown unchanged.
				if (string.Equals(extension, ".json", StringComparison.OrdinalIgnoreCase))
				{
					// json content
					using (var reader = new StreamReader(stream))
					using (JsonReader jsonReader = new JsonTextReader(reader))
						return ReadManifest(JObject.Load(jsonReader));
				}
				
				// xml content
				return ReadManifest(XDocument.Load(stream));
			}
			catch (Exception ex)
			{
				Log.Debug(ex, "Error loading manifest xml from stream");
				throw;
			}
		}


		public PrintoutManifest ReadManifest(XDocument document)
		{
			if (document == null)
				throw new ArgumentNullException(nameof(document));

			var root = document.Root;
			if (root == null)
				throw new InvalidOperationException(ErrorMessages.ManifestRootMissing);

			var rootNamespace = root.Name.NamespaceName;

			Log.Debug("Manifest in stream namespace: {rootNamespace}", rootNamespace);

			var manifestReader = _manifestReaderFactory.CreateManifestReader(rootNamespace);
			try
			{
				return manifestReader.ReadManifest(document);
			}
			finally
			{
				_manifestReaderFactory.ReleaseReader(manifestReader);
			}
		}

		public PrintoutManifest ReadManifest(JObject document)
		{
			if (document == null)
				throw new ArgumentNullException(nameof(document));

			var root = document;
			if (root == null)
				throw new InvalidOperationException(ErrorMessages.ManifestRootMissing);

			// With several names of equal length, OrderByDescending keeps their source order, so
			// the first of them wins; First throws when the object has no properties.
			var rootNamespace = root.Children().OfType<JProperty>().Select(c => c.Name).OrderByDescending(c => c.Length).First();

			Log.Debug("Manifest stream longest property: {rootNamespace}", rootNamespace);

			var manifestReader = _manifestReaderFactory.CreateManifestReader(rootNamespace);
			try
			{
				return manifestReader.ReadManifest(document);
			}
			finally
			{
				_manifestReaderFactory.ReleaseReader(manifestReader);
			}
		}
	}
}
