/*
 * Describes one service hierarchy entry by division, model type, business unit, SapId and a
 * level-3 description, with a deletion flag and a sequence number. Every property is a data
 * member.
 */
using System;
using System.Runtime.Serialization;

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ServiceHierarchy
    {
        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Division { get; set; }

        [DataMember]
        public virtual string Level3Description { get; set; }

        [DataMember]
        public virtual string ModelType { get; set; }

        [DataMember]
        public virtual string SapId { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        [DataMember]
        public virtual string ServiceBusinessUnit { get; set; }
    }
}
