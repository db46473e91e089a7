/*
 * Summary fields of one package: its name, version, model version, upload time and certificate
 * names.
 */
using System;

namespace PRIRONOR.PDR.Client
{
    public class PackageHeader
    {
        public string[] Certificates { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public string ModelVersion { get; set; }
        public DateTime Uploaded { get; set; }
    }
}
