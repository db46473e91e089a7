/*
 * Describes one state or province by Code within a Country, with a Description and an int
 * SequenceNumber. Unlike its localization, it has no Deleted flag.
 */
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class StateProvince
    {
        [DataMember]
        public string Code { get; set; }
        [DataMember]
        public string Country { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public int SequenceNumber { get; set; }
    }
}
