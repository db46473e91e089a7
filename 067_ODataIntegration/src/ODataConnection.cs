/*
 * Builds an OData store and an HTTP client from one set of connection settings, giving both the
 * same user name and password. The constructor does all setup, including a timeout applied by
 * reflection; OpenConnection opens the store over the client, and Dispose releases both.
 */
using System.Net;
using System.Reflection;
using System.Threading.Tasks;
using SAP.Data.OData.Online.Store;
using SAP.Net.Http;

namespace ODataIntegration
{
    public class ODataConnection : System.IDisposable
    {
        private readonly HttpClient _client;

        public ODataConnection(System.Uri serviceAddress)
            : this(serviceAddress, new ConnectionSettings()) { }

        public ODataConnection(System.Uri serviceAddress, ConnectionSettings settings)
        {
            Store = new ODataStore(serviceAddress,
                new ODataStore.StoreOptions()
                {
                    MaxReceivedMessageSize = settings.MaxReceivedMessageSize,
                    RequestFormat = settings.RequestFormat
                })
            {
                // With no credentials in the settings, the store, the handler and the client are
                // all left without them.
                Credentials = settings.Credentials != null
                    ? new PasswordCredential(settings.Credentials.UserName, settings.Credentials.Password)
                    : null,
                ShouldProcessDeltaPaths = settings.ShouldProcessDeltaPaths
            };

            _client = new HttpClient(new System.Net.Http.HttpClientHandler()
            {
                Credentials = settings.Credentials != null
                    ? new NetworkCredential(settings.Credentials.UserName, settings.Credentials.Password)
                    : null
            });
            if (settings.Credentials != null)
            {
                _client.PasswordCredential = settings.Credentials;
            }
            _client.ShouldHandleXcsrfToken = settings.ShouldHandleXcsrfToken;

            // Reads a non-public instance field named wrappedClient and, if its object has a
            // Timeout property, sets it from TimeoutInSeconds, so 30 becomes 30 seconds. If either
            // lookup finds nothing, no timeout is set here.
            var wrappedClientField = _client.GetType()
                .GetField("wrappedClient", BindingFlags.NonPublic | BindingFlags.Instance);

            if (wrappedClientField != null)
            {
                var wrappedClient = wrappedClientField.GetValue(_client);

                var timeoutProperty = wrappedClient.GetType()
                    .GetProperty("Timeout");

                if (timeoutProperty != null)
                    timeoutProperty.SetValue(wrappedClient, System.TimeSpan.FromSeconds(settings.TimeoutInSeconds));
            }
        }

        public ODataStore Store { get; }

        public void Dispose()
        {
            _client?.Dispose();
            Store?.Dispose();
        }

        public async Task OpenConnection()
        {
            // The store opens over the client built above, so that client's credentials and XCSRF
            // token setting apply.
            await Store.OpenAsync(_client);
        }
    }
}
