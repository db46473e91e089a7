/*
 * Holds connection options with their defaults: unlimited message size, XML request format, XCSRF
 * token handling and delta-path processing switched on, and a 100-second timeout.
 */
using SAP.Data.OData.Online.Store;
using SAP.Net.Http;

namespace ODataIntegration
{
    public class ConnectionSettings
    {
        public long MaxReceivedMessageSize { get; set; } = long.MaxValue;

        public ODataStore.EntityFormat RequestFormat { get; set; } = ODataStore.EntityFormat.Xml;

        public PasswordCredential Credentials { get; set; }

        public bool ShouldHandleXcsrfToken { get; set; } = true;

        public bool ShouldProcessDeltaPaths { get; set; } = true;

        public int TimeoutInSeconds { get; set; } = 100;
    }
}
