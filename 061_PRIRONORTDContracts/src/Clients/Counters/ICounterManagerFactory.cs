/*
 * Creates counter managers from explicit service URIs or from defaults, and releases them when
 * done.
 */
using System;

namespace PRIRONOR.TD.Contracts.Clients.Counters
{
    public interface ICounterManagerFactory
    {
        ICounterManager CreateManager(Uri serviceUri, Uri counterLoggingServiceUri);
        ICounterManager CreateManager();
        void ReleaseManager(ICounterManager manager);
    }
}
