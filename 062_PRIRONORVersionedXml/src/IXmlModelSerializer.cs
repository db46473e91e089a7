/*
 * Writes a TModel as XML to an XmlWriter or a Stream, or returns the XML as a string, indented by
 * default.
 */
using System.IO;
using System.Xml;
using JetBrains.Annotations;

namespace PRIRONOR.VersionedXml
{
	public interface IXmlModelSerializer<in TModel> where TModel : class
	{
		void WriteToXml([NotNull] TModel model, [NotNull] XmlWriter writer);

		void WriteToXml([NotNull] TModel model, [NotNull] Stream stream);

		[NotNull]
		string WriteToXml([NotNull] TModel model, bool indent = true);
	}
}
