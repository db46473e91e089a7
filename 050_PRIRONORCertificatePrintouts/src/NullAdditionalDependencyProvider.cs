/*
 * Stands in when no extra dependencies are configured: both methods return empty arrays for any
 * manifest, so callers can pass the results on without null checks.
 */
using System;
using PRIRONOR.CertificatePrintouts.MetaInfo.Manifest;

namespace PRIRONOR.CertificatePrintouts
{
    public class NullAdditionalDependencyProvider: IAdditionalDependencyProvider
    {
        public static readonly NullAdditionalDependencyProvider Instance = new NullAdditionalDependencyProvider();

        private NullAdditionalDependencyProvider()
        {
        }

        public string[] GetAssembliesFor(PrintoutManifest manifest) => Array.Empty<string>();

        public object[] GetServicesFor(PrintoutManifest manifest) => Array.Empty<object>();
    }
}
