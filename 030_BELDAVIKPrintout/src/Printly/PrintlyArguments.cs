/*
 * Carries one printout request's values, which PrintlyService copies into the Printly client's
 * settings and request.
 */
namespace BELDAVIK.Printout.Printly
{
    using PRIRONOR.Certificates.Metadata;

    public class PrintlyArguments
    {
        public string CertificateType { get; set; }
        public string TechnicianId { get; set; }
        public CertificateLanguage Language { get; set; }

        public string InputPath { get; set; }
        public string OutputPath { get; set; }
        /// <summary>
        /// Goes into the client settings, not into the request.
        /// </summary>
        public bool Preview { get; set; }
    }
}
