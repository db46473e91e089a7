/*
 * Writes a TModel as XML into a supplied XmlWriter.
 */
using System.Xml;

namespace PRIRONOR.VersionedXml.Imp.Write
{
	public interface IXmlModelWriter<in TModel>
	{
		void Write(TModel model, XmlWriter writer);
	}
}
