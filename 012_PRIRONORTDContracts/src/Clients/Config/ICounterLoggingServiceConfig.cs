/*
 * Supplies the endpoint URI of the counter logging service.
 */
using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public interface ICounterLoggingServiceConfig
    {
        Uri CounterLoggingServiceUri { get; }
    }
}
