/*
 * Sends one OData request over an HTTP client and turns the reply into typed response objects,
 * optionally backed by a payload cache. The request's mode, payload, etag, parameters and
 * cancellation source sit in a nested request-info object. SendRequestAsync builds the HTTP
 * message for that mode, serialising the payload through the payload helpers or streaming a media
 * resource. StartAsync and StartMediaAsync await that call, route HTTP failures through
 * ProcessWebException and hand bodies to ParseResponse. For reads, a cached response can first
 * push its delta token or last-modified time into the request parameters, and a successful read is
 * then stored in the cache or merged into it. Cancel and Dispose both release and clear the
 * request info.
 */
using SAP.Data.OData.Extensions;
using SAP.Data.OData.Online.Wrapper;
using SAP.Data.OData.Store;
using SAP.Net;
using SAP.Net.Extensions;
using SAP.Net.Http;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Xml.Linq;


namespace SAP.Data.OData.Online.Store
{
    /// <summary>
    /// One request per instance. SendRequestAsync, SetUrlAndHeaders and SaveToCache are virtual so
    /// a subclass can change how the message is built and how results reach the cache. StartAsync
    /// checks for the ODataRequestBatch subclass to skip cache eviction.
    /// </summary>
    class ODataRequest : IDisposable
    {
        /// <summary>
        /// Read by nearly every member here. It is set to null by Cancel and Dispose.
        /// </summary>
        protected ODataRequestInfo requestInfo;
        /// <summary>
        /// Passed to entity serialisation and parsing. On delta reads it is also the text prefix
        /// that the delta token is appended to.
        /// </summary>
        protected Uri baseUri;
        /// <summary>
        /// Service metadata handed to every serializer and parser call so payloads can be typed.
        /// </summary>
        protected ODataMetadata metadata;
        internal Queue<string> xmlFeedsFromBatch;
        internal Queue<string> jsonFeedsFromBatch;
        /// <summary>
        /// Makes Dispose(bool) run its release logic at most once.
        /// </summary>
        private bool disposed;

        #region "Utility"

        /// <summary>
        /// Read, and any mode not listed, falls through to GET. Merge maps to PATCH and Update to
        /// PUT, the same verbs SendRequestAsync uses. For example, RequestMode.Create gives "POST".
        /// </summary>
        internal static string MapRequestModeToHttpVerb(RequestMode requestMode)
        {
            string httpVerb = "GET"; // Default Value        

            switch (requestMode)
            {
                case RequestMode.Create:
                    httpVerb = "POST";
                    break;

                case RequestMode.Delete:
                    httpVerb = "DELETE";
                    break;

                case RequestMode.Merge:
                    httpVerb = "PATCH";
                    break;

                case RequestMode.Update:
                    httpVerb = "PUT";
                    break;
            }

            return httpVerb;
        }

        /// <summary>
        /// Assigned once by the constructor. Its SendAsync takes a factory rather than a finished
        /// message, so each lambda in SendRequestAsync must build a complete request, headers and
        /// content included, on its own.
        /// </summary>
        protected SAP.Net.Http.HttpClient NetClient
        {
            get;
            private set;
        }

        // By default the cache should be used
        public bool UseCache
        {
            // Read by StartAsync together with Cache: both must be set before a cached response is
            // consulted or a result is stored. The constructor sets it to true.
            get;
            set;
        }
        #endregion

        #region "Payload"

        /// <summary>
        /// Entities and properties are serialised to text in requestInfo.EntityFormat, then fed
        /// back into this method as strings, so they end up UTF-8 encoded. A null payload returns
        /// null. A raw value whose Value is null yields an empty array. Any type not listed throws
        /// NotSupportedException.
        /// </summary>
        internal byte[] PayloadToBinary(object payload)
        {
            if (payload == null)
                return null;

            // The recursion stops after one level because the serializer returns a string, which
            // the string branch below handles.
            if (payload is IODataEntity)
                return PayloadToBinary(ODataUtilities.SerializeEntity((IODataEntity)payload, baseUri, metadata, requestInfo.EntityFormat));

            if (payload is IODataProperty)
                return PayloadToBinary(ODataUtilities.SerializeProperty((IODataProperty)payload, metadata, requestInfo.EntityFormat));

            if (payload is IODataRawValue)
            {
                IODataRawValue rawValue = payload as IODataRawValue;
                if (rawValue.Value != null)
                    return Encoding.UTF8.GetBytes(rawValue.Value);
                return new byte[0];
            }

            if (payload is string)
                return Encoding.UTF8.GetBytes(((string)payload));

            // Byte arrays go out as the same array instance, so later changes by the caller would
            // show in the body.
            if (payload is byte[])
                return (byte[])payload;
            throw new NotSupportedException("The payload type is not supported.");
        }

        /// <summary>
        /// Strings, byte arrays and unknown types all give null. CreateBinaryContent's TryParse
        /// then fails and no Content-Type header is set. For example, an entity in Json format gets
        /// "application/json;odata=verbose", and in Xml format gets "application/atom+xml".
        /// </summary>
        internal string PayloadToContentType(object payload)
        {
            if (payload == null)
                return null;

            if (payload is IODataEntity)
                return requestInfo.EntityFormat == ODataStore.EntityFormat.Json ? "application/json;odata=verbose" : "application/atom+xml";

            if (payload is IODataProperty)
                return requestInfo.EntityFormat == ODataStore.EntityFormat.Json ? "application/json;odata=verbose" : "application/xml";

            if (payload is IODataRawValue)
                return "text/plain";

            return null;
        }

