/*
 * Reads three token timings once, at construction. The extension period defaults to 7 days, the
 * expiration period to 1 day and the threshold at which a token counts as expiring to 1 hour.
 */
using System;
using System.Configuration;
using System.Globalization;

namespace PRIRONOR.TD.Contracts.Tokens.Impl
{
    /// <summary>
    /// Token timings from the application settings (keys named like the properties, TimeSpan text such as
    /// "1.00:00:00"); a missing key gives the default.
    /// </summary>
    public class BaseValidationTokenConfiguration : IValidationTokenConfiguration
    {
        private static readonly TimeSpan DefaultExtensionPeriod = TimeSpan.FromDays(7);
        private static readonly TimeSpan DefaultExpirationPeriod = TimeSpan.FromDays(1);
        private static readonly TimeSpan DefaultExpirationThreshold = TimeSpan.FromHours(1);

        public BaseValidationTokenConfiguration()
        {
            TokenExtensionPeriod = Read(nameof(TokenExtensionPeriod), DefaultExtensionPeriod);
            TokenExpirationPeriod = Read(nameof(TokenExpirationPeriod), DefaultExpirationPeriod);
            TokenExpirationThreshold = Read(nameof(TokenExpirationThreshold), DefaultExpirationThreshold);
        }

        public TimeSpan TokenExtensionPeriod { get; }

        public TimeSpan TokenExpirationPeriod { get; }

        public TimeSpan TokenExpirationThreshold { get; }

        /// <summary>
        /// An empty value also falls back to the default. Text that does not parse, such as "7
        /// days", throws FormatException out of the constructor. "01:00:00" reads as one hour and a
        /// bare "7" as seven days.
        /// </summary>
        private static TimeSpan Read(string key, TimeSpan defaultValue)
        {
            var text = ConfigurationManager.AppSettings[key];
            if (string.IsNullOrEmpty(text))
                return defaultValue;
            return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}
