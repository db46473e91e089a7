/*
 * Describes a reason for changing a service sub-status by code and description, with a deletion
 * flag and a sequence number. It is marked for both data-contract and [Serializable]
 * serialization.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ServiceSubStatusChangeReason
    {
        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }
    }
}
