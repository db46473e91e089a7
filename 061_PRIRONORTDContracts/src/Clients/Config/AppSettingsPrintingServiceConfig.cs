/*
 * Supplies the printing service address from the PrintingServiceUri app setting through a lazily
 * created, process-wide object.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Reads app settings of printing service
    /// </summary>
    public sealed class AppSettingsPrintingServiceConfig : IPrintingServiceConfig
    {
        private static readonly Lazy<AppSettingsPrintingServiceConfig> InstanceLazy = new Lazy<AppSettingsPrintingServiceConfig>(() =>
        {
            return new AppSettingsPrintingServiceConfig();
        });

        public static AppSettingsPrintingServiceConfig Instance => InstanceLazy.Value;


        public Uri PrintingServiceUri { get; }

        private AppSettingsPrintingServiceConfig()
        {
            // A missing key yields null from AppSettings, which the Uri constructor rejects with
            // ArgumentNullException.
            PrintingServiceUri = new Uri(ConfigurationManager.AppSettings["PrintingServiceUri"]);
        }
    }
}