        /// <summary>
        /// Produces the same serialisation as PayloadToBinary but as text. Byte arrays are not
        /// accepted here and throw NotSupportedException. A raw value may return null.
        /// </summary>
        internal string PayloadToString(object payload)
        {
            if (payload == null)
                return null;

            if (payload is IODataEntity)
                return ODataUtilities.SerializeEntity((IODataEntity)payload, baseUri, metadata, requestInfo.EntityFormat);

            if (payload is IODataProperty)
                return ODataUtilities.SerializeProperty((IODataProperty)payload, metadata, requestInfo.EntityFormat);

            if (payload is IODataRawValue)
                return (payload as IODataRawValue).Value;

            if (payload is string)
                return (string)payload;

            throw new NotSupportedException("The payload type is not supported.");
        }
        #endregion

        #region "Constructor/Init"

        /// <summary>
        /// With no request info given, the defaults are Read mode, Xml format, no payload or
        /// parameters, and a 5 MiB receive limit. Cache stays null, so nothing is cached until it
        /// is assigned.
        /// </summary>
        internal ODataRequest(SAP.Net.Http.HttpClient httpClient, Uri requestUri, Uri baseUri, ODataMetadata metadata, ODataRequestInfo requestInformation = null)
        {
            Uri = requestUri;
            NetClient = httpClient;
            this.baseUri = baseUri;
            this.metadata = metadata;
            // Only the Read branch of SendRequestAsync tolerates null RequestParameters. Create,
            // Delete, Update and Merge read RequestParameters.CustomHeaders directly, so callers
            // must supply parameters for those modes.
            requestInfo = requestInformation == null ? new ODataRequestInfo() : requestInformation;
            UseCache = true;
        }

        /// <summary>
        /// Taken only by Cancel, so two concurrent cancels cannot both dispose the request info.
        /// </summary>
        private object lockObject = new object();
        /// <summary>
        /// An explicit etag wins. Otherwise an entity payload's Etag is used, and with neither, no
        /// If-Match header is sent. For example, a null etag and an entity whose Etag is W/"3" send
        /// If-Match: W/"3".
        /// </summary>
        private void SetIfMatchHeader(HttpRequestMessage request, object payload, string etag)
        {
            var currentEtag = etag ?? ((payload is IODataEntity) ? ((IODataEntity)payload).Etag : null);

            if (currentEtag != null)
                request.Headers.Add("If-Match", currentEtag);
        }

        /// <summary>
        /// Uses HttpRequestHeaders.Add, which rejects content headers such as Content-Type with
        /// InvalidOperationException, so custom headers can only carry request-level names.
        /// </summary>
        private void SetCustomHeaders(HttpRequestMessage request, Dictionary<string, string> customHeaders)
        {
            foreach (var header in customHeaders)
            {
                request.Headers.Add(header.Key, header.Value);
            }
        }
        #endregion

        /// <summary>
        /// The target given at construction. A delta read sends to a URI built from baseUri
        /// instead, without changing this property.
        /// </summary>
        public Uri Uri { get; protected set; }

        #region "Request"

