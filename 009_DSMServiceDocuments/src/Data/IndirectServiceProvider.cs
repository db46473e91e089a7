/*
 * Holds the service provider block as eight change-notifying string properties, serialized under
 * the element name set on the class; each setter routes through SetProperty with its own name.
 */
using System.Xml.Serialization;
using BELDAVIK.WPF.Core.Common;

namespace DSMServiceDocuments.Data
{
    /// <summary>
    /// The outside company that did the service for an indirect technician (element
    /// "ServicesProvidedBy" of the certificate XML). Stays empty for direct technicians.
    /// </summary>
    [XmlType("ServicesProvidedBy")]
    public class IndirectServiceProvider : PropertyNotificationObject
    {
        /// <summary>
        /// All fields start null, and the private constructor sets none of them, so a provider that
        /// is never filled stays empty.
        /// </summary>
        private string _company;
        private string _address1;
        /// <summary>
        /// There are four address lines here against five in Customer, and State rather than
        /// StateProvince; code that copies between the two must map these by hand.
        /// </summary>
        private string _address2;
        private string _address3;
        private string _address4;
        private string _city;
        private string _state;
        private string _postalCode;

        private IndirectServiceProvider()
        {
        }

        /// <summary>
        /// Company is the only name line; there is no Name2 to Name4 as in Customer.
        /// </summary>
        public string Company
        {
            get => _company;
            set => SetProperty(nameof(Company), ref _company, value);
        }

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

        public string City
        {
            get => _city;
            set => SetProperty(nameof(City), ref _city, value);
        }

        public string State
        {
            get => _state;
            set => SetProperty(nameof(State), ref _state, value);
        }

        public string PostalCode
        {
            get => _postalCode;
            set => SetProperty(nameof(PostalCode), ref _postalCode, value);
        }
    }
}
