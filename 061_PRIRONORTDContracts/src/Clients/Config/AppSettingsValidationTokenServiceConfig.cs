/*
 * Reads the validation token service address from the ValidationTokenServiceUri app setting. The
 * single object is built when Instance is first read, so configuration must be in place by then.
 * Later changes to the setting are not picked up, because the value is never reread.
 */
using System;
using System.Configuration;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    /// <summary>
    /// Reader of validation token service configuration
    /// </summary>
    public sealed class AppSettingsValidationTokenServiceConfig : IValidationTokenServiceConfig
    {
        #region Public AppSettings

        private static readonly Lazy<AppSettingsValidationTokenServiceConfig> InstanceLazy = new Lazy<AppSettingsValidationTokenServiceConfig>(() =>
        {
            return new AppSettingsValidationTokenServiceConfig();
        });

        public static AppSettingsValidationTokenServiceConfig Instance => InstanceLazy.Value;


        public Uri ValidationTokenServiceUri { get; }

        #endregion

        #region Constructor

        private AppSettingsValidationTokenServiceConfig()
        {
            ValidationTokenServiceUri = new Uri(ConfigurationManager.AppSettings["ValidationTokenServiceUri"]);
        }

        #endregion
    }
}
