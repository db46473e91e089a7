/*
 * Finds the printout that fits a certificate data file and reports its version and languages. The
 * data file is opened, and its model version is read through the metadata reader in the format
 * derived from the file path. That version and the certificate type then select a printout package
 * from the definition provider. The matching certificate entry in that package's manifest supplies
 * the language list.
 */
using System;
using System.IO;
using System.Linq;
using PRIRONOR.Certificates.Metadata;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public class PrintoutInfoProvider : IPrintoutInfoProvider
    {
        private readonly ICertPrintoutDefinitionProvider _certPrintoutDefinitionProvider;
        private readonly ICertificateMetadataReader _metadataReader;


        public PrintoutInfoProvider(ICertPrintoutDefinitionProvider certPrintoutDefinitionProvider, ICertificateMetadataReader metadataReader)
        {
            _certPrintoutDefinitionProvider = certPrintoutDefinitionProvider  ?? throw new ArgumentNullException(nameof(certPrintoutDefinitionProvider));
            _metadataReader = metadataReader ?? throw new ArgumentNullException(nameof(metadataReader));
        }
        
        
        public CertificatePrintoutInfo? TryFindDefinitionInfo(string certificateType, string dataFilePath)
        {
            // Both checks throw ArgumentNullException for an empty string as well as for null.
            if (string.IsNullOrEmpty(dataFilePath)) throw new ArgumentNullException(nameof(dataFilePath));
            if (string.IsNullOrEmpty(certificateType)) throw new ArgumentNullException(nameof(certificateType));
            
            using (var stream = File.OpenRead(dataFilePath))
            {
                // Returns null rather than throwing when the version is missing (null becomes an
                // empty string), cannot be parsed, or equals Empty, such as "0.0.0". The stream is
                // read here, before the using block disposes it.
                if (!SignificantVersion.TryParse(_metadataReader.TryReadModelVersion(stream, _metadataReader.GetCertificateDataFormat(dataFilePath)) ?? string.Empty, out var modelVersion) || modelVersion == SignificantVersion.Empty)
                    return null;

                var pack = _certPrintoutDefinitionProvider.TryFindPrintoutByModel(certificateType, modelVersion);
                // No package for this type and model version also yields null.
                if (pack == null) return null;
                return new CertificatePrintoutInfo(pack.Manifest.PrintoutVersion, GetCertificateInfo(pack, certificateType).Languages.ToArray(), certificateType);
            }
        }

        /// <summary>
        /// Matches the code by exact string equality, so a manifest without that certificate throws
        /// InvalidOperationException instead of returning null.
        /// </summary>
        private static Manifest.CertificateInfo GetCertificateInfo(PrintoutPackageInfo packageInfo, string certificateCode)
        {
            var result = packageInfo.Manifest.Certificates.FirstOrDefault(x=>x.Code == certificateCode);
            if(result == null) 
                throw new InvalidOperationException($"Unable to find data for certificate {certificateCode} in printout {packageInfo.Manifest.PrintoutName} v.{packageInfo.Manifest.PrintoutVersion}");
            return result;
        }
    }
}
