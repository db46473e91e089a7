namespace DSMApplication.Service.Configs
{
    using System;
    using static DSMUtilities.Utilities;

    /// <summary>
    /// Abstract Base class for configurations for Lars Clients
    /// </summary>
    public abstract class LarsClientConfigBase
    {
        /// <summary>
        /// Gets the service URI.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        protected static Uri GetServiceUri(string serviceName, int version)
        {
            // Plain concatenation, so LocalLarsServiceUri must end with "/". With base "X/", name
            // "Counter" and version 2, the result is "X/Counter/v2".
            var uriString = string.Format("{0}{1}/v{2}", ConfigurationData.LocalLarsServiceUri, serviceName, version);
            // Throws UriFormatException when the result is not a valid absolute URI.
            return new Uri(uriString);
        }
    }
}
