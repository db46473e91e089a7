/*
 * Turns certificate metadata from an XDocument, a stream or a file into a CertificateMetadata. XML
 * is handed to an XML header reader and JSON to a JSON header reader, each built from one of the
 * two mappers given to the constructor. File-path overloads open the file read-only and pass the
 * stream to the stream overload; the format either comes from the caller or is picked from the
 * file extension. Full reads refuse Sqlite and Xlsx, while model-version probes treat Xlsx as
 * having no version.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Linq;
using PRIRONOR.Certificates.Metadata.Readers;
using PRIRONOR.Certificates.Metadata.Readers.Json;
using PRIRONOR.Certificates.Metadata.Readers.Xml;

namespace PRIRONOR.Certificates.Metadata
{
    public class CertificateMetadataReader : ICertificateMetadataReader
    {
        /// <summary>
        /// Both readers are built once in the constructor and reused for every call.
        /// </summary>
        private readonly XmlMetadataHeaderReader _reader;
        private readonly JsonMetadataHeaderReader _jsonReader;

        /// <summary>
        /// Both mappers are required, even by callers that read only one format; a null one throws
        /// before any reader is built.
        /// </summary>
        public CertificateMetadataReader(IMetadataModelMapper<Certificate> modelMapper, IMetadataModelMapper<CertificateMetadataModel> jsonModelMapper)
        {
            if (modelMapper == null)
                throw new ArgumentNullException(nameof(modelMapper));

            if (jsonModelMapper == null)
                throw new ArgumentNullException(nameof(jsonModelMapper));

            _reader = new XmlMetadataHeaderReader(modelMapper) ?? throw new ArgumentNullException(nameof(modelMapper));
            _jsonReader = new JsonMetadataHeaderReader(jsonModelMapper);
        }

        public CertificateMetadata ReadCertificateMetadata(XDocument document, bool validateInput)
        {
            if (document == null)
                throw new ArgumentNullException(nameof(document));

            return _reader.DeserializeFromDocument(document, validateInput);
        }

        /// <summary>
        /// Chooses the reader by the declared format, not by inspecting the stream. The
        /// validateInput flag reaches only the XML path; JSON is read without it. Enum values
        /// outside the four known formats throw ArgumentOutOfRangeException.
        /// </summary>
        public CertificateMetadata ReadCertificateMetadata(Stream stream, CertificateDataFormat dataFormat, bool validateInput)
        {
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));

            switch (dataFormat)
            {
                case CertificateDataFormat.Xml:
                    return _reader.DeserializeFromXml(stream, validateInput);
                case CertificateDataFormat.Sqlite:
                    throw new NotSupportedException($"Metadata parsing from {dataFormat} is not supported");
                case CertificateDataFormat.Json:
                    return _jsonReader.DeserializeFromJson(stream);
                case CertificateDataFormat.Xlsx:
                    throw new NotSupportedException($"Metadata parsing from {dataFormat} is not supported");
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataFormat), dataFormat, null);
            }
        }

        /// <summary>
        /// Opens the file read-only and disposes the stream once the stream overload returns or
        /// throws; a missing file surfaces as the FileStream exception.
        /// </summary>
        public CertificateMetadata ReadCertificateMetadata(string filePath, CertificateDataFormat dataFormat, bool validateInput)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException(nameof(filePath));

            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                return ReadCertificateMetadata(stream, dataFormat, validateInput);
        }

        /// <summary>
        /// Maps the extension to a format without reading the file. Example: "Report.JSON" gives
        /// ".JSON", the dot is stripped to "JSON", which is lowercased to "json" and yields Json. A
        /// path with no extension gives an empty string and falls to the NotSupportedException.
        /// </summary>
        public CertificateDataFormat GetCertificateDataFormat(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            string ext = Path.GetExtension(filePath);
            if (ext.StartsWith(".", StringComparison.CurrentCultureIgnoreCase))
                ext = ext.Substring(1);

            switch (ext.ToLower(CultureInfo.CurrentCulture))
            {
                case "xml": return CertificateDataFormat.Xml;
                case "json": return CertificateDataFormat.Json;
                case "xlsx": return CertificateDataFormat.Xlsx;
                case "db": return CertificateDataFormat.Sqlite;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Picks the format through GetCertificateDataFormat, then reads through the
        /// path-and-format overload.
        /// </summary>
        public CertificateMetadata ReadCertificateMetadata(string filePath, bool validateInput)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException(nameof(filePath));

            using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                return ReadCertificateMetadata(filePath, GetCertificateDataFormat(filePath), validateInput);
        }

        /// <summary>
        /// Reads only the model version, without mapping the whole model. An Xlsx file carries no
        /// readable model version, so it gives null.
        /// </summary>
        public string TryReadModelVersion(Stream stream, CertificateDataFormat dataFormat)
        {
            switch (dataFormat)
            {
                case CertificateDataFormat.Xml:
                    return XmlMetadataHeaderReader.TryFindModelVersion(stream);
                case CertificateDataFormat.Json:
                    return JsonMetadataHeaderReader.TryFindModelVersion(stream);
                case CertificateDataFormat.Xlsx:
                    return null;
                case CertificateDataFormat.Sqlite:
                    throw new NotSupportedException(ErrorMessages.SQLiteNotYetSupported);
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataFormat), dataFormat, null);
            }
        }

        /// <summary>
        /// Gives the same per-format outcomes as TryReadModelVersion. Because the method is not
        /// async, Sqlite and unknown formats throw at the call, before any task is returned.
        /// </summary>
        public Task<string> TryReadModelVersionAsync(Stream stream, CertificateDataFormat dataFormat)
        {
            switch (dataFormat)
            {
                case CertificateDataFormat.Xml:
                    return XmlMetadataHeaderReader.TryFindModelVersionAsync(stream);
                case CertificateDataFormat.Json:
                    return JsonMetadataHeaderReader.TryFindModelVersionAsync(stream);
                case CertificateDataFormat.Xlsx:
                    return Task.FromResult<string>(null);
                case CertificateDataFormat.Sqlite:
                    throw new NotSupportedException(ErrorMessages.SQLiteNotYetSupported);
                default:
                    throw new ArgumentOutOfRangeException(nameof(dataFormat), dataFormat, null);
            }
        }
    }
}
