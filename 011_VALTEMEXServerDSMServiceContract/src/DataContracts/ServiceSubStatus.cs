/*
 * Describes one service sub-status with its name, priority, SAPZCode and flags for completed,
 * serviced and deleted.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceSubStatus
    {
        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual bool IsCompleted { get; set; }

        [DataMember]
        public virtual bool IsServiced { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        /// <summary>
        /// A plain int; the class sets no range on it.
        /// </summary>
        [DataMember]
        public virtual int Priority { get; set; }

        [DataMember]
        public virtual string SAPZCode { get; set; }

        /// <summary>
        /// A long here, while most sibling contracts use int for SequenceNumber.
        /// </summary>
        [DataMember]
        public virtual long SequenceNumber { get; set; }
    }
}
