/*
 * Lazily created singleton that reads the printing service URI from app settings the first time
 * Instance is accessed.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public sealed class AppSettingsPrintingServiceConfig : IPrintingServiceConfig
    {
        private AppSettingsPrintingServiceConfig()
        {
            // A missing key yields null, and new Uri(null) throws, so the failure surfaces on the
            // first read of Instance.
            PrintingServiceUri = new Uri(ConfigurationManager.AppSettings["PrintingServiceUri"]);
        }

        public Uri PrintingServiceUri { get; }

        public static AppSettingsPrintingServiceConfig Instance => InstanceLazy.Value;

        private static readonly Lazy<AppSettingsPrintingServiceConfig> InstanceLazy = new Lazy<AppSettingsPrintingServiceConfig>(() => new AppSettingsPrintingServiceConfig());
    }
}
