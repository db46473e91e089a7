/*
 * Describes a sales organization tied to a service provider, with its code, name, common name,
 * address, business group and two document names. It also carries a server id, a deletion flag and
 * a sequence number, and is both a data contract and [Serializable].
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [Serializable]
    [DataContract]
    public class ServiceSalesOrgData
    {
        /// <summary>
        /// A numeric server-side key, separate from the string Code.
        /// </summary>
        [DataMember]
        public virtual long SalesOrgServerId { get; set; }

        [DataMember]
        public virtual string Code { get; set; }

        [DataMember]
        public virtual string CoverPageDoc { get; set; }

        [DataMember]
        public virtual string CsaDoc { get; set; }

        [DataMember]
        public virtual bool Deleted { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual int SequenceNumber { get; set; }

        /// <summary>
        /// Links to the provider by its string id.
        /// </summary>
        [DataMember]
        public virtual string ServiceProviderId { get; set; }

        [DataMember]
        public virtual string SalesOrgCommonName { get; set; }

        [DataMember]
        public virtual string ServiceProviderBusinessGroup { get; set; }

        [DataMember]
        public virtual string Address { get; set; }
    }
}
