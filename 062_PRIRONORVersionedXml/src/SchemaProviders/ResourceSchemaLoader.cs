/*
 * Loads a schema from a resource embedded in an assembly. The assembly is given either directly or
 * as the assembly that defines a given type. The resource name must match the manifest resource
 * name exactly. The stream is parsed by SchemaLoader and is disposed afterwards.
 */
using System;
using System.IO;
using System.Reflection;
using JetBrains.Annotations;

namespace PRIRONOR.VersionedXml.SchemaProviders
{
	public class ResourceSchemaLoader : SchemaLoader
	{
		private readonly string _resourceSchemaLocation;
		private readonly Assembly _resourceAssembly;

		public ResourceSchemaLoader([NotNull] string resourceSchemaLocation, [NotNull] Type assemblyType)
		{
			if (string.IsNullOrEmpty(resourceSchemaLocation)) throw new ArgumentNullException("resourceSchemaLocation");
			if (assemblyType == null) throw new ArgumentNullException("assemblyType");

			_resourceSchemaLocation = resourceSchemaLocation;
			// Only the type's assembly is kept, and the type itself is not used again.
			_resourceAssembly = assemblyType.Assembly;
		}

		public ResourceSchemaLoader([NotNull] string resourceSchemaLocation, [NotNull] Assembly assembly)
		{
			if (string.IsNullOrEmpty(resourceSchemaLocation)) throw new ArgumentNullException("resourceSchemaLocation");

			_resourceSchemaLocation = resourceSchemaLocation;
			_resourceAssembly = assembly ?? throw new ArgumentNullException("assembly");
		}

		public override System.Xml.Schema.XmlSchemaSet LoadXmlSchema()
		{
			using (Stream schemaFileStream = _resourceAssembly.GetManifestResourceStream(_resourceSchemaLocation)) {
				// GetManifestResourceStream returns null for an unknown name, which is turned into
				// an error naming both the resource and the assembly.
				if (schemaFileStream == null) {
					throw new InvalidOperationException("Unable to find resource " + _resourceSchemaLocation + " in assembly " + _resourceAssembly.FullName);
				}
				return LoadSchemaFromStream(schemaFileStream);
			}
		}
	}
}
