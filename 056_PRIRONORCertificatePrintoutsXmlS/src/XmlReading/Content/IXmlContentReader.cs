using System.IO;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading.Content
{
    /// <summary>
    /// Abstraction of how the content is read.
    /// </summary>
    public interface IXmlContentReader
    {
        /// <summary>
        /// Opens a stream with encrypted content for specific <see cref="technicianId"/>
        /// </summary>
        /// <param name="technicianId">User identifier.</param>
        /// <returns></returns>
        Stream ReadXml(string technicianId);
    }
}
