/*
 * Looks up the XmlSchemaSet for an XML namespace, either demanding it or testing for it.
 */
using System.Xml.Schema;
using JetBrains.Annotations;

namespace PRIRONOR.VersionedXml
{
	public interface IXmlSchemaProvider
	{
		[NotNull]
		XmlSchemaSet GetSchema([NotNull]string xmlNamespace);

		bool TryGetSchema([CanBeNull]string xmlNamespace, [CanBeNull]out XmlSchemaSet schemaSet);
	}
}
