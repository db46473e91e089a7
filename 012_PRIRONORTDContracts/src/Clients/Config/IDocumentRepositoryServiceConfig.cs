/*
 * Supplies the endpoint URI of the document repository service.
 */
using System;

namespace PRIRONOR.TD.Contracts.Clients.Config
{
    public interface IDocumentRepositoryServiceConfig
    {
        Uri DocumentRepositoryServiceUri { get; }
    }
}
