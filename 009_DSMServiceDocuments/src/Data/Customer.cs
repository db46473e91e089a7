/*
 * Holds the customer block of a service document as change-notifying string properties, serialized
 * as a Customer element. The public constructor fills it through LoadFromCustomerBO. That method
 * copies the DSM customer first, then lets a proposed change overwrite every value except the id.
 * It can also be called again to refill an existing instance. Each setter routes through
 * SetProperty under its own property name.
 */
using System.Xml.Serialization;
using BELDAVIK.WPF.Core.Common;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace DSMServiceDocuments.Data
{
    /// <summary>
    /// Customer section of a service document. Loaded from the DSM customer; where a proposed
    /// customer change exists (SAP users), its values are shown instead.
    /// </summary>
    [XmlType("Customer")]
    public class Customer : PropertyNotificationObject
    {
        /// <summary>
        /// One backing field per property; all stay null until a load runs with a non-null
        /// customer.
        /// </summary>
        private string _customerID;
        private string _name;
        private string _name2;
        private string _name3;
        private string _name4;
        private string _address1;
        private string _address2;
        private string _address3;
        private string _address4;
        private string _address5;
        private string _city;
        private string _stateProvince;
        private string _postalCode;
        private string _country;
        private string _contact;
        private string _phone;
        private string _email;

        /// <summary>
        /// Leaves every value null; the public constructor is the path that fills them.
        /// </summary>
        private Customer()
        {
        }

        public Customer(ICustomer customer, IProposedCustomerChange proposedCustomerChange)
        {
            // With a null customer this leaves every value null, even when a proposed change is
            // passed.
            LoadFromCustomerBO(customer, proposedCustomerChange);
        }

        /// <summary>
        /// Copies the customer's values; a proposed change then replaces the name, address and contact
        /// values it carries. The customer id stays the DSM location number.
        /// </summary>
        public void LoadFromCustomerBO(ICustomer customer, IProposedCustomerChange proposedCustomerChange)
        {
            // Returning here also skips the proposed change, so a refill with a null customer
            // keeps whatever the instance held before.
            if (customer == null)
            {
                return;
            }

            // The id comes only from the customer's location number; the proposed change has
            // nothing that replaces it.
            CustomerID = customer.CustomerLocationNumber;
            Name = customer.Name;
            Name2 = customer.Name2;
            Name3 = customer.Name3;
            Name4 = customer.Name4;
            Address1 = customer.Address1;
            Address2 = customer.Address2;
            Address3 = customer.Address3;
            Address4 = customer.Address4;
            Address5 = customer.Address5;
            City = customer.City;
            StateProvince = customer.StateProvince;
            PostalCode = customer.PostalCode;
            Country = customer.Country;
            Contact = customer.Contact;
            Phone = customer.Phone;
            Email = customer.Email;

            // All sixteen values are assigned straight across, nulls included: a change whose
            // Phone is null gives a null Phone, not the customer's.
            if (proposedCustomerChange != null)
            {
                // This block runs after the full copy from the customer, so the order matters:
                // moving it above the copy would let the customer's values win.
                Name = proposedCustomerChange.Name;
                Name2 = proposedCustomerChange.Name2;
                Name3 = proposedCustomerChange.Name3;
                Name4 = proposedCustomerChange.Name4;
                // The change names its first address line Address; it maps to Address1.
                Address1 = proposedCustomerChange.Address;
                Address2 = proposedCustomerChange.Address2;
                Address3 = proposedCustomerChange.Address3;
                Address4 = proposedCustomerChange.Address4;
                Address5 = proposedCustomerChange.Address5;
                City = proposedCustomerChange.City;
                StateProvince = proposedCustomerChange.StateProvince;
                PostalCode = proposedCustomerChange.PostalCode;
                Country = proposedCustomerChange.Country;
                Contact = proposedCustomerChange.Contact;
                Phone = proposedCustomerChange.Phone;
                Email = proposedCustomerChange.Email;
            }
        }

        /// <summary>
        /// nameof keeps the name handed to SetProperty in step with the property if it is renamed;
        /// every setter below follows this pattern.
        /// </summary>
        public string CustomerID
        {
            get => _customerID;
            set => SetProperty(nameof(CustomerID), ref _customerID, value);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(nameof(Name), ref _name, value);
        }

        public string Name2
        {
            get => _name2;
            set => SetProperty(nameof(Name2), ref _name2, value);
        }

        public string Name3
        {
            get => _name3;
            set => SetProperty(nameof(Name3), ref _name3, value);
        }

        public string Name4
        {
            get => _name4;
            set => SetProperty(nameof(Name4), ref _name4, value);
        }

        /// <summary>
        /// Address1 to Address5 take the customer's fields of the same names, or the change's
        /// Address to Address5.
        /// </summary>
        public string Address1
        {
            get => _address1;
            set => SetProperty(nameof(Address1), ref _address1, value);
        }

        public string Address2
        {
            get => _address2;
            set => SetProperty(nameof(Address2), ref _address2, value);
        }

        public string Address3
        {
            get => _address3;
            set => SetProperty(nameof(Address3), ref _address3, value);
        }

        public string Address4
        {
            get => _address4;
            set => SetProperty(nameof(Address4), ref _address4, value);
        }

        public string Address5
        {
            get => _address5;
            set => SetProperty(nameof(Address5), ref _address5, value);
        }

        public string City
        {
            get => _city;
            set => SetProperty(nameof(City), ref _city, value);
        }

        public string StateProvince
        {
            get => _stateProvince;
            set => SetProperty(nameof(StateProvince), ref _stateProvince, value);
        }

        public string PostalCode
        {
            get => _postalCode;
            set => SetProperty(nameof(PostalCode), ref _postalCode, value);
        }

        public string Country
        {
            get => _country;
            set => SetProperty(nameof(Country), ref _country, value);
        }

        /// <summary>
        /// Contact, Phone and Email are also replaced by the proposed change, so they follow the
        /// same null rule as the name and address values.
        /// </summary>
        public string Contact
        {
            get => _contact;
            set => SetProperty(nameof(Contact), ref _contact, value);
        }

        public string Phone
        {
            get => _phone;
            set => SetProperty(nameof(Phone), ref _phone, value);
        }

        public string Email
        {
            get => _email;
            set => SetProperty(nameof(Email), ref _email, value);
        }
    }
}
