/*
 * A customer location record with five address lines, four name lines, contact data and the
 * service territories assigned to it. Device embeds it twice, as Customer and ProposedCustomer, so
 * changes here alter the Device payload too.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class Customer
    {
        [DataMember]
        public string Address1 { get; set; }

        [DataMember]
        public string Address2 { get; set; }

        [DataMember]
        public string Address3 { get; set; }

        [DataMember]
        public string Address4 { get; set; }

        [DataMember]
        public string Address5 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string Contact { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public string CustomerLocationNumber { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so DataContractSerializer leaves GroupName out and a
        /// deserialized Customer has it null.
        /// </summary>
        public string GroupName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Name2 { get; set; }

        [DataMember]
        public string Name3 { get; set; }

        [DataMember]
        public string Name4 { get; set; }

        [DataMember]
        public string Phone { get; set; }

        [DataMember]
        public string PostalCode { get; set; }

        [DataMember]
        public long SequenceNumber { get; set; }

        /// <summary>
        /// Nullable, unlike SequenceNumber, so a record can be sent with no value here, while
        /// SequenceNumber defaults to zero when absent.
        /// </summary>
        [DataMember]
        public long? ServerId { get; set; }

        [DataMember]
        public string ServiceEmailAddress { get; set; }

        /// <summary>
        /// Has no initializer, so this list is null unless a caller assigns one or the payload
        /// contains it.
        /// </summary>
        [DataMember]
        public IList<ServiceTerritoryData> ServiceProviders { get; set; }

        [DataMember]
        public string StateProvince { get; set; }

        [DataMember]
        public string AccountSiteId { get; set; }
    }
}
