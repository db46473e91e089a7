using System.Xml.Schema;
using JetBrains.Annotations;

namespace PRIRONOR.VersionedXml.SchemaProviders
{
	/// <summary>
	/// Implementations must return a schema set or throw, never null.
	/// </summary>
	public interface IXmlSchemaLoader
	{
		[NotNull]
		XmlSchemaSet LoadXmlSchema();
	}
}
