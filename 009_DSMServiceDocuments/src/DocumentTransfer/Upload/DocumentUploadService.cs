/*
 * Uploads a document to a gateway with one HTTP PUT per call, passing manifest fields as X-
 * headers and the data as the body. The gateway address is read once in the constructor. Each
 * upload builds the target URI from it, adds headers, sends the bytes and reports success as a
 * bool. Request ids come from the shared session id when one is set, and a fresh correlation id
 * per upload ties its log lines together.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Castle.Core.Logging;
using Microsoft.Practices.ServiceLocation;
using DSMServiceDocuments.DocumentTransfer.Manifest;
using DSMServiceDocuments.DocumentTransfer.Session;

namespace DSMServiceDocuments.DocumentTransfer.Upload
{
    public class DocumentUploadService : IDocumentUploadService
    {
        private const string HeaderDocumentId = "X-DocumentId";
        private const string HeaderTechnicianId = "X-TechnicianId";
        private const string HeaderCanceled = "X-Canceled";
        private const string HeaderRevision = "X-Revision";
        private const string HeaderRequestID = "X-Request-ID";
        private const string CorrelationID = "X-Correlation-Id";

        private const string UploadDocumentPathPart = "document";

        private readonly ILogger _logger = ServiceLocator.Current.GetInstance<ILogger>();

        private readonly ISessionId _uploadSessionId;

        /// <summary>
        /// Read once in the constructor and not reassigned in this class.
        /// </summary>
        private Uri _gatewayUri;

        public DocumentUploadService(IDocumentUploadAddressProvider addressProvider, ISessionId uploadSessionId)
        {
            if (addressProvider == null)
            {
                throw new ArgumentNullException("addressProvider");
            }
            if (uploadSessionId == null)
            {
                throw new ArgumentNullException("uploadSessionId");
            }

            _gatewayUri = addressProvider.Get();
            if (_gatewayUri == null)
            {
                throw new ArgumentException("Document upload URI cannot be null");
            }

            _uploadSessionId = uploadSessionId;
        }

        public async Task<bool> Upload(DocumentManifest manifest, DocumentUploadData data)
        {
            string corrId = null;

            try
            {
                using (var httpClient = new HttpClient())
                {
                    Uri documentUri = new Uri(_gatewayUri, UploadDocumentPathPart);

                    var request = new HttpRequestMessage(HttpMethod.Put, documentUri);
                    // Headers are added before logging so the log line carries the correlation id.
                    // If an exception occurs before this returns, corrId stays null in the error
                    // log.
                    corrId = AddManifestHeaders(request, manifest);

                    _logger.Info($"Document Upload [{corrId}]: Sending document {manifest.DocumentID} to Gateway");

                    // ToArray copies the whole stream content regardless of its position.
                    request.Content = new ByteArrayContent(data.Stream.ToArray());
                    request.Content.Headers.ContentType = data.Mime;

                    var response = await httpClient.SendAsync(request).ConfigureAwait(false);

                    // A non-success status is logged together with the response body and reported
                    // as false instead of thrown.
                    if (!response.IsSuccessStatusCode)
                    {
                        string content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        _logger.Error($"Document Upload [{corrId}]: Failed to send document {manifest.DocumentID} to Gateway. StatusCode: {response.StatusCode}, response: '{content}'");
                    }

                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                _logger.Error($"Document Upload [{corrId}]: Exception occurred when sending document {manifest.DocumentID} to Gateway", ex);
                // Exceptions such as network failures are logged and rethrown, so callers must
                // handle both a false result and an exception.
                throw;
            }
        }

        private string AddManifestHeaders(HttpRequestMessage request, DocumentManifest manifest)
        {
            request.Headers.Add(HeaderDocumentId, manifest.DocumentID);
            request.Headers.Add(HeaderTechnicianId, manifest.Meta.TechnicianID);
            // bool.ToString sends "True" or "False".
            request.Headers.Add(HeaderCanceled, manifest.Canceled.ToString());
            // The revision header is left out entirely when the manifest has no revision.
            if (manifest.Revision.HasValue)
            {
                request.Headers.Add(HeaderRevision, manifest.Revision.Value.ToString());
            }
            // While a session id is set, every upload in that session shares one X-Request-ID;
            // otherwise each request gets its own GUID.
            string requestId = string.IsNullOrEmpty(_uploadSessionId.SessionId) ? Guid.NewGuid().ToString() : _uploadSessionId.SessionId;
            request.Headers.Add(HeaderRequestID, requestId);

            // A new GUID on every call, returned so Upload can tag its log messages with it.
            string correlationId = Guid.NewGuid().ToString();

            request.Headers.Add(CorrelationID, correlationId);
            return correlationId;
        }
    }
}
