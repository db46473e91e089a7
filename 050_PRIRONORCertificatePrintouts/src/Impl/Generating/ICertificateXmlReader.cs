/*
 * Contract for obtaining a certificate document's model version from an XmlReader.
 */
using System.Xml;
using PRIRONOR.CertificatePrintouts.MetaInfo;

namespace PRIRONOR.CertificatePrintouts.Impl.Generating
{
    public interface ICertificateXmlReader
    {
        SignificantVersion ReadModelVersion(XmlReader reader);
    }
}
