using System;
using PRIRONOR.Certificates.Metadata;

namespace Printly.Client
{
    /// <summary>
    /// One printout: the certificate type, its data file, the PDF to write, the technician and the
    /// language.
    /// </summary>
    public class GeneratePrintlyPrintoutRequest
    {
        public string CertificateType { get; set; }

        public string InputPath { get; set; }

        public string OutputPath { get; set; }

        public string TechnicianId { get; set; }

        public CertificateLanguage Language { get; set; }

        public Action<string> OutputWriteAction { get; set; }

        public Action<string> ErrorWriteAction { get; set; }
    }
}
