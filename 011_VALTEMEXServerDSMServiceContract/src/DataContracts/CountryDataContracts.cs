/*
 * A country entry and its localized description; the localization is joined by CountryCode and a
 * three-letter language code.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Has no Deleted member, unlike CountryLocalization below.
    /// </summary>
    [DataContract]
    public class Country
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }
    }

    /// <summary>
    /// Carries a Deleted flag and a sequence number next to the country code and language code.
    /// </summary>
    [DataContract]
    public class CountryLocalization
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
        public string ThreeLetterLanguageCode { get; set; }
    }
}
