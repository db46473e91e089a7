/*
 * Details of one package version: certificate records, model version, entry assembly name and
 * upload time, but no package name.
 */
using System;

namespace PRIRONOR.PDR.Client
{
    public class PackageInfo
    {
        public PackageCertificateInfo[] Certificates { get; set; }
        public string Version { get; set; }
        public string ModelVersion { get; set; }
        public string EntryAssemblyName { get; set; }
        public DateTime Uploaded { get; set; }
    }
}
