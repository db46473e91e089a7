/*
 * Carries a customer's proposed name, address and contact details as a serializable contract. The
 * internal constructor copies all sixteen values from a business entity, one to one. The name and
 * address lines keep their separate numbered slots and are not joined or trimmed.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using DSM = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMApplication.Service.V1.Models
{
    [System.Runtime.Serialization.DataContract]
    public class ProposedCustomerChange
    {
        /// <summary>
        /// Name through Name4 and Address through Address5 hold successive lines exactly as the
        /// source entity holds them, empty lines included.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        public string Name { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name2 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name3 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Name4 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Address { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Address2 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Address3 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Address4 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Address5 { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string City { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string StateProvince { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string PostalCode { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Country { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Phone { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Contact { get; set; }
        [System.Runtime.Serialization.DataMember]
        public string Email { get; set; }

        /// <summary>
        /// With no parameterless constructor, instances come only from this constructor inside the
        /// assembly or from DataContractSerializer, which does not call constructors. The argument
        /// is not checked, so a null throws NullReferenceException on the first property read.
        /// </summary>
        internal ProposedCustomerChange(IProposedCustomerChange proposedCustomerChange)
        {
            Name = proposedCustomerChange.Name;
            Name2 = proposedCustomerChange.Name2;
            Name3 = proposedCustomerChange.Name3;
            Name4 = proposedCustomerChange.Name4;
            Address = proposedCustomerChange.Address;
            Address2 = proposedCustomerChange.Address2;
            Address3 = proposedCustomerChange.Address3;
            Address4 = proposedCustomerChange.Address4;
            Address5 = proposedCustomerChange.Address5;
            City = proposedCustomerChange.City;
            StateProvince = proposedCustomerChange.StateProvince;
            PostalCode = proposedCustomerChange.PostalCode;
            Country = proposedCustomerChange.Country;
            Phone = proposedCustomerChange.Phone;
            Contact = proposedCustomerChange.Contact;
            Email = proposedCustomerChange.Email;
        }
    }
}
