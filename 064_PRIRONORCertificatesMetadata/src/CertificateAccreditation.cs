/*
 * Holds two accreditation flags and the year tied to ISO 9001.
 */
namespace PRIRONOR.Certificates.Metadata
{
    public class CertificateAccreditation
    {
        public bool ISO9001 { get; set; }

        public int ISO9001Year { get; set; }

        public bool ISO17025 { get; set; }
    }
}