        /// <summary>
        /// Chooses a branch by requestInfo.Mode. Each branch sends with ResponseContentRead and the
        /// request's cancellation token, so the body is fully buffered before the task completes.
        /// The lambdas read requestInfo when they are invoked, not when this method runs.
        /// </summary>
        protected virtual Task<HttpResponseMessage> SendRequestAsync()
        {
            
                switch (requestInfo.Mode)
                {
                    case RequestMode.Create:
                        
                            // POST sends either a streamed media resource or a serialised body.
                            // Unlike DELETE, PUT and PATCH, it never carries an If-Match header.
                            return NetClient.SendAsync(() =>
                            {
                                var requestMessage = new HttpRequestMessage(HttpMethod.Post, Uri);
                                // Set custom request headers if any
                                if (requestInfo.RequestParameters.CustomHeaders.Count != 0)
                                {
                                    SetCustomHeaders(requestMessage, requestInfo.RequestParameters.CustomHeaders);
                                }
                                
                                // Media uploads take the stream path so the resource's InputStream
                                // is sent without being buffered into a byte array first.
                                if (requestInfo.Payload is IODataUploadMediaResource)
                                {
                                    requestMessage.Content = CreateMediaContent();
                                }
                                else
                                {
                                    //binary post is not supported in Gateway
                                    //reject POST media link entity for non-IODataUploadMediaResource
                                    if (Uri.AbsoluteUri.Contains("/$value"))
                                    {
                                        throw new SAP.Net.Http.HttpRequestException("The URI '" + Uri.AbsoluteUri + "' is not valid for POST operation. For POST operations the URI must refer to a service operation or an entity set.");
                                    }
                                    // This path depends on PayloadToBinary, so a payload type it
                                    // does not support throws NotSupportedException here.
                                    requestMessage.Content = CreateBinaryContent();
                                }
                                return requestMessage;
                            }, HttpCompletionOption.ResponseContentRead, requestInfo.CancellationTokenSource.Token);
                        
                    case RequestMode.Delete:
                        
                            // DELETE has no body. Its concurrency check comes only from If-Match,
                            // taken from the explicit etag or from an entity payload.
                            return NetClient.SendAsync(() =>
                            {
                                var requestMessage = new HttpRequestMessage(HttpMethod.Delete, Uri);
                                SetIfMatchHeader(requestMessage, requestInfo.Payload, requestInfo.Etag);

                                if (requestInfo.RequestParameters.CustomHeaders.Count != 0)
                                {
                                    SetCustomHeaders(requestMessage, requestInfo.RequestParameters.CustomHeaders);
                                }
                                return requestMessage;
                            }, HttpCompletionOption.ResponseContentRead, requestInfo.CancellationTokenSource.Token);
                        
                    case RequestMode.Read:
                        
                            // Starts from the normal URI. The block below may replace it with a
                            // delta URI and pick up the last-modified time that SetUrlAndHeaders
                            // copied from a cached payload.
                            var uri = Uri;
                            DateTimeOffset? ifModifiedSince = null;
                            // Tests the concrete ODataRequestParametersSingle class, so other
                            // implementations of the single-parameter interface get neither delta
                            // nor If-Modified-Since handling.
                            if (requestInfo.RequestParameters is SAP.Data.OData.Store.ODataRequestParametersSingle)
                            {
                                string deltaPath = ((SAP.Data.OData.Store.ODataRequestParametersSingle)requestInfo.RequestParameters).GetDeltaToken();
                                if (!string.IsNullOrWhiteSpace(deltaPath))
                                {
                                    // Plain string concatenation with no separator added. The
                                    // stored token, which is the last path segment of the server's
                                    // delta link, must therefore fit directly after baseUri's
                                    // text.
                                    uri = new Uri(baseUri.ToString() + deltaPath);
                                }
                                // Both a delta URI and If-Modified-Since can apply to the same
                                // request when the parameters carry both values.
                                ifModifiedSince = ((SAP.Data.OData.Store.ODataRequestParametersSingle)requestInfo.RequestParameters).GetLastModified();
                            }

                            return NetClient.SendAsync(() =>
                            {
                                var requestMessage = new HttpRequestMessage(HttpMethod.Get, uri);
                                    // Sent only when a timestamp came from the cache. The server
                                    // may then answer 304, and StartAsync resolves that from the
                                    // cached response.
                                    if (ifModifiedSince != null)
                                        {
                                            requestMessage.Headers.IfModifiedSince = ifModifiedSince;
                                        }
                                        requestMessage.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true, NoStore = true };
                                        requestMessage.Headers.Add("Pragma", "no-cache");
                                    // Set custom request headers if any
                                if (requestInfo.RequestParameters != null && requestInfo.RequestParameters.CustomHeaders.Count != 0)
                                {
                                    SetCustomHeaders(requestMessage, requestInfo.RequestParameters.CustomHeaders);
                                }
                                    return requestMessage;
                            }, HttpCompletionOption.ResponseContentRead, requestInfo.CancellationTokenSource.Token);
                        
                    case RequestMode.Update:
                    case RequestMode.Merge:
                        
                            return NetClient.SendAsync(() =>
                            {
                                // Update and Merge share one factory. The mode picks PUT or PATCH,
                                // matching MapRequestModeToHttpVerb.
                                var requestMessage = new HttpRequestMessage((requestInfo.Mode == RequestMode.Update) ? HttpMethod.Put : new HttpMethod("PATCH"), Uri);
                                if (requestInfo.Payload is IODataUploadMediaResource)
                                {
                                    // CreateMediaContent already sets the same parsed content
                                    // type, so these lines repeat it. Media uploads get no
                                    // If-Match header.
                                    requestMessage.Content = CreateMediaContent();
                                    MediaTypeHeaderValue mediaTypeHeader;
                                    MediaTypeHeaderValue.TryParse((requestInfo.Payload as IODataUploadMediaResource).ContentType, out mediaTypeHeader);
                                    requestMessage.Content.Headers.ContentType = mediaTypeHeader;

                                }
                                else
                                {
                                    // The serialised body and If-Match are set together, so entity
                                    // updates and merges carry the entity's etag when one is
                                    // known.
                                    requestMessage.Content = CreateBinaryContent();
                                    SetIfMatchHeader(requestMessage, requestInfo.Payload, requestInfo.Etag);
                                }

                                // Set custom request headers if any
                                if (requestInfo.RequestParameters.CustomHeaders.Count != 0)
                                {
                                    SetCustomHeaders(requestMessage, requestInfo.RequestParameters.CustomHeaders);
                                }
                                return requestMessage;
                            }, HttpCompletionOption.ResponseContentRead, requestInfo.CancellationTokenSource.Token);
                        
                    default:
                        // Any mode value outside the five handled above fails before anything is
                        // sent.
                        throw new ODataContractViolationException(ODataContractViolationException.ExceptionErrorCode.UnexpectedRequestMode, requestInfo.Mode.ToString() + " is not a valid request mode.");
                }
           
        }

        #endregion

        #region "Payload Preparation"

        /// <summary>
        /// Prepare payload for sending. Currently this is a helper method as there is no true synchronous HTTP operaion.
        /// </summary>
        private StreamContent CreateMediaContent()
        {
            // Wraps the resource's InputStream without copying it. Disposing the StreamContent
            // also disposes that stream. An unparseable ContentType leaves the header null.
            var mediaResource = requestInfo.Payload as IODataUploadMediaResource;
            if (mediaResource == null)
                throw new NotSupportedException("Payload is not a media resource.");

            var streamContent = new StreamContent(mediaResource.InputStream);
            MediaTypeHeaderValue mediaTypeHeader;
            MediaTypeHeaderValue.TryParse(mediaResource.ContentType, out mediaTypeHeader);
            streamContent.Headers.ContentType = mediaTypeHeader;
            return streamContent;
        }

        /// <summary>
        /// Serialises the whole payload into memory and labels it with the type chosen by
        /// PayloadToContentType. When that type is null, parsing fails and no Content-Type is sent.
        /// </summary>
        private ByteArrayContent CreateBinaryContent()
        {
            var binaryPayload = new ByteArrayContent(PayloadToBinary(requestInfo.Payload));
            MediaTypeHeaderValue mediaTypeHeader;
            MediaTypeHeaderValue.TryParse(PayloadToContentType(requestInfo.Payload), out mediaTypeHeader);
            binaryPayload.Headers.ContentType = mediaTypeHeader;

            return binaryPayload;
        }
        #endregion

