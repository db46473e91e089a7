/*
 * Creates clients of type T for a given or configured endpoint, and releases them.
 */
using System;
using System.ServiceModel.Channels;

namespace PRIRONOR.LARS.Contracts.Clients
{
  public interface ILarsServiceClientFactory<T>
  {
    T CreateClient(Uri serviceUri, Binding binding = null);
    T CreateClient();

    void ReleaseClient(T client);
  }
}
