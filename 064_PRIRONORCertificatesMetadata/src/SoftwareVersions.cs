/*
 * Holds a certificate's software versions; the two Version values stay null until set, and
 * FormVersion is never null.
 */
using System;

namespace PRIRONOR.Certificates.Metadata
{
    public class SoftwareVersions
    {
        public Version Dsm { get; set; }
        public Version DocGen { get; set; }

        private string _formVersion = string.Empty;

        public string FormVersion
        {
            get { return _formVersion; }
            set { _formVersion = value ?? string.Empty; }
        }
    }
}
