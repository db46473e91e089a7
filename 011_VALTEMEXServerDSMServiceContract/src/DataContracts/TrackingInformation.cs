/*
 * Pairs a TrackingNumber with a PartNumber and an IsSynced flag. For WCF, [DataContract] governs
 * which members are written.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class TrackingInformation
    {
        [DataMember]
        public bool IsSynced { get; set; }
        [DataMember]
        public String PartNumber { get; set; }
        [DataMember]
        public String TrackingNumber { get; set; }
    }
}
