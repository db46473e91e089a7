using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public sealed class AppSettingsDsmReferenceDataServiceConfig : IDsmReferenceDataServiceConfig
    {
        /// <summary>
        /// Reads the setting once, on first access to Instance; a missing or malformed
        /// DsmReferenceDataServiceUri key throws from here.
        /// </summary>
        private AppSettingsDsmReferenceDataServiceConfig()
        {
            DsmReferenceDataServiceUri = new Uri(ConfigurationManager.AppSettings["DsmReferenceDataServiceUri"]);
        }

        public Uri DsmReferenceDataServiceUri { get; }

        /// <summary>
        /// Lazy makes creation thread-safe, so every caller shares one instance.
        /// </summary>
        public static AppSettingsDsmReferenceDataServiceConfig Instance => InstanceLazy.Value;

        private static readonly Lazy<AppSettingsDsmReferenceDataServiceConfig> InstanceLazy = new Lazy<AppSettingsDsmReferenceDataServiceConfig>(() => new AppSettingsDsmReferenceDataServiceConfig());
    }
}
