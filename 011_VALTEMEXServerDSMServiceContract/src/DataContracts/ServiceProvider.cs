/*
 * Describes a service provider: contact address, language settings, status flags and an optional
 * parent provider. Because Parent is itself a ServiceProvider, providers form a chain. Serializing
 * a provider also writes each non-null ancestor.
 */
#region

using System;
using System.Runtime.Serialization;

#endregion

namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    [DataContract]
    public class ServiceProvider
    {
        [DataMember]
        public virtual string Address1 { get; set; }

        [DataMember]
        public virtual string Address2 { get; set; }

        [DataMember]
        public virtual bool AutoConnectOnStartup { get; set; }

        [DataMember]
        public virtual DateTime ChangeDate { get; set; }

        [DataMember]
        public virtual string City { get; set; }

        [DataMember]
        public virtual string Country { get; set; }

        /// <summary>
        /// Stored as an int id, not as a reference to an object.
        /// </summary>
        [DataMember]
        public virtual int CreatorAdminId { get; set; }

        /// <summary>
        /// Kept apart from the Language string; this class does nothing to keep the two in step.
        /// </summary>
        [DataMember]
        public virtual string DefaultThreeLetterLanguageCode { get; set; }

        /// <summary>
        /// A long with no unit stated in this class.
        /// </summary>
        [DataMember]
        public virtual long Expiration { get; set; }

        [DataMember]
        public virtual bool IsDirectTechnician { get; set; }

        /// <summary>
        /// IsDisabled, IsPending and IsRejected are separate booleans, so nothing here stops more
        /// than one being true at once.
        /// </summary>
        [DataMember]
        public virtual bool IsDisabled { get; set; }

        [DataMember]
        public virtual bool IsPending { get; set; }

        [DataMember]
        public virtual bool IsRejected { get; set; }

        [DataMember]
        public virtual string Language { get; set; }

        [DataMember]
        public virtual string Name { get; set; }

        [DataMember]
        public virtual bool NonSynerexUser { get; set; }

        [DataMember]
        public virtual string Number { get; set; }

        [DataMember]
        public virtual string OpportunityEmailRecipient { get; set; }

        /// <summary>
        /// Null marks a provider with no parent, which ends the chain.
        /// </summary>
        [DataMember]
        public virtual ServiceProvider Parent { get; set; }

        [DataMember]
        public virtual string Phone { get; set; }

        [DataMember]
        public virtual string PostalCode { get; set; }

        [DataMember]
        public virtual string StateProvince { get; set; }
    }
}
