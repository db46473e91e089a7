/*
 * Supplies the endpoint URI of the counter service.
 */
using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public interface ICounterServiceConfig
    {
        Uri CounterServiceUri { get; }
    }
}
