/*
 * Chooses and hands out manifest readers. GetManifestType classifies a printout by its name
 * prefix. CreateManifestReader looks up a reader by the manifest's namespace key, builds it lazily
 * the first time, and returns that same instance on every later call. All readers share one
 * case-insensitive converter for CertificateLanguage values, created once per factory.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.EasyGen;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.Legacy;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V1;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V2;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.V3;
using PRIRONOR.ValueMap;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest
{
    /// <summary>
    /// Maps a manifest XML namespace (for JSON: its longest property name) to its reader. Each
    /// reader is created on first request and then reused.
    /// </summary>
    public class ManifestReaderFactory : IManifestReaderFactory
    {
        /// <summary>
        /// Set by the field initializer, which runs before the constructor body, so it is already
        /// assigned when any lazy reader is first built.
        /// </summary>
        private readonly IEnumConverter<Certificates.Metadata.CertificateLanguage> _lanConverter = CachedEnumConverter.Create<Certificates.Metadata.CertificateLanguage>(StringCase.Insensitive);
        private readonly Dictionary<string, Lazy<IManifestReader>> _readers;

        public ManifestReaderFactory()
        {
            // Keys are compared with the dictionary's default ordinal comparer, which is
            // case-sensitive. A Lazy<T> built from a delegate uses its default thread-safe mode,
            // so concurrent first requests still create only one reader per key.
            _readers = new Dictionary<string, Lazy<IManifestReader>>
            {
                [V1ManifestReader.V1Namespace] = new Lazy<IManifestReader>(()=>new V1ManifestReader(_lanConverter)),
                [V2ManifestReader.V2Namespace] = new Lazy<IManifestReader>(()=>new V2ManifestReader(_lanConverter)),
                [V3ManifestReader.V3Namespace] = new Lazy<IManifestReader>(()=>new V3ManifestReader(_lanConverter)),
                [LegacyManifestReader.LegacyNamespace] = new Lazy<IManifestReader>(()=>new LegacyManifestReader(_lanConverter)),
                [EasyGenManifestReader.EasyGenLongestPropertyName] = new Lazy<IManifestReader>(()=>new EasyGenManifestReader(_lanConverter))
            };
        }
        
        
        public ManifestType GetManifestType(string printoutName)
        {
            if (string.IsNullOrEmpty(printoutName))
                throw new ArgumentException(string.Format(System.Globalization.CultureInfo.InvariantCulture, ErrorMessages.ParameterNullOrEmpty, nameof(printoutName)), nameof(printoutName));
            // Prefix checks ignore case: "sr-Report" gives Legacy, "EG-Report" gives EasyGen, and
            // any other non-empty name, such as "Invoice", falls through to Stimulsoft.
            if (printoutName.StartsWith("SR-", StringComparison.InvariantCultureIgnoreCase))
                return ManifestType.Legacy;
            if (printoutName.StartsWith("EG-", StringComparison.InvariantCultureIgnoreCase))
                return ManifestType.EasyGen;
            return ManifestType.Stimulsoft;
        }

        public IManifestReader CreateManifestReader(string manifestNamespace)
        {
            // An unknown key throws ArgumentOutOfRangeException carrying the key, and a null key
            // makes the dictionary throw ArgumentNullException.
            if (_readers.TryGetValue(manifestNamespace, out var reader)) return reader.Value;
            throw new ArgumentOutOfRangeException(nameof(manifestNamespace), manifestNamespace, string.Format(System.Globalization.CultureInfo.CurrentCulture, ErrorMessages.UnknownManifestNamespace,
                manifestNamespace));
        }

        /// <summary>
        /// Does nothing, because readers stay cached in the dictionary and are handed out again on
        /// later calls.
        /// </summary>
        public void ReleaseReader(IManifestReader manifestReader)
        {
            // just let gc do their work
        }
    }
}
