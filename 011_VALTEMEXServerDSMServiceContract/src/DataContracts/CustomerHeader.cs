/*
 * Slim customer shapes: a header with id, location number, name and address lines; a pairing of a
 * customer server id with a service provider and territory; and a signature reason with its
 * localization.
 */
namespace VALTEMEX.Server.DSM.Service.Contracts.DataContracts
{
    using System;
    using System.Runtime.Serialization;

    [Serializable]
    [DataContract]
    public class CustomerHeader
    {
        /// <summary>
        /// CustomerId is an int, whereas CustomerServiceTerritoryData.CustomerServerId below is a
        /// long.
        /// </summary>
        [DataMember]
        public int CustomerId { get; set; }

        [DataMember]
        public string CustomerLocationNumber { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string StreetAddress { get; set; }

        [DataMember]
        public string StreetAddress2 { get; set; }

        [DataMember]
        public string City { get; set; }

        [DataMember]
        public string StateProvince { get; set; }

        [DataMember]
        public string PostalCode { get; set; }
    }

    /// <summary>
    /// Links one customer, by its long server id, to one service provider id and one territory.
    /// Unlike CustomerHeader, it is not marked Serializable.
    /// </summary>
    [DataContract]
    public class CustomerServiceTerritoryData
    {
        [DataMember]
        public long CustomerServerId { get; set; }

        [DataMember]
        public string ServiceProviderId { get; set; }

        [DataMember]
        public string ServiceTerritory { get; set; }
    }

    /// <summary>
    /// A code, a description, a deleted flag and an int sequence number.
    /// </summary>
    [DataContract]
    public class CustomerSignatureReason
    {
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }
    }

    [DataContract]
    public class CustomerSignatureReasonLocalization
    {
        /// <summary>
        /// Holds the reason code under the name CustomerSignatureReason, the same name as the class
        /// above, and adds both two-letter and three-letter language codes.
        /// </summary>
        [DataMember]
        public string CustomerSignatureReason { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public int SequenceNumber { get; set; }

        [DataMember]
        public string TwoLetterLanguageCode { get; set; }

        [DataMember]
        public string ThreeLetterLanguageCode { get; set; }
    }
}
