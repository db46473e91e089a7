/*
 * Forwards certificate document queries to a remote document repository service over a WCF
 * channel, writing a debug entry before and after each remote call.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Documents;

namespace PRIRONOR.TD.Contracts.Clients.Documents.Impl
{
  /// <summary>
  /// Wcf document repository client.
  /// </summary>
  public class DocumentRepositoryServiceClient : ClientBase<IServiceDocumentRepositoryService>, IServiceDocumentRepositoryService
  {
    /// <summary>
    /// Gets or sets a logger instance.
    /// </summary>
    public ILogger Logger { get; set; } = NullLogger.Instance;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public DocumentRepositoryServiceClient(Binding binding, EndpointAddress remoteAddress)
      : base(binding, remoteAddress)
    {
    }

    /// <summary>
    /// Queries a list of certificate documents.
    /// </summary>
    /// <param name="request">Request contents.</param>
    public QueryCertificateDocumentsResponse QueryServiceDocuments(QueryCertificateDocumentsRequest request)
    {
      // Checked first because the log line below reads request.DeviceId.
      if (request == null)
        throw new ArgumentNullException(nameof(request));

      Logger.Debug($"Calling IDocumentRepositoryService.QueryCertificateDocuments deviceId={request.DeviceId}");
      var result = Channel.QueryServiceDocuments(request);
      // Documents?.Length prints an empty count when the response carries no document array.
      Logger.Debug($"IDocumentRepositoryService.QueryCertificateDocuments returning {result.Documents?.Length} documents");
      return result;
    }

    /// <summary>
    /// documentId is not checked: a null id is logged as an empty string and passed to the service
    /// as is.
    /// </summary>
    public CertificateDocumentInfo GetDocumentInfo(string documentId)
    {
      Logger.Debug($"Calling IDocumentRepositoryService.GetDocumentInfo documentId=" + documentId);
      var result = Channel.GetDocumentInfo(documentId);
      Logger.Debug($"IDocumentRepositoryService.GetDocumentInfo returning documentId=" + documentId + " result");
      return result;
    }
  }
}
