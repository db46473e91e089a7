/*
 * Holds a certificate's customer: id, names, email and one address object. Strings are never null,
 * and at most five names are allowed.
 */
using System;
using System.Collections.Immutable;

namespace PRIRONOR.Certificates.Metadata
{
    public class CertificateCustomer
    {
        private string _id = string.Empty;
        public string Id
        {
            get { return _id; }
            // A null id is stored as empty, so readers never need a null check.
            set { _id = value ?? string.Empty; }
        }

        private ImmutableArray<string> _names = ImmutableArray<string>.Empty;
        public ImmutableArray<string> Names
        {
            get { return _names; }
            set
            {
                // A default, uninitialized array skips the length check and is stored as is; six
                // or more names throw.
                if (!value.IsDefault && value.Length > 5)
                    throw new ArgumentOutOfRangeException(nameof(value), ErrorMessages.MetadataToManyNames);
                _names = value;
            }
        }

        private string _email = string.Empty;
        public string Email
        {
            get { return _email; }
            set { _email = value ?? string.Empty; }
        }

        /// <summary>
        /// Created once and get-only, so callers fill the address in place.
        /// </summary>
        public CustomerAddress Address { get; } = new CustomerAddress();
    }
}
