/*
 * Reads the direct connect service address from the DirectConnectServiceUri app setting. Unlike
 * the other readers, this class is not sealed and its constructor is public. Callers can therefore
 * create more objects besides the cached Instance, and each one reads the setting again.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Reads app settings configuration of direct connect proxy service
    /// </summary>
    public class AppSettingsDirectConnectProxyServiceConfig : IDirectConnectProxyServiceConfig
    {
        #region Public AppSetting

        private static readonly Lazy<AppSettingsDirectConnectProxyServiceConfig> InstanceLazy = new Lazy<AppSettingsDirectConnectProxyServiceConfig>(() =>
        {
            return new AppSettingsDirectConnectProxyServiceConfig();
        });

        public static AppSettingsDirectConnectProxyServiceConfig Instance => InstanceLazy.Value;

        public Uri DirectConnectServiceUri { get; }

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor for app settings reader
        /// </summary>
        public AppSettingsDirectConnectProxyServiceConfig()
        {
            // Throws at construction if the setting is absent or is not an absolute URI.
            DirectConnectServiceUri = new Uri(ConfigurationManager.AppSettings["DirectConnectServiceUri"]);
        }

        #endregion
    }
}
