/*
 * Holds the inputs for generating a printout chosen by certificate type name. CreateFrom derives
 * one from an info-based request by reading the type name from that request's
 * CertificatePrintoutInfo.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.Certificates.Metadata;

namespace PRIRONOR.CertificatePrintouts
{
    public class CreateCertPrintoutProcessRequest
    {
        public IDictionary<string, object> AdditionalData { get; } = new Dictionary<string, object>();

        public CreateCertPrintoutProcessRequest()
        {
        }

        /// <summary>
        /// The entries are copied, so later changes to the source dictionary do not reach this
        /// request, and a null source gives an empty dictionary.
        /// </summary>
        public CreateCertPrintoutProcessRequest(IDictionary<string, object> additionalData) =>
            additionalData.CopyTo(AdditionalData);

        public string CertificateType { get; set; }

        public string DataPath { get; set; }

        public CertificateLanguage Language { get; set; }

        public Stream OutputStream { get; set; }

        public string CultureName { get; set; }

        public static CreateCertPrintoutProcessRequest CreateFrom<T>(T request)
            where T : CreateCertPrintoutProcessForInfoRequest
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            // If CertificatePrintoutInfo is null, this throws NullReferenceException even though
            // the null check on the request itself passed.
            return new CreateCertPrintoutProcessRequest(request.AdditionalData)
            {
                CertificateType = request.CertificatePrintoutInfo.CertificateType,
                Language = request.Language,
                OutputStream = request.OutputStream,
                DataPath = request.DataPath,
                CultureName = request.CultureName
            };
        }
    }
}
