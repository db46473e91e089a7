using System.IO;
using System.Xml.Serialization;

namespace VALTEMEX.Core.ServiceAssignmentSerialization
{
    /// <summary>
    /// A request to mail the documents of a service assignment: recipient, sender, subject, body, the
    /// sender's sales area and the files to attach.
    /// </summary>
    [XmlRoot("CSAeMailRequest")]
    public class CSAeMailRequest
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(CSAeMailRequest));

        public string EmailId { get; set; }
        public string SendTo { get; set; }
        public string From { get; set; }
        public string Subject { get; set; }
        public string Content { get; set; }
        public string ServiceAssignmentID { get; set; }
        public string ServiceOrderID { get; set; }
        public CSAeMailRequestSenderSalesArea SenderSalesArea { get; set; }
        public CSAeMailRequestFile[] FilesToAttach { get; set; }

        public virtual string Serialize()
        {
            using (var writer = new StringWriter())
            {
                Serializer.Serialize(writer, this);
                return writer.ToString();
            }
        }

        public static CSAeMailRequest Deserialize(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return (CSAeMailRequest)Serializer.Deserialize(reader);
            }
        }
    }

    public class CSAeMailRequestSenderSalesArea
    {
        public string salesOrg { get; set; }
        public string distrChannel { get; set; }
    }

    /// <summary>
    /// One file to attach: its display name, the name it is stored under and its path.
    /// </summary>
    public class CSAeMailRequestFile
    {
        public string SystemName { get; set; }
        public string name { get; set; }
        public string path { get; set; }
    }
}
