/*
 * Holds the extended details of a sales lead as a data contract. These cover the customer and
 * contact, division, requested products and services, condition, urgency, rental period,
 * regulations, notes, service order, spare parts and test samples, so the whole block can be
 * serialized through System.Runtime.Serialization. Only members marked DataMember take part in
 * serialization.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Because the class is a DataContract, DataContractSerializer writes only the attributed
    /// members, each under its property name unless a Name is given.
    /// </summary>
    [DataContract]
    public sealed class SalesLeadDetails
    {
        [DataMember]
        public string CustomerId { get; set; }
        [DataMember]
        public string CustomerAddress { get; set; }
        [DataMember]
        public string CustomerCountry { get; set; }
        [DataMember]
        public string ContactId {  get; set; }
        [DataMember]
        public string ContactTitle { get; set; }
        [DataMember]
        public string ContactFirstName { get; set; }
        [DataMember]
        public string ContactLastName { get; set; }
        [DataMember]
        public string ContactEmail { get; set; }
        [DataMember]
        public string ContactPhone { get; set; }
        [DataMember]
        public string Division { get; set; }
        /// <summary>
        /// The explicit Name matches the property name, so the serialized element stays Products
        /// even if the property is renamed.
        /// </summary>
        [DataMember(Name = "Products")]
        public List<SalesLeadOption> Products { get; set; }
        [DataMember]
        public string Condition { get; set; }
        /// <summary>
        /// Quantity is nullable, so a lead with no quantity serializes as null rather than 0.
        /// </summary>
        [DataMember]
        public int? Quantity { get; set; }
        [DataMember(Name = "Services")]
        public List<SalesLeadOption> Services { get; set; }
        [DataMember]
        public string Urgency { get; set; }
        [DataMember]
        public string RentalPeriod { get; set; }
        [DataMember]
        public string EnvironmentalRegulations { get; set; }
        [DataMember]
        public string OtherRegulations { get; set; }
        [DataMember]
        public string Notes { get; set; }
        [DataMember]
        public string ServiceOrder { get; set; }
        [DataMember]
        public bool DiscussedLeadWithCustomer { get; set; }
        /// <summary>
        /// The list elements are SalesLeadSpareParts, which is itself a data contract, so each part
        /// is serialized with its number, description and quantity.
        /// </summary>
        [DataMember(Name = "CustomerSpareParts")]
        public List<SalesLeadSpareParts> CustomerSpareParts { get; set; }
        [DataMember(Name = "TestSamples")]
        public List<TestSample> TestSamples { get; set; }
    }
}
