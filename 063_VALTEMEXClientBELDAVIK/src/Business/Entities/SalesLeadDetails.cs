/*
 * Data contract for the free-form part of a sales lead: customer and contact fields, division,
 * product, service and spare part lists, and request details such as condition, urgency, rental
 * period and regulations. Every property is a DataMember and takes part in serialization.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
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
        public string ContactId { get; set; }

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
        /// The given Name matches the property name, so the serialized element is unchanged; if the
        /// property is renamed, the element stays Products.
        /// </summary>
        [DataMember(Name = "Products")]
        public List<SalesLeadOption> Products { get; set; }

        [DataMember]
        public string Condition { get; set; }

        /// <summary>
        /// Nullable, so an absent quantity stays null instead of becoming 0.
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

        /// <summary>
        /// Plain bool, so a value missing from the data deserializes as false.
        /// </summary>
        [DataMember]
        public bool DiscussedLeadWithCustomer { get; set; }

        [DataMember(Name = "CustomerSpareParts")]
        public List<SalesLeadSpareParts> CustomerSpareParts { get; set; }
    }
}
