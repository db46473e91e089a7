using System;
using System.ServiceModel;

namespace PRIRONOR.TD.Contracts.Clients
{
    /// <summary>
    /// Factory for wcf client
    /// </summary>
    /// <typeparam name="T">Type of client</typeparam>
    public interface IServiceClientFactory<T>
    {
        /// <summary>
        /// Create client
        /// </summary>
        T CreateClient(Uri serviceUri, System.ServiceModel.Channels.Binding binding = null);
        
        /// <summary>
        /// Create client with default configuration
        /// </summary>
        T CreateClient();

        /// <summary>
        /// Release client
        /// </summary>
        void ReleaseClient(T client);
    }

    /// <summary>
    /// Provider for default wcf binding
    /// </summary>
    public interface IWcfClientConfigProvider
    {
        /// <summary>
        /// Create default binding for communication
        /// </summary>
        System.ServiceModel.Channels.Binding GetDefaultBinding();
    }
}
