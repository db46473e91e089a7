/*
 * Generic factory contract: build a client for a URI and an optional binding, or build one from
 * defaults, and release it afterwards.
 */
using System;
using System.ServiceModel.Channels;

namespace PRIRONOR.TD.Contracts.Clients
{
    public interface IServiceClientFactory<T>
    {
        T CreateClient(Uri serviceUri, Binding binding = null);

        T CreateClient();

        void ReleaseClient(T client);
    }
}
