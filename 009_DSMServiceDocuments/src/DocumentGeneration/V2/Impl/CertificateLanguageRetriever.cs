/*
 * Reads a certificate data file's document language and returns it as a CertificateLanguage. The
 * metadata reader picks the format, then the file is scanned with a forward-only XML or JSON
 * reader until the first element or property named DocumentLanguage, compared case-insensitively
 * at any depth. That text goes to the enum converter. A missing name, empty text or unsupported
 * format raises an exception instead of returning a default.
 */
using System;
using System.IO;
using System.Xml;
using PRIRONOR.Certificates.Metadata;
using PRIRONOR.ValueMap.EnumConverting;
using Newtonsoft.Json;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
   public class CertificateLanguageRetriever : ICertificateLanguageRetriever
   {
      private readonly IEnumConverter<CertificateLanguage> _languageConverter;
      private readonly ICertificateMetadataReader _metadataReader;

      public CertificateLanguageRetriever(IEnumConverter<CertificateLanguage> languageConverter, ICertificateMetadataReader metadataReader)
      {
         _languageConverter = languageConverter ?? throw new ArgumentNullException("languageConverter");
         _metadataReader = metadataReader ?? throw new ArgumentNullException("metadataReader");
      }

      public CertificateLanguage ReadCertificateLanguage(string certificateFileDataPath)
      {
         // A null and an empty path both raise ArgumentNullException.
         if (string.IsNullOrEmpty(certificateFileDataPath))
         {
            throw new ArgumentNullException("certificateFileDataPath");
         }

         // This stays empty when no reader finds the name, and the check after the switch turns
         // that into an exception.
         string result = string.Empty;

         switch (_metadataReader.GetCertificateDataFormat(certificateFileDataPath))
         {
            case CertificateDataFormat.Xml:
               {
                  // Comments, processing instructions and whitespace are skipped, so only content
                  // nodes reach the name test.
                  using (var reader = XmlReader.Create(certificateFileDataPath, new XmlReaderSettings { IgnoreComments = true, IgnoreProcessingInstructions = true, IgnoreWhitespace = true }))
                  {
                     while (reader.Read())
                     {
                        // reader.Name includes any namespace prefix, so a prefixed element would
                        // not match.
                        if (reader.NodeType == XmlNodeType.Element && string.Equals(reader.Name, "DocumentLanguage", StringComparison.InvariantCultureIgnoreCase))
                        {
                           // This advances past the element and fails if the element holds child
                           // elements rather than plain text.
                           result = reader.ReadElementContentAsString();
                           break;
                        }
                     }
                  }

                  break;
               }

            case CertificateDataFormat.Json:
               {
                  using (var reader = new StreamReader(certificateFileDataPath))
                  using (JsonReader jReader = new JsonTextReader(reader))
                  {
                     while (jReader.Read())
                     {
                        if (jReader.TokenType == JsonToken.PropertyName && string.Equals(jReader.Value as string, "DocumentLanguage", StringComparison.InvariantCultureIgnoreCase))
                        {
                           // ReadAsString moves to the property's value. A JSON null gives null,
                           // which the empty check then rejects.
                           result = jReader.ReadAsString();
                           break;
                        }
                     }
                  }

                  break;
               }

            default:
               {
                  throw new InvalidOperationException("Unsupported certificate data format for document " + certificateFileDataPath);
               }
         }

         if (string.IsNullOrEmpty(result))
         {
            throw new InvalidOperationException("Unable to find document language for document " + certificateFileDataPath);
         }

         // The text is passed exactly as read, with no trimming or case change.
         return _languageConverter.ConvertToEnum(result);
      }
   }
}
