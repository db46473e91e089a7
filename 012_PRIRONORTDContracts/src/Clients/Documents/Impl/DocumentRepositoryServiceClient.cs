/*
 * Thin WCF client for the document repository service: each method forwards to the channel and
 * writes Debug lines before and after the call. Logger is NullLogger until it is assigned, which
 * the factory does at creation.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Documents;

namespace PRIRONOR.TD.Contracts.Clients.Documents.Impl
{
    public class DocumentRepositoryServiceClient : 
        ClientBase<IServiceDocumentRepositoryService>, 
        IServiceDocumentRepositoryService
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public DocumentRepositoryServiceClient(Binding binding, EndpointAddress remoteAddress)
            : base(binding, remoteAddress) { }

        public QueryCertificateDocumentsResponse QueryServiceDocuments(QueryCertificateDocumentsRequest request)
        {
            // Only this method checks its argument; the check runs before any logging or channel
            // use.
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            Logger.Debug($"Calling IDocumentRepositoryService.QueryCertificateDocuments deviceId={request.DeviceId}");
            var result = Channel.QueryServiceDocuments(request);
            
            // Documents?.Length logs an empty count when the reply has no array.
            Logger.Debug($"IDocumentRepositoryService.QueryCertificateDocuments returning {result.Documents?.Length} documents");
            return result;
        }

        public CertificateDocumentInfo GetDocumentInfo(string documentId)
        {
            // documentId is not checked; a null id logs as an empty string and is sent as is.
            Logger.Debug("Calling IDocumentRepositoryService.GetDocumentInfo documentId="+documentId);
            var result=  Channel.GetDocumentInfo(documentId);
            Logger.Debug("IDocumentRepositoryService.GetDocumentInfo returning documentId="+documentId +" result");
            return result;
        }
    }
}
