/*
 * Carries generation input: storage location, certificate code or data stream, printout language,
 * destination stream and caller identity.
 */
using System.Collections.Generic;
using System.IO;

namespace PRIRONOR.CertificatePrintouts.Contract
{
    public class PrintoutGenerateRequest
    {
        public string StorageType { get; set; }
        public string StoragePath { get; set; }
        public string CertificateCode { get; set; }
        public Stream CertificateDataStream { get; set; }

        /// <summary>
        /// Starts as an empty dictionary, so entries can be added without a null check unless the
        /// property is reassigned.
        /// </summary>
        public IDictionary<string, object> AdditionalData { get; set; }
            = new Dictionary<string, object>();
        public string PrintoutLanguageIso { get; set; }
        public Stream OutputStream { get; set; }
        public IPrintoutUserIdentity UserIdentity { get; set; }
    }
}
