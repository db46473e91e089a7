using System;
using System.ServiceModel;

namespace DocGenerator.Core.Service.Clients
{
    /// <summary>
    /// Holds a generated WCF client and hands it out as its service contract. Dispose closes the client,
    /// or aborts it when the channel has faulted (Close would throw then).
    /// </summary>
    internal class ServiceProxyHelper<TClient, TService> : IDisposable
        where TClient : ClientBase<TService>, TService
        where TService : class
    {
        private readonly TClient _client;

        public ServiceProxyHelper(TClient client)
        {
            _client = client;
        }

        public TService Proxy
        {
            get { return _client; }
        }

        public void Dispose()
        {
            try
            {
                if (_client.State == CommunicationState.Faulted)
                {
                    _client.Abort();
                }
                else
                {
                    _client.Close();
                }
            }
            catch (CommunicationException)
            {
                _client.Abort();
            }
            catch (TimeoutException)
            {
                _client.Abort();
            }
        }
    }
}
