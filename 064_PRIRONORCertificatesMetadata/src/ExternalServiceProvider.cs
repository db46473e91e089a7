/*
 * Holds an external service provider's company name, address lines, city, state and postal code.
 * Each string setter stores null as empty.
 */
using System;
using System.Collections.Immutable;

namespace PRIRONOR.Certificates.Metadata
{
    public class ExternalServiceProvider
    {
        private string _companyName = string.Empty;
        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value ?? string.Empty; }
        }

        /// <summary>
        /// Starts as an empty array, so the getter returns a usable array before any set.
        /// </summary>
        private ImmutableArray<string> _addresses = ImmutableArray<string>.Empty;
        public ImmutableArray<string> Addresses
        {
            get { return _addresses; }
            set
            {
                // The limit here is four lines, one fewer than CertificateServiceProvider and
                // CustomerAddress allow; five or more lines throw ArgumentOutOfRangeException.
                if (value.Length > 4)
                    throw new ArgumentOutOfRangeException(nameof(value), ErrorMessages.MetadataToManyAddresses);
                _addresses = value;
            }
        }

        private string _city = string.Empty;
        public string City
        {
            get { return _city; }
            set { _city = value ?? string.Empty; }
        }

        private string _state = string.Empty;
        public string State
        {
            get { return _state; }
            set { _state = value ?? string.Empty; }
        }

        private string _postalCode = string.Empty;
        public string PostalCode
        {
            get { return _postalCode; }
            set { _postalCode = value ?? string.Empty; }
        }
    }
}
