using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public sealed class AppSettingsAssignmentsServiceConfig : IAssignmentsServiceConfig
    {
        /// <summary>
        /// Reads the setting once, on first access to Instance; a missing or malformed
        /// AssignmentsServiceUri key throws from here.
        /// </summary>
        private AppSettingsAssignmentsServiceConfig()
        {
            AssignmentsServiceUri = new Uri(ConfigurationManager.AppSettings["AssignmentsServiceUri"]);
        }

        public Uri AssignmentsServiceUri { get; }

        /// <summary>
        /// Lazy makes creation thread-safe, so every caller shares one instance.
        /// </summary>
        public static AppSettingsAssignmentsServiceConfig Instance => InstanceLazy.Value;

        private static readonly Lazy<AppSettingsAssignmentsServiceConfig> InstanceLazy = new Lazy<AppSettingsAssignmentsServiceConfig>(() => new AppSettingsAssignmentsServiceConfig());
    }
}
