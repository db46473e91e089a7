/*
 * Creates counter managers, either for explicit counter and counter logging service URIs or from
 * defaults, and releases them afterwards.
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
