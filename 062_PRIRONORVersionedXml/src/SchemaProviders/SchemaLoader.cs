/*
 * Base for schema loaders: a subclass opens a stream and passes it to LoadSchemaFromStream, which
 * parses one schema and puts it in a new set.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace PRIRONOR.VersionedXml.SchemaProviders
{
	public abstract class SchemaLoader : IXmlSchemaLoader
	{
		public abstract XmlSchemaSet LoadXmlSchema();

		/// <summary>
		/// XmlResolver = null keeps the reader from resolving external resources, and CloseInput =
		/// false leaves disposing the stream to the caller.
		/// </summary>
		private static readonly XmlReaderSettings SchemaReaderSettings = new XmlReaderSettings {
			XmlResolver = null,
			CloseInput = false 
		};

		protected static XmlSchemaSet LoadSchemaFromStream(Stream stream)
		{
			if (stream == null) throw new ArgumentNullException("stream");

			XmlSchema schema;

			using (var schemaReader = XmlReader.Create(stream, SchemaReaderSettings)) {
				// Any schema error is thrown instead of only being reported.
				schema = XmlSchema.Read(schemaReader, (sender, args) => throw args.Exception);
			};

			var schemas = new XmlSchemaSet();
			schemas.Add(schema);
			return schemas;
		}
	}
}
