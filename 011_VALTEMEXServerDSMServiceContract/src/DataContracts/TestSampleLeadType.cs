/*
 * Describes one test sample lead type by Code, with Description, SequenceNumber and Deleted. It
 * matches TestSampleLeadMaterial field for field.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class TestSampleLeadType
    {
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public bool Deleted { get; set; }
    }
}