        /// <summary>
        /// Both header views are collected first. A 204 returns a Void response before the body is
        /// touched. Otherwise the body is read as text and a reader, limited to
        /// MaxReceivedMessageSize, detects the payload kind. Each kind is checked against
        /// expectedType (null accepts anything) and wrapped in an ODataResponseSingle. A mismatch
        /// sets a flag that throws UnexpectedPayloadType after the switch. Kinds that are not
        /// handled return null.
        /// </summary>
        internal async Task<IODataResponse> ParseResponse(HttpResponseMessage httpResponse, Microsoft.Data.OData.IODataResponseMessage odataResponse, ODataType? expectedType = null)
        {
            IODataResponse readResponse = null;

            var headers = CollectHeadersFromResponse(odataResponse);
            var allHeadersFromResponse = CollectAllHttpHeadersFromResponse(odataResponse);

            // Returns a Void payload that keeps the headers, such as the location, that callers
            // may still need after a create or update.
            if (odataResponse.StatusCode == 204)
            {
                // According to OData standard 2xx section, we are expecting HTTP 204 status and no payload. We should keep the location in implementing the ODataResponseSingle but keeping payload as null.
                return new ODataResponseSingle(null, ODataType.Void, headers, allHeadersFromResponse);
            }
            // This text copy feeds link, link-list, raw-value and delta parsing. Entries, feeds
            // and errors are read through the reader instead.
            string responseBodyAsText = await ((IODataResponseMessageWrapper)odataResponse).GetResponseStringAsync();

            using (var reader = Parsers.CreateReader(odataResponse, metadata, requestInfo.MaxReceivedMessageSize))
            {
                var payloadKind = Parsers.DetectPayloadKind(reader);
                bool wrongTypeReturned = false;

                switch (payloadKind.PayloadKind)
                {
                    case Microsoft.Data.OData.ODataPayloadKind.Batch:
                        // Batch replies are not checked against expectedType. The batch parser
                        // receives this request and the same size limit.
                        readResponse = await Parsers.ParseBatchAsync(httpResponse, reader, this, requestInfo.MaxReceivedMessageSize);
                        break;

                    case Microsoft.Data.OData.ODataPayloadKind.EntityReferenceLink:
                        // For example, with expectedType Entity and a link in the reply, the flag
                        // is set, break leaves readResponse null, and the check after the switch
                        // throws.
                        if (expectedType != ODataType.Link && expectedType != null)
                        {
                            wrongTypeReturned = true;
                            break;
                        }

                        readResponse = new ODataResponseSingle(new ODataLink { ResourcePath = Parsers.ParseLink(responseBodyAsText) }, ODataType.Link, headers, allHeadersFromResponse);
                        break;

                    case Microsoft.Data.OData.ODataPayloadKind.EntityReferenceLinks:
                        if (expectedType != ODataType.LinkList && expectedType != null)
                        {
                            wrongTypeReturned = true;
                            break;
                        }

                        readResponse = new ODataResponseSingle(new ODataLinkList(Parsers.ParseLinkList(responseBodyAsText)), ODataType.LinkList, headers, allHeadersFromResponse);
                        break;

                    case Microsoft.Data.OData.ODataPayloadKind.Entry:
                        if (expectedType != ODataType.Entity && expectedType != null)
                        {
                            wrongTypeReturned = true;
                            break;
                        }

                        var entity = await Parsers.ParseEntryAsync(reader, baseUri, metadata);
                        // Stores the reply's Last-Modified on the entity. When this entity is
                        // later used as a cached payload, SetDeltaTokenAndLastModified turns it
                        // into If-Modified-Since.
                        entity.LastModified = GetLastModified(odataResponse);
                        readResponse = new ODataResponseSingle(entity, ODataType.Entity, headers, allHeadersFromResponse);
                        break;

                    case Microsoft.Data.OData.ODataPayloadKind.Feed:
                        if (expectedType != ODataType.EntitySet && expectedType != null)
                        {
                            wrongTypeReturned = true;
                            break;
                        }
                        // The delta flag is passed to the feed parser, which receives the reader,
                        // base URI and metadata.
                        var payload = await Parsers.ParseFeedAsync(reader, baseUri, metadata, requestInfo.ShouldProcessDeltaPaths);
                        var entitySet = (ODataEntitySet)payload;
                        entitySet.LastModified = GetLastModified(odataResponse);

                        // Atom replies yield deleted entity references from tombstone elements,
                        // and JSON replies yield the delta link's last segment. Each branch sets
                        // only its own field.
                        if (requestInfo.ShouldProcessDeltaPaths)
                        {
                            if (!string.IsNullOrEmpty(responseBodyAsText))
                            {
                                if (payloadKind.Format == Microsoft.Data.OData.ODataFormat.Atom)
                                {
                                    entitySet.DeletedEntities = ParseDeletedEntitiesXml(responseBodyAsText);
                                }
                                else if (payloadKind.Format == Microsoft.Data.OData.ODataFormat.Json || payloadKind.Format == Microsoft.Data.OData.ODataFormat.VerboseJson)
                                {
                                    entitySet.DeltaPath = ParseDeltaLinkJson(responseBodyAsText);
                                }
                            }
                        }
                        else
                        {
                            // With delta processing off, DeltaPath is cleared. When this set is
                            // later cached, SetDeltaTokenAndLastModified then falls back to
                            // If-Modified-Since instead of a delta token.
                            entitySet.DeltaPath = null;
                        }
                        readResponse = new ODataResponseSingle(entitySet, ODataType.EntitySet, headers, allHeadersFromResponse);
                        break;

                    case Microsoft.Data.OData.ODataPayloadKind.Property:
                        // The nested conditions flag a mismatch only when expectedType is set and
                        // is neither PrimitiveProperty nor ComplexProperty. The finer check
                        // follows after parsing.
                        if (expectedType != ODataType.PrimitiveProperty && expectedType != null)
                            if (expectedType != ODataType.ComplexProperty && expectedType != null)
                            {
                                wrongTypeReturned = true;
                                break;
                            }
                        using (Stream odataStream = odataResponse.GetStream())
                        {
                            // The body was already read into text, so a seekable stream is rewound
                            // before the property is parsed again from the message.
                            if (odataStream.CanSeek)
                                odataStream.Seek(0, SeekOrigin.Begin);

                            IODataPayload payloadAsPayload = await Parsers.ParseProperty(odataResponse, baseUri, metadata);
                            var detectedPayloadType = Extensions.DetectPayloadType(payloadAsPayload);
                            readResponse = new ODataResponseSingle(payloadAsPayload, detectedPayloadType, headers, allHeadersFromResponse);
                        }

                        // After parsing, a property map must have been requested as
                        // ComplexProperty and a single property as PrimitiveProperty. For example,
                        // expecting PrimitiveProperty but receiving a map raises the mismatch.
                        if (expectedType != null)
                        {
                            if (((IODataResponseSingle)readResponse).Payload is IODataPropertyMap)
                            {
                                if (expectedType != ODataType.ComplexProperty)
                                {
                                    wrongTypeReturned = true;
                                    break;
                                }
                            }
                            if (((IODataResponseSingle)readResponse).Payload is IODataProperty)
                            {
                                if (expectedType != ODataType.PrimitiveProperty)
                                    wrongTypeReturned = true;
                            }
                        }
                        break;

                    case Microsoft.Data.OData.ODataPayloadKind.Unsupported:
                        throw new ODataContractViolationException(ODataContractViolationException.ExceptionErrorCode.ResponsePayloadDetectionFailed, "Unsupported payload kind!");

                    case Microsoft.Data.OData.ODataPayloadKind.Value:
                        if (expectedType != ODataType.RawValue && expectedType != null)
                        {
                            wrongTypeReturned = true;
                            break;
                        }
                        // Raw values are taken from the text copy, so binary bodies arrive as
                        // decoded text.
                        readResponse = new ODataResponseSingle(new ODataRawValue(responseBodyAsText), ODataType.RawValue, headers, allHeadersFromResponse);
                        break;

                    case Microsoft.Data.OData.ODataPayloadKind.Error:
                        // Error payloads are accepted whatever was expected. They come back as a
                        // normal response of type Error rather than as an exception.
                        readResponse = new ODataResponseSingle(Parsers.ParseError(reader), ODataType.Error, headers, allHeadersFromResponse);
                        break;



                    // Any other detected kind leaves readResponse null, and the caller receives
                    // null.
                    default:
                        break;
                }

                if (wrongTypeReturned)
                    throw new ODataContractViolationException(ODataContractViolationException.ExceptionErrorCode.UnexpectedPayloadType, "The server did not return with the expected payload type.");

                // Disposed on the success paths only. A throw from the switch or the mismatch
                // check skips this and leaves disposal to the caller's using block.
                var disposableresponse = odataResponse as IDisposable;
                if (disposableresponse != null)
                    disposableresponse.Dispose();

                return readResponse;
            }
        }


