/*
 * Root object of certificate metadata, returned by the metadata reader. It groups the header,
 * service provider, accreditation, customer, external provider and devices.
 */
using System.Collections.Immutable;
using PRIRONOR.Certificates.Metadata.Device;

namespace PRIRONOR.Certificates.Metadata
{
    public class CertificateMetadata
    {
        private string _modelVersion = string.Empty;

        public string ModelVersion
        {
            get { return _modelVersion; }
            set { _modelVersion = value ?? string.Empty; }
        }

        public CertificateHeader Header { get; } = new CertificateHeader();

        public CertificateServiceProvider ServiceProvider { get; } = new CertificateServiceProvider();

        public CertificateAccreditation Accreditation { get; } = new CertificateAccreditation();

        public CertificateCustomer Customer { get; } = new CertificateCustomer();

        /// <summary>
        /// Unlike the get-only parts, this starts null and holds a value only once it is set.
        /// </summary>
        public ExternalServiceProvider ServicesProvidedBy { get; set; }

        /// <summary>
        /// Starts as an empty array, not a default one, so Length and enumeration work before any
        /// devices are set.
        /// </summary>
        public ImmutableArray<CertificateDevice> Devices { get; set; } = ImmutableArray<CertificateDevice>.Empty;
    }
}
