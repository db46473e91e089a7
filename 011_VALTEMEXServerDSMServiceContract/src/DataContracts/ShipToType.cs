/*
 * Describes a ship-to type by code and description, with a deletion flag and a sequence number.
 * Both data-contract and [Serializable] serialization apply.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ShipToType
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