        /// <summary>
        /// A missing header or text that DateTimeOffset.TryParse rejects both give null. TryParse
        /// uses the current culture.
        /// </summary>
        private DateTimeOffset? GetLastModified(Microsoft.Data.OData.IODataResponseMessage odataResponse)
        {
            DateTimeOffset? time = null;
            //get last modified time stamp from header
            DateTimeOffset retrivedTime;
            string gmtTimestamp = odataResponse.GetHeader("Last-Modified");
            if (gmtTimestamp != null && DateTimeOffset.TryParse(gmtTimestamp, out retrivedTime))
            {
                time = retrivedTime;
            }
            return time;
        }

        /// <summary>
        /// Builds the short-keyed header map stored on responses. For example, a 201 with Location
        /// and ETag headers gives "http.code" as ["201"], plus "http.location" and "http.etag",
        /// each a one-element list. Last-Modified is copied under "http.lastModified".
        /// </summary>
        private Dictionary<string, IEnumerable<string>> CollectHeadersFromResponse(Microsoft.Data.OData.IODataResponseMessage odataResponse)
        {
            var headers = new Dictionary<string, IEnumerable<string>>();

            if (odataResponse.StatusCode.ToString(CultureInfo.InvariantCulture) != null)
            {
                headers.Add("http.code", new List<string> { odataResponse.StatusCode.ToString(CultureInfo.InvariantCulture) });
            }
            else
            {
                string currStatusCode = odataResponse.GetHeader("http.code");
                if (currStatusCode != null)
                {
                    headers.Add("http.code", new List<string> { currStatusCode });
                }
            }


            string location = odataResponse.GetHeader("Location");
            if (location != null)
            {
                headers.Add("http.location", new List<string> { location });
            }
            ////Adding Etag , to verify the entityTag which could be used while updating entities
               string currentEtag = odataResponse.GetHeader("ETag");
               if (currentEtag != null)
               {
                   headers.Add("http.etag", new List<string> { currentEtag });
               }
               ////Adding LastModified , to provide information about LastModified time stamp of entity
               string LastModified = odataResponse.GetHeader("Last-Modified");
               if (LastModified != null)
               {
                   headers.Add("http.lastModified", new List<string> { LastModified });
               }

            return headers;
        }

        /// <summary>
        /// Copies each header as a one-element list. Dictionary.Add throws ArgumentException if the
        /// enumeration yields the same key twice.
        /// </summary>
        private Dictionary<string, IEnumerable<string>> CollectAllHttpHeadersFromResponse(Microsoft.Data.OData.IODataResponseMessage odataResponse)
        {
            var headers = new Dictionary<string, IEnumerable<string>>();
            foreach (var header in odataResponse.Headers)
            {
                headers.Add(header.Key, new List<string> { header.Value });
            }
            return headers;
        }

