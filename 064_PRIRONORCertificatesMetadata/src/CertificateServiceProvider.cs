/*
 * Holds the service provider's id, title and up to five address lines; its strings are never null.
 */
using System;
using System.Collections.Immutable;

namespace PRIRONOR.Certificates.Metadata
{
    public class CertificateServiceProvider
    {
        private string _id = string.Empty;
        public string Id
        {
            get { return _id; }
            set { _id = value ?? string.Empty; }
        }

        private string _title = string.Empty;
        public string Title
        {
            get { return _title; }
            set { _title = value ?? string.Empty; }
        }

        private ImmutableArray<string> _addresses = ImmutableArray<string>.Empty;
        public ImmutableArray<string> Addresses
        {
            get { return _addresses; }
            set
            {
                // Six or more address lines throw ArgumentOutOfRangeException; five are accepted.
                if (value.Length > 5)
                    throw new ArgumentOutOfRangeException(nameof(value), ErrorMessages.MetadataToManyAddresses);
                _addresses = value;
            }
        }
    }
}
