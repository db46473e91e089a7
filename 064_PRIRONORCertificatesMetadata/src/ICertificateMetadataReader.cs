/*
 * Declares the entry points for reading certificate metadata: from an already parsed XDocument,
 * from a stream or file in a named format, or from a file path alone. GetCertificateDataFormat
 * returns the format for a path, and the TryReadModelVersion pair reads just the model version,
 * either directly or as a task.
 */
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace PRIRONOR.Certificates.Metadata
{
    /// <summary>
    /// Reads certificate metadata (model version, header, customer, devices) from a certificate
    /// data file.
    /// </summary>
    public interface ICertificateMetadataReader
    {
        CertificateMetadata ReadCertificateMetadata(XDocument document, bool validateInput);

        CertificateMetadata ReadCertificateMetadata(Stream stream, CertificateDataFormat dataFormat, bool validateInput);

        CertificateMetadata ReadCertificateMetadata(string filePath, CertificateDataFormat dataFormat, bool validateInput);

        CertificateMetadata ReadCertificateMetadata(string filePath, bool validateInput);

        CertificateDataFormat GetCertificateDataFormat(string filePath);

        string TryReadModelVersion(Stream stream, CertificateDataFormat dataFormat);

        Task<string> TryReadModelVersionAsync(Stream stream, CertificateDataFormat dataFormat);
    }
}
