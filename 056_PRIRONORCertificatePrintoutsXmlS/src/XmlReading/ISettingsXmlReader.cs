using System.Xml.Linq;

namespace PRIRONOR.CertificatePrintouts.XmlSettings.XmlReading
{
    /// <summary>
    /// Reader of settings XDocument for a user specified by <see cref="technicianId"/>
    /// </summary>
    public interface ISettingsXmlReader
    {
        /// <summary>
        /// The caching decorator and the direct reader are both registered under this interface.
        /// </summary>
        XDocument ReadTechnicianSettings(string technicianId);
    }
}