        /// <summary>
        /// Expects verbose JSON with a "d" object holding "__delta" and keeps only the text after
        /// the last '/'. For example, a value of "a/b/c" gives "c". A body that is not an object,
        /// or lacks either key, is logged and gives null.
        /// </summary>
        private string ParseDeltaLinkJson(string odataResponseContent)
        {
            string parseDeltaForJsonResponse = null;
            try
            {
                var jsonSerialize = new JavaScriptSerializer();
                var responseArray = jsonSerialize.Deserialize<object>(odataResponseContent) as Dictionary<string, object>;
                var result = responseArray["d"] as Dictionary<string, object>;
                parseDeltaForJsonResponse = result["__delta"].ToString().Split('/').LastOrDefault();
            }
            catch (Exception ex)
            {
                ODataUtilities.Logger.LogError(ex.ToString());
            }
            return parseDeltaForJsonResponse;
        }

        /// <summary>
        /// Collects the ref attribute of each tombstone deleted-entry element that is a direct
        /// child of the root. It returns null, not an empty list, when there are none. A parse
        /// error, or an entry without ref, is logged and also gives null.
        /// </summary>
        private List<string> ParseDeletedEntitiesXml(string responseBodyAsText)
        {
            List<string> deletedEntities = null;
            try
            {
                XElement xel = XElement.Parse(responseBodyAsText);
                XNamespace empNs = "http://purl.org/atompub/tombstones/1.0";
                List<XElement> deletedElements = xel.Elements(empNs + "deleted-entry").ToList();
                if (deletedElements.Count > 0)
                {
                    deletedEntities = deletedElements.Select(e => e.Attribute("ref").Value).ToList();
                }
            }
            catch (Exception ex)
            {
                ODataUtilities.Logger.LogError(ex.ToString());
            }
            return deletedEntities;
        }

        /// <summary>
        /// Sends the request and returns the response body as a stream, with all headers and the
        /// first ETag value. Unlike StartAsync, the HTTP response is not disposed here, so the
        /// returned stream stays readable for the caller. Failures are mapped the same way as in
        /// StartAsync.
        /// </summary>
        public async Task<IODataDownloadMediaResource> StartMediaAsync()
        {
            ODataDownloadMediaResource result = null;
            try
            {
                HttpResponseMessage response = await SendRequestAsync();
                response.EnsureSuccessStatusCodeWithResponse();

                // In case of no-content - such as a Stream with content length 0
                if (response.Content.Headers.ContentLength <= 0 && response.RequestMessage.Method == HttpMethod.Get)
                {
                    return null;
                }

                Dictionary<string, IEnumerable<string>> allHeader;
                using (ODataResponseMessage odataResponse = new ODataResponseMessage(response))
                {
                    // Headers are copied out before the wrapper is disposed, so the resource keeps
                    // them independently.
                    allHeader = CollectAllHttpHeadersFromResponse(odataResponse);
                }

                Stream content = await response.Content.ReadAsStreamAsync();
                // An unknown content length is reported as 0.
                long length = response.Content.Headers.ContentLength.HasValue ? response.Content.Headers.ContentLength.Value : 0;

                result = new ODataDownloadMediaResource(content, response.Content.Headers.ContentType.ToString(), length, allHeader);
                // Matches the key "ETag" exactly and keeps only its first value. With no such
                // header, ETag stays unset.
                foreach (var item in response.Headers)
                {
                    if (item.Key == "ETag")
                    {
                        if (item.Value != null)
                            result.ETag = item.Value.FirstOrDefault();
                    }
                }
            }
            catch (SAP.Net.HttpRequestException webException)
            {
                // ProcessWebException throws on every path, so this catch never falls through to
                // return the null result.
                ProcessWebException(webException);
            }
            catch (Microsoft.Data.OData.ODataException exception)
            {
                // OData library errors and aggregated task errors are both rewrapped as parser
                // response errors, keeping the original as the inner exception.
                throw new ODataParserException(ODataParserException.ExceptionErrorCode.ParserResponseError, ODataParserException.ExceptionErrorCode.ParserResponseError.ToString(), exception);
            }
            catch (AggregateException aggregateException)
            {
                throw new ODataParserException(ODataParserException.ExceptionErrorCode.ParserResponseError, ODataParserException.ExceptionErrorCode.ParserResponseError.ToString(), aggregateException);
            }

            return result;
        }

        /// <summary>
        /// The public entry point never supplies a cached response, so only internal callers get
        /// delta or If-Modified-Since behaviour.
        /// </summary>
        public async Task<IODataResponse> StartAsync(ODataType? expectedType = null)
        {
            return await StartAsync(expectedType, null);
        }

