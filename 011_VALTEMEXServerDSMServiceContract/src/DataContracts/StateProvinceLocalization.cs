/*
 * Gives one state or province Description in one language, naming the country by CountryCode and
 * the language by a three-letter code. StateProvince names its country under Country instead.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class StateProvinceLocalization
    {
        [DataMember]
        public string CountryCode { get; set; }
        [DataMember]
        public bool Deleted { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
        [DataMember]
        public string StateProvinceCode { get; set; }
        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
