/*
 * Pairs one Size string with the material named in TestSampleLeadMaterial, plus a SequenceNumber
 * and a Deleted flag.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class TestSampleLeadMaterialSize
    {
        [DataMember]
        public string Size { get; set; }
        [DataMember]
        public string TestSampleLeadMaterial { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public bool Deleted { get; set; }
    }
}
