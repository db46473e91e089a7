/*
 * Lazily created singleton that supplies the validation token service URI from app settings.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public sealed class AppSettingsValidationTokenServiceConfig : IValidationTokenServiceConfig
    {
        private AppSettingsValidationTokenServiceConfig()
        {
            // If the key is missing or malformed, the Uri constructor throws; Lazy in its default
            // mode caches that exception, so every later Instance read rethrows it.
            ValidationTokenServiceUri = new Uri(ConfigurationManager.AppSettings["ValidationTokenServiceUri"]);
        }

        public Uri ValidationTokenServiceUri { get; }

        public static AppSettingsValidationTokenServiceConfig Instance => InstanceLazy.Value;

        private static readonly Lazy<AppSettingsValidationTokenServiceConfig> InstanceLazy = new Lazy<AppSettingsValidationTokenServiceConfig>(() => new AppSettingsValidationTokenServiceConfig());
    }
}
