/*
 * Holds one shared converter for CertificateLanguage, used to turn language strings into enum
 * values.
 */
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Metadata
{
    public static class CertificateLanguageConverter
    {
        public static readonly IEnumConverter<CertificateLanguage> Instance = CachedEnumConverter.Create<CertificateLanguage>(StringCase.InsensitiveFormat);
    }
}
