using System;

namespace PRIRONOR.VersionedXml.Windsor
{
	/// <summary>
	/// Names under which the schema loader of a namespace and the reader/writer of a model for a namespace are registered.
	/// </summary>
	internal static class ComponentNames
	{
		public static string SchemaLoader(string xmlNamespace)
		{
			return "VersionedXml.SchemaLoader:" + xmlNamespace;
		}

		public static string ReaderWriter(Type modelType, string xmlNamespace)
		{
			return "VersionedXml.ReaderWriter:" + modelType.FullName + ":" + xmlNamespace;
		}
	}
}