        /// <summary>
        /// The order matters. The cached response is awaited and its delta token or timestamp is
        /// copied into the parameters before SendRequestAsync reads them. A 304 returns the cached
        /// response. A failure status evicts the cached resource before throwing. A successful
        /// result is finally passed to SaveToCache, which may replace it with a merged set.
        /// </summary>
        internal async Task<IODataResponse> StartAsync(ODataType? expectedType = null, Task<IODataResponse> cacheRespone = null)
        {
            IODataResponse result = null;
            var isSuccessful = false;
            IODataResponse innerCacheResponse = null;
            try
            {

                // With UseCache off, the cache task is never awaited, so no delta token or
                // If-Modified-Since reaches the request.
                if (UseCache && cacheRespone != null)
                {
                    innerCacheResponse = await cacheRespone;
                    SetUrlAndHeaders(innerCacheResponse);
                }

                using (HttpResponseMessage response = await SendRequestAsync())
                {
                    // If the request was created with an If-Match or If-None-Match header the
                    // response could result in a 304 Not Modified. In this case the requested
                    // data should be retrieved from the cache.
                    if (response.StatusCode != System.Net.HttpStatusCode.NotModified)
                    {
                        // Removes item from cache when there is an exception during the time when request is send and response is recieved.
                        if (!response.IsSuccessStatusCode && !(this is ODataRequestBatch) && Cache != null)
                        {
                            if (requestInfo.RequestParameters as SAP.Data.OData.Store.ODataRequestParametersSingle != null)
                                await Cache.RemoveAsync((requestInfo.RequestParameters as SAP.Data.OData.Store.ODataRequestParametersSingle).ResourcePath);
                        }
                        response.EnsureSuccessStatusCodeWithResponse();
                        // In case of no-content - such as a Stream with content length 0
                        if (response.Content.Headers.ContentLength <= 0 && response.RequestMessage.Method == HttpMethod.Get)
                        {
                            return null;
                        }

                        using (ODataResponseMessage odataResponse = new ODataResponseMessage(response))
                        {
                            result = await ParseResponse(response, odataResponse, expectedType);
                        }
                    }
                    else
                    {
                        // Awaits the same cache task again, which returns the value already
                        // obtained above.
                        result = await cacheRespone;
                    }

                    // IsSuccessStatusCode covers 200 to 299 only, so a 304 result taken from the
                    // cache is not saved back.
                    isSuccessful = response.IsSuccessStatusCode;
                }
            }
            catch (SAP.Net.HttpRequestException webException)
            {
                ProcessWebException(webException);
            }
            catch (Microsoft.Data.OData.ODataException exception)
            {
                throw new ODataParserException(ODataParserException.ExceptionErrorCode.ParserResponseError, ODataParserException.ExceptionErrorCode.ParserResponseError.ToString(), exception);
            }
            catch (AggregateException aggregateException)
            {
                throw new ODataParserException(ODataParserException.ExceptionErrorCode.ParserResponseError, ODataParserException.ExceptionErrorCode.ParserResponseError.ToString(), aggregateException);
            }

            // Saving needs a successful status, a non-null result, a cache and UseCache, so an
            // empty GET or a 304 leaves the cache untouched.
            if (isSuccessful && Cache != null && result != null && UseCache)
            {
                result = await SaveToCache(result, innerCacheResponse);
            }

            return result;
        }

        /// <summary>
        /// Only an ODataResponseSingle is used. The parameters are hard-cast to
        /// IODataRequestParametersSingle, so other parameter types throw InvalidCastException here.
        /// </summary>
        protected virtual void SetUrlAndHeaders(IODataResponse innerCacheResponse)
        {
            var singleInnerCacheResponse = innerCacheResponse as ODataResponseSingle;
            if (singleInnerCacheResponse != null)
            {
                IODataPayload innerCachedPayload = singleInnerCacheResponse.Payload;
                var singleRequestParamForInnerCachedPayload = (IODataRequestParametersSingle)requestInfo.RequestParameters;
                SetDeltaTokenAndLastModified(innerCachedPayload, singleRequestParamForInnerCachedPayload);
            }
        }

        /// <summary>
        /// Acts only on single responses in Read mode. A plain read stores its payload under
        /// ResourcePath. A delta read returns the merged set instead of the raw delta. Other modes
        /// return the result unchanged.
        /// </summary>
        protected virtual async Task<IODataResponse> SaveToCache(IODataResponse result, IODataResponse innerCacheResponse)
        {
            var singleResponse = result as IODataResponseSingle;
            if (singleResponse != null && requestInfo.Mode == RequestMode.Read)
            {
                var simpleRequestParameter = (IODataRequestParametersSingle)requestInfo.RequestParameters;
                string url = simpleRequestParameter.ResourcePath;

                // The delta token checked here is the one SetUrlAndHeaders copied from the cached
                // payload earlier in the same StartAsync call.
                if (!IsDeltaRequest(simpleRequestParameter))
                {
                    await Cache.AddAsync(singleResponse.Payload, url);
                }
                else
                {
                    return await MergeCacheAndResponse(innerCacheResponse, singleResponse, url);
                }
            }
            return result;
        }

        /// <summary>
        /// Works on a deep copy, so the cached response object is not changed. The merged copy is
        /// stored under the same key and returned without headers. If either side is not an entity
        /// set, nothing is stored and null is returned.
        /// </summary>
        protected async Task<IODataResponse> MergeCacheAndResponse(IODataResponse innerCacheResponse, IODataResponseSingle singleResponse, string url)
        {
            ODataResponseSingle mergedResponse = null;

            ODataEntitySet existingODataEntitySet = ((ODataResponseSingle)innerCacheResponse).Payload as ODataEntitySet;
            ODataEntitySet deltaODataEntitySet = singleResponse.Payload as ODataEntitySet;
            if (existingODataEntitySet != null && existingODataEntitySet.PayloadType == ODataType.EntitySet
                && singleResponse.PayloadType == ODataType.EntitySet)
            {
                ODataEntitySet deepCopiedCurrentEntitySet = (ODataEntitySet)existingODataEntitySet.DeepCopy();
                deepCopiedCurrentEntitySet.MergeCacheAndDeltaResponse(deltaODataEntitySet);
                mergedResponse = new ODataResponseSingle(deepCopiedCurrentEntitySet, ODataType.EntitySet);
                //Store the $delta merged result in cache 
                await Cache.AddAsync(deepCopiedCurrentEntitySet, url);
            }
            return mergedResponse;
        }

        /// <summary>
        /// An entity set with a DeltaPath sets the delta token. An entity set without one, and any
        /// entity, set the last-modified time instead. Payloads of other types change nothing.
        /// </summary>
        protected void SetDeltaTokenAndLastModified(IODataPayload cachedPayload, IODataRequestParametersSingle singleRequestParamForCachedPayload)
        {
            if (cachedPayload != null)
            {
                if (cachedPayload is IODataEntitySet)
                {
                    // The type test uses the interface but the cast uses the concrete class. Any
                    // other entity-set implementation is skipped entirely.
                    var entitySet = cachedPayload as ODataEntitySet;
                    if (entitySet != null)
                    {
                        if (!string.IsNullOrWhiteSpace(entitySet.DeltaPath))
                        {
                            string deltaTokenFromCachedPayload = entitySet.DeltaPath;
                            singleRequestParamForCachedPayload.SetDeltaToken(deltaTokenFromCachedPayload);
                        }
                        else
                        {
                            singleRequestParamForCachedPayload.SetLastModified(((IODataEntitySet)cachedPayload).LastModified);
                        }
                    }

                }
                else if (cachedPayload is IODataEntity)
                {
                    //Set Last mofified time as request header IfModifiedSince with cached payload
                    singleRequestParamForCachedPayload.SetLastModified(((IODataEntity)cachedPayload).LastModified);
                }
            }
        }

