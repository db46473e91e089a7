/*
 * Provides the event log service address from the EventLogServiceUri app setting, created on the
 * first read of Instance.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Reads app settings configuration of event log service
    /// </summary>
    public sealed class AppSettingsEventLogServiceConfig : IEventLogServiceConfig
    {
        #region Public AppSettings

        private static readonly Lazy<AppSettingsEventLogServiceConfig> InstanceLazy = new Lazy<AppSettingsEventLogServiceConfig>(() =>
        {
            return new AppSettingsEventLogServiceConfig();
        });

        public static AppSettingsEventLogServiceConfig Instance => InstanceLazy.Value;

        public Uri EventLogServiceUri { get; }

        #endregion

        #region Constructor

        private AppSettingsEventLogServiceConfig()
        {
            // If this throws, the Lazy keeps the exception, so every later Instance read rethrows
            // it instead of reading configuration again.
            EventLogServiceUri = new Uri(ConfigurationManager.AppSettings["EventLogServiceUri"]);
        }

        #endregion
    }
}
