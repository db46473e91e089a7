/*
 * Describes a service sub-type with its code, description and display order. It also carries flags
 * for break-fix, hourly billing, post-paid use and deletion.
 */
#region

using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceSubType
    {
        [DataMember]
        public virtual bool BreakFixEnabled { get; set; }

        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Description { get; set; }

        [DataMember]
        public virtual bool Hourly { get; set; }

        /// <summary>
        /// Order is separate from SequenceNumber; this class does not tie the two together.
        /// </summary>
        [DataMember]
        public virtual int Order { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        /// <summary>
        /// A data member like the rest, so it travels with every sub-type.
        /// </summary>
        [DataMember]
        public virtual bool CanBeAddedToPostPaid { get; set; }
    }
}
