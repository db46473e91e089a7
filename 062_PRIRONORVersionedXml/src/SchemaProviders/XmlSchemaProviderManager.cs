/*
 * Caches one schema set per XML namespace and loads it on the first request through a loader that
 * the factory creates and then gets back. Wrapping each entry in Lazy lets concurrent first
 * requests for the same namespace share a single load. When a namespace has no loader, null is
 * cached for it, so from then on GetSchema throws and TryGetSchema returns false for it.
 */
using System;
using System.Collections.Concurrent;
using System.Xml.Schema;

namespace PRIRONOR.VersionedXml.SchemaProviders
{
	public class XmlSchemaProviderManager : IXmlSchemaProvider
	{
		public XmlSchemaProviderManager(IXmlSchemaLoaderFactory schemaLoaderFactory)
		{
			_schemaLoaderFactory = schemaLoaderFactory ?? throw new ArgumentNullException("schemaLoaderFactory");
		}

		private readonly IXmlSchemaLoaderFactory _schemaLoaderFactory;

		private readonly ConcurrentDictionary<string, Lazy<XmlSchemaSet>> _schemas = new ConcurrentDictionary<string, Lazy<XmlSchemaSet>>();

		public XmlSchemaSet GetSchema(string xmlNamespace)
		{
			if (string.IsNullOrEmpty(xmlNamespace)) throw new ArgumentNullException("xmlNamespace");

			// If the load throws, the Lazy keeps that exception and rethrows it on every later
			// request for this namespace.
			var schema = _schemas
				.GetOrAdd(xmlNamespace, ns => new Lazy<XmlSchemaSet>(() => LoadSchema(ns)))
				.Value;
			if (schema == null)
			{
				throw new ArgumentException("Unable to find schema for namespace " + xmlNamespace);
			}

			return schema;
		}

		public bool TryGetSchema(string xmlNamespace, out XmlSchemaSet schemaSet)
		{
			// A null or empty namespace returns false without touching the cache.
			if (string.IsNullOrEmpty(xmlNamespace)) {
				schemaSet = null;
				return false;
			}

			schemaSet = _schemas
				.GetOrAdd(xmlNamespace, ns => new Lazy<XmlSchemaSet>(() => LoadSchema(ns)))
				.Value;
			return schemaSet != null;
		}

		private XmlSchemaSet LoadSchema(string xmlNamespace)
		{
			var schemaLoader = _schemaLoaderFactory.CreateLoader(xmlNamespace);
			// A null loader means there is no schema for this namespace, and the null is cached
			// the same way a found schema would be.
			if (schemaLoader == null)
			{
				return null;
			}

			try
			{
				return schemaLoader.LoadXmlSchema();
			}
			finally
			{
				// The loader is handed back to the factory whether loading succeeds or throws.
				_schemaLoaderFactory.ReleaseLoader(schemaLoader);
			}
		}
	}
}
