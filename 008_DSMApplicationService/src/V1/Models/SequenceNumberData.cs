/*
 * Plain data contract pairing an int sequence number with service provider id, territory and tool
 * strings. It has no logic, and all strings start null.
 */
using System.Runtime.Serialization;

namespace DSMApplication.Service.V1.Models
{
    [DataContract]
    public class SequenceNumberData
    {
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public string ServiceProviderId { get; set; }
        [DataMember]
        public string ServiceTerritory { get; set; }
        [DataMember]
        public string ServiceTool { get; set; }

        public SequenceNumberData() { }
    }
}
