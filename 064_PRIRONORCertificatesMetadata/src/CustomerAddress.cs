/*
 * Holds a customer's postal address: up to five street lines plus city, postal code, state or
 * province and country. Each string setter stores null as empty, so callers can read any field
 * without a null check.
 */
using System;
using System.Collections.Immutable;

namespace PRIRONOR.Certificates.Metadata
{
    public class CustomerAddress
    {
        private ImmutableArray<string> _streetAddress = ImmutableArray<string>.Empty;
        public ImmutableArray<string> StreetAddress
        {
            get { return _streetAddress; }
            set
            {
                // A default array bypasses the limit and is stored as given; an array of six or
                // more lines throws ArgumentOutOfRangeException.
                if (!value.IsDefault && value.Length > 5)
                    throw new ArgumentOutOfRangeException(nameof(value), ErrorMessages.MetadataToManyAddresses);
                _streetAddress = value;
            }
        }

        private string _city = string.Empty;
        public string City
        {
            get { return _city; }
            set { _city = value ?? string.Empty; }
        }

        private string _postalCode = string.Empty;
        public string PostalCode
        {
            get { return _postalCode; }
            set { _postalCode = value ?? string.Empty; }
        }

        private string _stateProvince = string.Empty;
        public string StateProvince
        {
            get { return _stateProvince; }
            set { _stateProvince = value ?? string.Empty; }
        }

        private string _country = string.Empty;
        public string Country
        {
            get { return _country; }
            set { _country = value ?? string.Empty; }
        }
    }
}
