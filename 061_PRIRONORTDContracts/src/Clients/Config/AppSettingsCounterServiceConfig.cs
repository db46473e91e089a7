/*
 * Exposes the counter service address, read from the CounterServiceUri app setting when Instance
 * is first used and cached afterwards. The private constructor makes Instance the only way to get
 * an object.
 */
using System;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Reads app settings config for counter service
    /// </summary>
    public sealed class AppSettingsCounterServiceConfig : ICounterServiceConfig
    {
        private static readonly Lazy<AppSettingsCounterServiceConfig> InstanceLazy = new Lazy<AppSettingsCounterServiceConfig>(() =>
        {
            return new AppSettingsCounterServiceConfig();
        });
        public static AppSettingsCounterServiceConfig Instance => InstanceLazy.Value;
        
        public Uri CounterServiceUri { get; }

        private AppSettingsCounterServiceConfig()
        {
            // The setting must hold an absolute URI or this constructor throws.
            CounterServiceUri = new Uri(ConfigurationManager.AppSettings["CounterServiceUri"]);
        }
    }
}
