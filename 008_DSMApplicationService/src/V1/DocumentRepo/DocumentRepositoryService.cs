/*
 * Answers certificate document queries in two steps. It first reads service document records from
 * the queue data-access service. It then looks up the devices linked to each document's queue
 * through the document-to-device service. DocumentRepositoryMapper combines both results into
 * contract objects. GetDocumentInfo handles one document by ID and reports any failed lookup as a
 * DocumentNotFoundFault over WCF. QueryServiceDocuments turns the request into a filter, runs it,
 * and fetches devices for all returned queues in a single call.
 */
using System;
using System.Linq;
using System.ServiceModel;
using DSMApplication.Service.Mappings;
using DSMApplication.Service.V1.DataAccess;
using PRIRONOR.TD.Contracts.Documents;
using PRIRONOR.TD.Contracts.Documents.Faults;

namespace DSMApplication.Service.V1.DocumentRepo
{
    /// <summary>
    /// Service library for working with shared document repository.
    /// </summary>
    public class DocumentRepositoryService : IServiceDocumentRepositoryService
    {
        /// <summary>
        /// Source of service document records, queried either by a single ID or by a filter.
        /// </summary>
        private readonly IServiceDocumentQueueAccess _serviceDocumentQueueAccess;
        /// <summary>
        /// Resolves device IDs from an array of queue IDs; both public methods call it after the
        /// document lookup.
        /// </summary>
        private readonly IServiceDocumentToDeviceAccess _documentToDeviceServiceAccess;

        /// <summary>
        /// Constructor with dependency injection.
        /// </summary>
        /// <param name="serviceDocumentQueueAccess">Data access service used for service document.</param>
        public DocumentRepositoryService(
            IServiceDocumentQueueAccess serviceDocumentQueueAccess,
            IServiceDocumentToDeviceAccess documentToDeviceServiceAccess,
            IDeviceDataAccessService deviceServiceAccess)
        {
            // A null dependency fails here at construction rather than on the first call.
            _serviceDocumentQueueAccess = serviceDocumentQueueAccess
                ?? throw new ArgumentNullException(nameof(serviceDocumentQueueAccess));
            _documentToDeviceServiceAccess = documentToDeviceServiceAccess
                                             ?? throw new ArgumentNullException(nameof(documentToDeviceServiceAccess));
        }

        /// <summary>
        /// Gets service document info.
        /// </summary>
        /// <param name="documentId">Document ID incoming from calling client.</param>
        /// <returns>Certificate document information stored in database.</returns>
        public CertificateDocumentInfo GetDocumentInfo(string documentId)
        {
            // A null or empty ID raises the same fault as an unknown ID, so clients handle a
            // single fault type for both cases.
            if (string.IsNullOrEmpty(documentId))
            {
                throw new FaultException<DocumentNotFoundFault>(
                    new DocumentNotFoundFault { DocumentId = documentId });
            }

            var info = _serviceDocumentQueueAccess.GetServiceDocument(documentId);
            if (info == null)
            {
                throw new FaultException<DocumentNotFoundFault>(
                    new DocumentNotFoundFault { DocumentId = documentId });
            }

            // Wraps the one queue ID in an array so the same batch lookup used for queries also
            // serves the single-document case.
            var deviceIds = _documentToDeviceServiceAccess.GetDevicesByQueue(new[] { info.QueueId });
            return DocumentRepositoryMapper.Map(info, deviceIds);
        }

        /// <summary>
        /// Queries service documents.
        /// </summary>
        /// <param name="request">Request instance.</param>
        /// <returns>Information about documents.</returns>
        public QueryCertificateDocumentsResponse QueryServiceDocuments(QueryCertificateDocumentsRequest request)
        {
            if (request == null)
            {
                throw new ArgumentNullException(nameof(request));
            }

            // The mapper converts the contract request into the data-access filter type.
            ServiceDocumentsFilter filter = DocumentRepositoryMapper.Map(request);
            var result = _serviceDocumentQueueAccess.GetServiceDocuments(filter);

            // Makes one device lookup for every queue ID in the result rather than one lookup per
            // document. Each document is then mapped with this same combined deviceIds result. If
            // the filter matches nothing, Documents ends up as an empty array.
            var deviceIds = _documentToDeviceServiceAccess
                .GetDevicesByQueue(result.Select(i => i.QueueId).ToArray());

            return new QueryCertificateDocumentsResponse
            {
                Documents = result
                    .Select(info => DocumentRepositoryMapper.Map(info, deviceIds))
                    .ToArray()
            };
        }
    }
}
