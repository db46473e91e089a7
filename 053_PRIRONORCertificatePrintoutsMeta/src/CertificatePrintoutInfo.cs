/*
 * Immutable value describing a certificate printout by its version, its supported languages and
 * its certificate type. Equality and hashing both treat the languages as an ordered sequence
 * compared element by element, not as a collection reference, so equal values hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.Certificates.Metadata;
using System.Collections.ObjectModel;

namespace PRIRONOR.CertificatePrintouts.MetaInfo
{
    public struct CertificatePrintoutInfo : IEquatable<CertificatePrintoutInfo>
    {
        public SignificantVersion PrintoutVersion { get; }
        public ReadOnlyCollection<CertificateLanguage> SupportedLanguages { get ; }
        public string CertificateType { get; }

        internal CertificatePrintoutInfo(SignificantVersion printoutVersion, CertificateLanguage[] supportedLanguages, string certificateType)
        {
            PrintoutVersion = printoutVersion;
            // Array.AsReadOnly throws ArgumentNullException for a null array, so a constructed
            // instance always has a non-null language list.
            SupportedLanguages = Array.AsReadOnly(supportedLanguages);
            CertificateType = certificateType;
        }

        public bool Equals(CertificatePrintoutInfo other)
        {
            return PrintoutVersion.Equals(other.PrintoutVersion) && SameLanguages(SupportedLanguages, other.SupportedLanguages) && CertificateType == other.CertificateType;
        }

        public override bool Equals(object obj)
        {
            return obj is CertificatePrintoutInfo c && Equals(c);
        }

        public override int GetHashCode()
        {
            // Multiplication binds tighter than XOR, so this is ((version*397) ^ languages)*397 ^
            // type, mixing each part in a fixed order.
            return (PrintoutVersion.GetHashCode() * 397 ^ LanguagesHash(SupportedLanguages)) * 397 ^ CertificateType.GetHashCode();
        }

        private static bool SameLanguages(ReadOnlyCollection<CertificateLanguage> a, ReadOnlyCollection<CertificateLanguage> b)
        {
            // ReferenceEquals covers two nulls, as in a default instance. SequenceEqual is
            // order-sensitive, so [en, fr] and [fr, en] differ.
            return ReferenceEquals(a, b) || (a != null && b != null && a.SequenceEqual(b));
        }

        private static int LanguagesHash(ReadOnlyCollection<CertificateLanguage> languages)
        {
            int hash = 0;
            foreach (var language in languages)
            {
                // Shifting the running hash by 397 before each XOR makes the result depend on
                // order. An empty list hashes to 0.
                hash = hash * 397 ^ EqualityComparer<CertificateLanguage>.Default.GetHashCode(language);
            }
            return hash;
        }

        /// <summary>
        /// Calls the typed Equals, so comparing two values never boxes either of them.
        /// </summary>
        public static bool operator ==(CertificatePrintoutInfo left, CertificatePrintoutInfo right) => left.Equals(right);

        public static bool operator !=(CertificatePrintoutInfo left, CertificatePrintoutInfo right) => !left.Equals(right);
    }
}
