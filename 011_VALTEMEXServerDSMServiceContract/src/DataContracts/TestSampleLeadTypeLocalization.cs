/*
 * Gives one lead type's Description in one language, naming the type by the string
 * TestSampleLeadType and the language by both two- and three-letter codes. Apart from that field,
 * it matches TestSampleLeadMaterialLocalization.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class TestSampleLeadTypeLocalization
    {
        [DataMember]
        public bool Deleted { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public string TestSampleLeadType { get; set; }
        [DataMember]
        public string TwoLetterLanguageCode { get; set; }
        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