        /// <summary>
        /// True only for non-null parameters whose delta token is not null, empty or whitespace.
        /// </summary>
        internal static bool IsDeltaRequest(IODataRequestParametersSingle singleRequestParameter)
        {
            if (singleRequestParameter != null && !string.IsNullOrWhiteSpace(singleRequestParameter.GetDeltaToken()))
                return true;
            return false;
        }

        /// <summary>
        /// Always throws. A status of 0 becomes a network error. A non-empty body becomes a
        /// response error, carrying the parsed OData error when the body is one. Otherwise the
        /// original exception is rethrown.
        /// </summary>
        private void ProcessWebException(SAP.Net.HttpRequestException webException)
        {
            ODataUtilities.Logger.LogError("networking exception> " + webException.Message);

            if (webException.StatusCode == 0)
            {
                throw new ODataNetworkException(ODataNetworkException.ExceptionErrorCode.NetworkError, webException.Message, webException);
            }

            // Check if we have a response to a webrequest in the exception
            if (webException.Response != null && webException.Response.Length != 0)
            {
                ODataError odataError = null;
                // Rebuilds a response message from the status, headers and body kept on the
                // exception so the normal OData parsers can read it.
                using (MemoryResponseMessage message = new MemoryResponseMessage((int)webException.StatusCode, webException.Headers, webException.Response))
                {
                    try
                    {
                        // A body that is not an OData error leaves odataError null. The response
                        // error below is still thrown, just without it.
                        if (Parsers.DetectPayloadKind(message, metadata).PayloadKind == Microsoft.Data.OData.ODataPayloadKind.Error)
                        {
                            IODataError error = Parsers.ParseError(message);
                            odataError = new ODataError(error.Code, error.Message);
                        }
                    }
                    catch (Exception newException)
                    {
                        // Exception handling is done one level above
                        throw new ODataNetworkException(ODataNetworkException.ExceptionErrorCode.NetworkResponseError, newException.Message, newException);
                    }
                }

                throw new ODataNetworkException(ODataNetworkException.ExceptionErrorCode.NetworkResponseError, webException.Message, webException, odataError);
            }

            throw webException;
        }
        #region "Cache"

        /// <summary>
        /// Null disables both reading from and writing to the cache, whatever UseCache says.
        /// </summary>
        internal ODataPayloadCache Cache { get; set; }

        #endregion

        #region "ODataRequestInfo"

        /// <summary>
        /// Per-request settings bundle. It owns the cancellation token source that every send
        /// passes on.
        /// </summary>
        internal class ODataRequestInfo : IDisposable
        {
            /// <summary>
            /// Created eagerly, so each request has a usable token even if none is assigned.
            /// </summary>
            private CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
            private bool disposed;

            public ODataRequestInfo()
            {
                Mode = RequestMode.Read;
                Payload = null;
                RequestParameters = null;
                Etag = null;
                EntityFormat = ODataStore.EntityFormat.Xml;
                ShouldProcessDeltaPaths = false;
                // 5242880 is 5 × 1024 × 1024 bytes.
                MaxReceivedMessageSize = 5242880L;
            }

            public RequestMode Mode
            {
                get;
                set;
            }

            public object Payload
            {
                get;
                set;
            }

            public IODataRequestParameters RequestParameters
            {
                get;
                set;
            }

            public string Etag
            {
                get;
                set;
            }

            public ODataStore.EntityFormat EntityFormat
            {
                get;
                set;
            }

            public bool ShouldProcessDeltaPaths
            {
                get;
                set;
            }

            public long MaxReceivedMessageSize
            {
                get;
                set;
            }

            public ODataStore.StoreOptions.ODataContentIdLocation ContentIdLocation
            {
                get;
                set;
            }

            /// <summary>
            /// The setter replaces the source without disposing the previous one. Dispose releases
            /// only whichever source is current at that time.
            /// </summary>
            public CancellationTokenSource CancellationTokenSource { get { return cancellationTokenSource; } set { cancellationTokenSource = value; } }

            /// <summary>
            /// Disposes the token source once and clears it. Repeat calls return at the disposed
            /// check.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposed)
                    return;

                if (disposing)
                {
                    if (cancellationTokenSource != null)
                    {
                        cancellationTokenSource.Dispose();
                        cancellationTokenSource = null;
                    }
                }

                disposed = true;
            }

            public void Dispose()
            {
                Dispose(true);
            }
        }
        #endregion

        /// <summary>
        /// Cancels the token first so in-flight sends observe it, then disposes and drops the
        /// request info. A second Cancel, or a later Dispose, then finds nothing to do.
        /// </summary>
        public void Cancel()
        {
            lock (lockObject)
            {
                if (requestInfo == null || requestInfo.CancellationTokenSource == null)
                {
                    return;
                }
                requestInfo.CancellationTokenSource.Cancel();
                requestInfo.Dispose();
                requestInfo = null;
            }
        }

        /// <summary>
        /// Releases the request info only on explicit disposal. The disposed flag makes repeat
        /// calls no-ops.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                if (requestInfo != null)
                {
                    requestInfo.Dispose();
                    requestInfo = null;
                }
            }

            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
