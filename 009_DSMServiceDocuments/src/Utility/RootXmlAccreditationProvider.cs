using System.Xml;
using DSMServiceDocuments.Data;

namespace DSMServiceDocuments.Utility
{
    /// <summary>
    /// Reads the accreditation from the document's report root XML: the document is accredited when
    /// its Accredidation/ISO17025 value is true.
    /// </summary>
    public class RootXmlAccreditationProvider : IDocumentAccreditationProvider
    {
        public bool IsDocumentAccredited(ServiceDocumentData data)
        {
            var iso17025 = (data?.ReportRoot as XmlNode)?.SelectSingleNode("//Accredidation/ISO17025");
            return iso17025 != null && bool.TryParse(iso17025.InnerText.Trim(), out var accredited) && accredited;
        }
    }
}
