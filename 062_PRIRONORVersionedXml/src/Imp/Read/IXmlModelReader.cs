/*
 * Turns the XML under an XmlReader into a TModel.
 */
using System.Xml;

namespace PRIRONOR.VersionedXml.Imp.Read
{
	public interface IXmlModelReader<out TModel>
	{
		TModel Read(XmlReader externalReader);
	}
}
