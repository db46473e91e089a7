/*
 * Gives one material's Description in one language, naming the material by the string
 * TestSampleLeadMaterial. The language travels as both a two-letter and a three-letter code, each
 * set separately.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class TestSampleLeadMaterialLocalization
    {
        [DataMember]
        public bool Deleted { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public string TestSampleLeadMaterial { get; set; }
        [DataMember]
        public string TwoLetterLanguageCode { get; set; }
        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
