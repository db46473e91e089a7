/*
 * Reads a TModel back from XML given as a string, an XmlReader or a Stream.
 */
using System.IO;
using System.Xml;
using JetBrains.Annotations;

namespace PRIRONOR.VersionedXml
{
	public interface IXmlModelDeserializer<out TModel>
		where TModel : class
	{
		[NotNull]
		TModel ReadFromXml([NotNull] string xmlString);

		[NotNull]
		TModel ReadFromXml([NotNull] XmlReader reader);
		
		[NotNull]
		TModel ReadFromXml([NotNull] Stream stream);
	}
}
