/*
 * Localized description of a contract coverage, linked by ContractCoverageCode rather than Code,
 * with both two-letter and three-letter language codes. Its sequence number is a long, matching
 * ContractCoverage.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ContractCoverageLocalization
    {
        [DataMember]
        public string ContractCoverageCode { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public long SequenceNumber { get; set; }

        [DataMember]
        public string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
