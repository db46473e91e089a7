/*
 * Loads a schema from a file path given at construction. Each call to LoadXmlSchema opens the file
 * read-only and hands the stream to SchemaLoader to be parsed.
 */
using System;
using System.IO;
using JetBrains.Annotations;

namespace PRIRONOR.VersionedXml.SchemaProviders
{
	public class FileSchemaLoader : SchemaLoader
	{
		private readonly string _schemaFileLocation;

		public FileSchemaLoader([NotNull] string schemaFileLocation)
		{
			// An empty path is rejected the same way as null.
			if (string.IsNullOrEmpty(schemaFileLocation)) throw new ArgumentNullException("schemaFileLocation");

			_schemaFileLocation = schemaFileLocation;
		}

		public override System.Xml.Schema.XmlSchemaSet LoadXmlSchema()
		{
			using (var schemaFileStream = new FileStream(_schemaFileLocation, FileMode.Open, FileAccess.Read))
			{
				return LoadSchemaFromStream(schemaFileStream);
			}
		}
	}
}
