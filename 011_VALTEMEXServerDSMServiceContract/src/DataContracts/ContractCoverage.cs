/*
 * A coverage code with a description, a deleted flag and a long sequence number. Unlike most
 * contracts here, it carries only DataContract and is not marked Serializable.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System.Runtime.Serialization;

    [DataContract]
    public class ContractCoverage
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public long SequenceNumber { get; set; }
    }
}
