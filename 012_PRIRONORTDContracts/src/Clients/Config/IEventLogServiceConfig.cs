using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public interface IEventLogServiceConfig
    {
        /// <summary>
        /// Endpoint URI of the event log service.
        /// </summary>
        Uri EventLogServiceUri { get; }
    }
}
