/*
 * Supplies the endpoint URI of the DSM reference data service.
 */
using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public interface IDsmReferenceDataServiceConfig
    {
        Uri DsmReferenceDataServiceUri { get; }
    }
}
