/*
 * Holds certificate header data: ids, generation date, service document type and tool, language,
 * technician and software versions. String setters turn null into empty, and Technician and
 * Versions are created with the header and edited in place.
 */
using System;

namespace PRIRONOR.Certificates.Metadata
{
    public class CertificateHeader
    {
        private string _certificateId = string.Empty;
        public string CertificateId
        {
            get { return _certificateId; }
            set { _certificateId = value ?? string.Empty; }
        }

        public TechnicianReference Technician { get; } = new TechnicianReference();

        /// <summary>
        /// Stays null until a date is set.
        /// </summary>
        public DateTime? GeneratedDate { get; set; }

        private string _serviceDocumentType = string.Empty;
        public string ServiceDocumentType
        {
            get { return _serviceDocumentType; }
            set { _serviceDocumentType = value ?? string.Empty; }
        }

        private string _serviceTool = string.Empty;
        public string ServiceTool
        {
            get { return _serviceTool; }
            set { _serviceTool = value ?? string.Empty; }
        }

        public CertificateLanguage DocumentLanguage { get; set; }

        public SoftwareVersions Versions { get; } = new SoftwareVersions();

    }
}
