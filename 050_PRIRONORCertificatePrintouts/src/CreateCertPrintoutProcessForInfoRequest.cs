/*
 * Holds the inputs for generating one printout whose certificate printout info is already known,
 * as settable properties plus its own copy of extra values. CreateFrom builds one from a
 * CreateCertPrintoutProcessRequest, and that request type's CreateFrom converts back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.CertificatePrintouts.MetaInfo;
using PRIRONOR.Certificates.Metadata;

namespace PRIRONOR.CertificatePrintouts
{
    public class CreateCertPrintoutProcessForInfoRequest
    {
        /// <summary>
        /// Never null, and never replaced after construction; the dictionary constructor only adds
        /// entries to it.
        /// </summary>
        public IDictionary<string, object> AdditionalData { get; } = new Dictionary<string, object>();

        public CreateCertPrintoutProcessForInfoRequest()
        {
        }

        /// <summary>
        /// Copies the entries instead of keeping the caller's dictionary. A null argument leaves
        /// this empty, and no key can clash because the target starts empty.
        /// </summary>
        public CreateCertPrintoutProcessForInfoRequest(IDictionary<string, object> additionalData) =>
            additionalData.CopyTo(AdditionalData);

        public string DataPath { get; set; }

        public CertificateLanguage Language { get; set; }

        public Stream OutputStream { get; set; }

        public CertificatePrintoutInfo CertificatePrintoutInfo { get; set; }

        public string CultureName { get; set; }

        /// <summary>
        /// Throws for a null request; printoutInfo is stored as given, even when it is null.
        /// </summary>
        public static CreateCertPrintoutProcessForInfoRequest CreateFrom<T>(T request, CertificatePrintoutInfo printoutInfo)
            where T : CreateCertPrintoutProcessRequest
        {
            if (request == null)
                throw new ArgumentNullException(nameof(request));

            return new CreateCertPrintoutProcessForInfoRequest(request.AdditionalData)
            {
                Language = request.Language,
                OutputStream = request.OutputStream,
                DataPath = request.DataPath,
                CertificatePrintoutInfo = printoutInfo,
                CultureName = request.CultureName
            };
        }
    }
}
