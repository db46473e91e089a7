/*
 * Plain settable properties that the JSON manifest is bound onto by property name when
 * EasyGenManifestReader deserializes it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.CertificatePrintouts.MetaInfo.Manifest.EasyGen
{
    public class ServiceDocumentConfiguration
    {
        public string FullName { get; set; }
        public string ShortName { get; set; }
        public string FileName { get; set; }
        public string Version { get; set; }
        public string[] Language { get; set; }
    }
}
