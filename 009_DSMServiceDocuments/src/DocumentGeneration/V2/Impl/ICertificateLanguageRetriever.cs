using PRIRONOR.Certificates.Metadata;

namespace DSMServiceDocuments.DocumentGeneration.V2.Impl
{
   /// <summary>
   /// Reads the language a certificate data file was written in.
   /// </summary>
   public interface ICertificateLanguageRetriever
   {
      CertificateLanguage ReadCertificateLanguage(string certificateFileDataPath);
   }
}
