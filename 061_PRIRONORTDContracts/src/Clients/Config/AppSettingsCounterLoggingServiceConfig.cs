/*
 * Reads the counter logging service address from the CounterLoggingServiceUri app setting on the
 * first access to Instance, then keeps it for the life of the process. The Lazy wrapper is
 * thread-safe, so concurrent first callers share one object.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Reads app settings configuration of counter logging service
    /// </summary>
    public sealed class AppSettingsCounterLoggingServiceConfig : ICounterLoggingServiceConfig
    {
        #region Public AppSettings

        private static readonly Lazy<AppSettingsCounterLoggingServiceConfig> InstanceLazy = new Lazy<AppSettingsCounterLoggingServiceConfig>(() =>
        {
            return new AppSettingsCounterLoggingServiceConfig();
        });

        public static AppSettingsCounterLoggingServiceConfig Instance => InstanceLazy.Value;
        
        public Uri CounterLoggingServiceUri { get; }

        #endregion

        #region Constructor

        private AppSettingsCounterLoggingServiceConfig()
        {
            // A missing key gives null, which the Uri constructor rejects with
            // ArgumentNullException; a relative value throws UriFormatException.
            CounterLoggingServiceUri = new Uri(ConfigurationManager.AppSettings["CounterLoggingServiceUri"]);
        }

        #endregion
    }
}
