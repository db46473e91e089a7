/*
 * Holds a certificate's name and the languages it supports.
 */
namespace PRIRONOR.PDR.Client
{
    public class PackageCertificateInfo
    {
        public string Name { get; set; }
        public string[] SupportedLanguages { get; set; }
    }
}
