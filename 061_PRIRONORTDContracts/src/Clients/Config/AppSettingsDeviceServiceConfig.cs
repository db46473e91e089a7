/*
 * Process-wide source of the device service address, parsed from the DeviceServiceUri app setting
 * on first access.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// AppSettings config provider for device service
    /// </summary>
    public sealed class AppSettingsDeviceServiceConfig: IDeviceServiceConfig
    {
        /// <summary>
        /// Instance is a property evaluated on each read, so declaring it before InstanceLazy does
        /// not affect initialization order.
        /// </summary>
        public static AppSettingsDeviceServiceConfig Instance => InstanceLazy.Value;
        private static readonly Lazy<AppSettingsDeviceServiceConfig> InstanceLazy = new Lazy<AppSettingsDeviceServiceConfig>(() =>
        {
            return new AppSettingsDeviceServiceConfig();
        });
        public Uri DeviceServiceUri { get; }

        private AppSettingsDeviceServiceConfig()
        {
            DeviceServiceUri = new Uri(ConfigurationManager.AppSettings["DeviceServiceUri"]);
        }
    }
}
