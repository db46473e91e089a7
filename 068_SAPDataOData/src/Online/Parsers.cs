/*
 * Turns OData response messages into the client's object model: service documents, metadata
 * models, feeds, entries, properties, errors, batch responses and entity links. Feeds and entries
 * go through a message reader from CreateReader and then one state loop, ReaderStateHandlerAsync.
 * That loop keeps a stack of open containers and attaches each new entity set, entity and
 * navigation property to the container above it. Batch responses are walked the same way with a
 * stack of lists, and each operation is handed back to the request that sent the batch for
 * parsing. Link payloads are read as XML first and, if that throws for any reason, as JSON through
 * small data contract classes.
 */
using SAP.Data.OData.Store;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml.Linq;
using System.Threading.Tasks;
using Microsoft.Data.Edm;
using Microsoft.Data.OData;
using Microsoft.Data.OData.Atom;

using SAP.Data.OData;
using SAP.Data.OData.Online.Store;
using SAP.Data.OData.Online.Wrapper;

namespace SAP.Data.OData.Online
{
    internal class Parsers
    {
        /// <summary>
        /// Namespace of the links and uri root elements that ParseLinkList and ParseLink expect in
        /// XML link payloads.
        /// </summary>
        private const string NamespaceUriDataServices = "http://schemas.microsoft.com/ado/2007/08/dataservices";

        /// <summary>
        /// Reads the response as a service document in one pass, with every annotation accepted and
        /// ATOM metadata reading on, and returns the resulting workspace.
        /// </summary>
        internal static ODataWorkspace ParseServiceDocument(IODataResponseMessage response)
        {
            ODataWorkspace service = null;

            var responseMessage = response;

            var readerSettings = new ODataMessageReaderSettings()
            {
                EnableAtomMetadataReading = true,
                ShouldIncludeAnnotation = s => true,
            };
            using (var reader = new ODataMessageReader(responseMessage, readerSettings))
            {
                service = reader.ReadServiceDocument();
            }

            return service;
        }

        /// <summary>
        /// Reads the response as a metadata document with default reader settings and returns the
        /// EDM model built from it.
        /// </summary>
        internal static IEdmModel ParseMetadata(IODataResponseMessage response)
        {
            IEdmModel metadata = null;

            using (var reader = new ODataMessageReader(response, new ODataMessageReaderSettings()))
            {
                metadata = reader.ReadMetadataDocument();
            }

            return metadata;
        }

        /// <summary>
        /// Builds a reader that the caller owns and must dispose. The settings let the stream be
        /// disposed along with the reader, so the message can be read only once through it. When
        /// metadata is null the reader gets no model.
        /// </summary>
        internal static ODataMessageReader CreateReader(IODataResponseMessage response, ODataMetadata metadata, long receivedMessageSize)
        {
            var settings = new ODataMessageReaderSettings
            {
                EnableAtomMetadataReading = true,
                ShouldIncludeAnnotation = s => true,
                DisableMessageStreamDisposal = false
            };

            // Payloads larger than this many bytes are rejected by the reader's quota check
            // instead of being read in full.
            settings.MessageQuotas.MaxReceivedMessageSize = receivedMessageSize;

            // Parse the response message
            return new ODataMessageReader(response, settings, (metadata == null) ? null : metadata.Metadata);
        }

        /// <summary>
        /// Chooses one payload kind from the reader's candidates. If there are exactly two
        /// candidates, it returns the Feed or Entry one only when the other is ServiceDocument, and
        /// otherwise returns null. With any other number of candidates it returns the first one.
        /// </summary>
        internal static ODataPayloadKindDetectionResult DetectPayloadKind(ODataMessageReader reader)
        {
            ODataPayloadKindDetectionResult payloadKind = null;

            var payloadKinds = reader.DetectPayloadKind();
            // Example: candidates {Feed, ServiceDocument} yield Feed, {Entry, ServiceDocument}
            // yield Entry, and {Feed, Entry} yield null because no ServiceDocument is present.
            if (payloadKinds.Count() == 2)
            {
                if (payloadKinds.Any(k => k.PayloadKind == ODataPayloadKind.Feed || k.PayloadKind == ODataPayloadKind.Entry)
                    && payloadKinds.Any(k => k.PayloadKind == ODataPayloadKind.ServiceDocument))
                {
                    payloadKind = payloadKinds.First(k => k.PayloadKind == ODataPayloadKind.Feed || k.PayloadKind == ODataPayloadKind.Entry);
                }
            }
            else
            {
                // With no candidates at all, First throws InvalidOperationException.
                payloadKind = payloadKinds.First();
            }

            return payloadKind;
        }

        /// <summary>
        /// Detects the payload kind with a short-lived reader. DisableMessageStreamDisposal keeps
        /// the response stream open when that reader is disposed. The first candidate is always
        /// taken, without the Feed/ServiceDocument pairing rule of the other overload.
        /// </summary>
        internal static ODataPayloadKindDetectionResult DetectPayloadKind(IODataResponseMessage response, ODataMetadata metadata)
        {
            var responseMessage = response;

            var readerSettings = new ODataMessageReaderSettings()
            {
                EnableAtomMetadataReading = true,
                ShouldIncludeAnnotation = s => true,
                DisableMessageStreamDisposal = true
            };

            // Parse the response message
            using (var reader = new ODataMessageReader(responseMessage, readerSettings, (metadata == null) ? null : metadata.Metadata))
            {
                // Returning from inside the using block still disposes the reader before the value
                // reaches the caller.
                return reader.DetectPayloadKind().First();
            }
        }

        /// <summary>
        /// Creates a feed reader and lets the shared state loop build the entity set tree.
        /// processDelta asks the loop to record the delta path of the top-level feed.
        /// </summary>
        internal static async Task<IODataEntitySet> ParseFeedAsync(ODataMessageReader reader, Uri baseUri, ODataMetadata metadata, bool processDelta = false)
        {
            // Read the feed using reader
            ODataEntitySet result = null;
            
            var odataReader = await reader.CreateODataFeedReaderAsync();

            // Passing null as the starting parent means the top-level feed has no container, and
            // the loop returns that feed's entity set as its final parent.
            result = (ODataEntitySet)await ReaderStateHandlerAsync(baseUri, metadata, result, odataReader, processDelta);

            return result;
        }

        /// <summary>
        /// Same flow as ParseFeedAsync for a single entry. The loop returns the top-level entity,
        /// or null when the payload has no entry item.
        /// </summary>
        internal static async Task<IODataEntity> ParseEntryAsync(ODataMessageReader reader, Uri baseUri, ODataMetadata metadata)
        {
            ODataEntity result = null;

            var odataReader = await reader.CreateODataEntryReaderAsync();

            result = (ODataEntity)await ReaderStateHandlerAsync(baseUri, metadata, result, odataReader);

            return result;
        }

        /// <summary>
        /// Reads an OData error from an existing reader and keeps only its code and message.
        /// </summary>
        public static IODataError ParseError(ODataMessageReader reader)
        {
            var messageError = reader.ReadError();

            return new ODataError(messageError.ErrorCode, messageError.Message);
        }

        public static IODataError ParseError(IODataResponseMessage response)
        {
            IODataError error = null;

            // Uses default reader settings and disposes the reader once the error has been read.
            using (var reader = new ODataMessageReader(response))
            {
                var messageError = reader.ReadError();

                error = new ODataError(messageError.ErrorCode, messageError.Message);
            }

            return error;
        }

        /// <summary>
        /// Walks a batch response and rebuilds its structure. Top-level operations and change sets
        /// go into one root list. Operations inside a change set are gathered and wrapped in an
        /// ODataResponseChangeSet. HTTP status and selected headers are attached to the resulting
        /// batch.
        /// </summary>
        internal static async Task<IODataResponseBatch> ParseBatchAsync(HttpResponseMessage httpResponse, ODataMessageReader reader, ODataRequest request, long receivedMessageSize)
        {
            ODataResponseBatch result = null;

            var settings = new ODataMessageReaderSettings()
            {
                EnableAtomMetadataReading = true,
                ShouldIncludeAnnotation = s => true,
            };
            settings.MessageQuotas.MaxReceivedMessageSize = receivedMessageSize;

            // The bottom of this stack is always the root list of batch items. A List of
            // IODataResponseSingle sits on top only while a change set is open.
            Stack<object> parents = new Stack<object>();
            parents.Push(new List<IODataResponseBatchItem>());

            var odataReader = reader.CreateODataBatchReader();

            while (odataReader.Read())
            {
                switch (odataReader.State)
                {
                    case ODataBatchReaderState.Operation:
                        {
                            var operationResponseMessage = new ODataBatchResponseMessageWrapper(odataReader.CreateOperationResponseMessage());
                            // Each operation's response message is wrapped and parsed by the
                            // originating request, so every operation is decoded by the same rules
                            // as a single request.
                            var operationResponse = await request.ParseResponse(null, operationResponseMessage);

                            // The type of the list on top of the stack tells whether the operation
                            // belongs to the batch root or to the currently open change set.
                            if (parents.Peek() is List<IODataResponseBatchItem>)
                            {
                                ((List<IODataResponseBatchItem>)parents.Peek()).Add((IODataResponseSingle)operationResponse);
                            }
                            else if (parents.Peek() is List<IODataResponseSingle>)
                            {
                                ((List<IODataResponseSingle>)parents.Peek()).Add((IODataResponseSingle)operationResponse);
                            }

                            break;
                        }
                    // Opens a new list that collects the operations of this change set until
                    // ChangesetEnd.
                    case ODataBatchReaderState.ChangesetStart:
                        {
                            parents.Push(new List<IODataResponseSingle>());
                            break;
                        }
                    // Pops the finished change set and adds it as one item to the root list
                    // beneath it. This relies on change sets never being nested, so the list below
                    // is the root.
                    case ODataBatchReaderState.ChangesetEnd:
                        {
                            var changeSetRequests = (List<IODataResponseSingle>)parents.Pop();
                            ((List<IODataResponseBatchItem>)parents.Peek()).Add(new ODataResponseChangeSet(changeSetRequests));

                            break;
                        }
                }
            }

            // Batch Response was parsed - finish it up
            if(parents.Count > 0)
            {
                // Copy meta data from the original batch response
                var additionalResponseProperties = new Dictionary<string, IEnumerable<string>>();
                // Copies the batch-level HTTP details into properties keyed "http.code",
                // "http.location", "http.etag" and "http.lastModified". Location, ETag and
                // Last-Modified are added only when the header is present.
                using (var responseMessage = new ODataResponseMessage(httpResponse))
                {
                    if (responseMessage.StatusCode.ToString(CultureInfo.InvariantCulture) != null)
                    {
                        // The status code is written with the invariant culture, so the stored
                        // text does not depend on the current locale.
                        additionalResponseProperties.Add("http.code", new List<string> { responseMessage.StatusCode.ToString(CultureInfo.InvariantCulture) });
                    }
                    else
                    {
                        var code = responseMessage.GetHeader("http.code");
                        if (code != null)
                        {
                            additionalResponseProperties.Add("http.code", new List<string> { code });
                        }
                    }

                    var location = responseMessage.GetHeader("Location");
                    if (location != null)
                    {
                        additionalResponseProperties.Add("http.location", new List<string> { location });

                    }
                    var entityTag = responseMessage.GetHeader("ETag");
                    if (entityTag != null)
                    {
                        additionalResponseProperties.Add("http.etag", new List<string> { entityTag });
                    }

                    var lastModified = responseMessage.GetHeader("Last-Modified");
                    if (lastModified != null)
                        additionalResponseProperties.Add("http.lastModified", new List<string> { lastModified });
                }

                // Merges the response headers with the content headers into one dictionary. The
                // final ToDictionary requires header names to be distinct across both collections.
                var headers = httpResponse.Headers.ToDictionary(kv => kv.Key, kv => kv.Value)
                    .Concat(httpResponse.Content.Headers.ToDictionary(kv => kv.Key, kv => kv.Value))
                    .ToDictionary(kv => kv.Key, kv => kv.Value);

                // The root list at the bottom of the stack becomes the batch's item list, in the
                // order the operations and change sets appeared.
                result = new ODataResponseBatch((List<IODataResponseBatchItem>)parents.Peek(), additionalResponseProperties, null, headers);
            }
            return result;
        }

        /// <summary>
        /// Builds an object tree from the reader's start and end events. The stack mirrors the
        /// nesting of the open items. parent always holds the container that the next item attaches
        /// to, and after each End event it is reset to the new top of the stack. When the stack
        /// empties, parent is left holding the outermost item, which is what the method returns.
        /// ODataLib exceptions are reported as ParsingError and all other exceptions as
        /// UnknownError, each wrapped in an ODataParserException.
        /// </summary>
        private static async Task<object> ReaderStateHandlerAsync(Uri baseUri, ODataMetadata metadata, object parent, ODataReader odataReader, bool processDelta = false)
        {
            Stack<object> parents = new Stack<object>();

            try
            {
                while (await odataReader.ReadAsync())
                {
                    switch (odataReader.State)
                    {
                        // A feed nested under a navigation link becomes that link's content. Later
                        // EntryStart events then add entries into this set through the link.
                        case ODataReaderState.FeedStart:
                            {
                                var entitySet = new ODataEntitySet((ODataFeed)odataReader.Item);
                                parents.Push(entitySet);

                                if (parent != null && parent is IODataNavigationProperty)
                                {
                                    ((IODataNavigationProperty)parent).NavigationContent = entitySet;
                                }

                                parent = entitySet;
                                break;
                            }
                        // After the pop, parent stays unchanged if the stack is empty, so the
                        // outermost set remains the result.
                        case ODataReaderState.FeedEnd:
                            {
                                parents.Pop();

                                if (parents.Count != 0)
                                {
                                    parent = parents.Peek();
                                }

                                // parent is an entity set here only when the top-level feed has
                                // just ended. A nested feed ends with its navigation property on
                                // top of the stack, so next and delta links are stored only on the
                                // outermost set.
                                if (parent is ODataEntitySet)
                                {
                                    if (processDelta)
                                        ((ODataEntitySet)parent).DeltaPath = GetDeltaPathFromODataItem(odataReader.Item);

                                    var feed = odataReader.Item as ODataFeed;
                                    // The next page link is stored relative to baseUri. The delta
                                    // path is read from the ATOM feed metadata, which is present
                                    // because the readers enable ATOM metadata reading.
                                    if (feed != null)
                                        ((ODataEntitySet)parent).NextResourcePath = (feed.NextPageLink == null) ? null : baseUri.MakeRelativeUri(feed.NextPageLink).ToString();
                                }

                                break;
                            }
                        case ODataReaderState.EntryStart:
                            {
                                // Entry may be null (e.g. no Location header on a POST)
                                if (odataReader.Item != null)
                                {
                                    var entry = new ODataEntity((ODataEntry)odataReader.Item, baseUri, metadata);
                                    parents.Push(entry);

                                    if (parent != null)
                                    {
                                        if (parent is IODataNavigationProperty)
                                        {
                                            var parentProperty = (IODataNavigationProperty)parent;

                                            // A navigation property whose content is null or a
                                            // string takes the entry as its single value.
                                            // Otherwise its content is the entity set set up by
                                            // FeedStart, and the entry is appended to it.
                                            if (parentProperty.NavigationContent == null || parentProperty.NavigationContent is string)
                                            {
                                                parentProperty.NavigationContent = entry;
                                            }
                                            else
                                            {
                                                ((ODataEntitySet)parentProperty.NavigationContent).Add(entry);
                                            }
                                        }
                                        else if (parent is ODataEntitySet)
                                        {
                                            ((ODataEntitySet)parent).Add(entry);
                                        }
                                    }

                                    parent = entry;
                                }
                                else
                                {
                                    // A null placeholder keeps the pushes and pops balanced, so
                                    // the matching EntryEnd pop does not remove the enclosing
                                    // container. parent is left unchanged.
                                    parents.Push(null);
                                }

                                break;
                            }
                        // At EntryEnd parent is the entity pushed at the matching EntryStart,
                        // because any inner links and feeds have already reset parent back to it.
                        // Properties are converted only now, once the entry has been fully read.
                        case ODataReaderState.EntryEnd:
                            {
                                // Entry may be null (e.g. no Location header on a POST)
                                if (odataReader.Item != null)
                                {
                                    ((ODataEntity)parent).ConvertProperties((ODataEntry)odataReader.Item);
                                }

                                // For a top-level entry the stack becomes empty here, so parent
                                // stays on the entity and the method returns it.
                                parents.Pop();

                                if (parents.Count != 0)
                                {
                                    parent = parents.Peek();
                                }

                                break;
                            }
                        // Registers the link on the entity that owns it and makes the link the
                        // current parent. An expanded feed or entry that follows is therefore
                        // attached as the link's content.
                        case ODataReaderState.NavigationLinkStart:
                            {
                                var navigationLink = (ODataNavigationLink)odataReader.Item;
                                var navigationProperty = new ODataNavigationProperty(navigationLink, baseUri);

                                ((ODataEntity)parent).SetNavigationProperty(navigationLink.Name, navigationProperty);

                                parents.Push(navigationProperty);
                                parent = navigationProperty;

                                break;
                            }
                        // Popping the link makes its owning entity the parent again, so that
                        // entity's remaining links and its EntryEnd apply to it.
                        case ODataReaderState.NavigationLinkEnd:
                            {
                                parents.Pop();

                                if (parents.Count != 0)
                                {
                                    parent = parents.Peek();
                                }

                                break;
                            }
                    }
                }
            }
            catch (Microsoft.Data.OData.ODataException ex)
            {
                // The ODataException catch must come before the general one, because otherwise
                // every exception would be reported as UnknownError.
                throw new SAP.Data.OData.Store.ODataParserException(SAP.Data.OData.Store.ODataParserException.ExceptionErrorCode.ParsingError, ex.Message, ex);
            }
            catch (Exception ex)
            {
                throw new SAP.Data.OData.Store.ODataParserException(SAP.Data.OData.Store.ODataParserException.ExceptionErrorCode.UnknownError, ex.Message, ex);
            }

            return parent;
        }

        /// <summary>
        /// Returns the last path segment of the ATOM link whose relation equals "delta", compared
        /// case-insensitively. Returns null when there is no ATOM feed metadata, no such link, or
        /// the link has no href.
        /// </summary>
        private static string GetDeltaPathFromODataItem(ODataItem oDataItem)
        {
            string result = null;

            var atomFeedMetadata = oDataItem.GetAnnotation<AtomFeedMetadata>();
            if (atomFeedMetadata != null)
            {
                // retrieve the delta resource path from the delta link
                var atomLinkMetadataDelta = atomFeedMetadata.Links.FirstOrDefault(l => string.Compare(l.Relation, "delta", StringComparison.OrdinalIgnoreCase) == 0);
                // Example: an absolute href whose path ends in "a/b/c" gives "c"; only the text
                // after the final slash is kept.
                if (atomLinkMetadataDelta != null && atomLinkMetadataDelta.Href != null)
                    result = atomLinkMetadataDelta.Href.AbsoluteUri.Split('/').Last();
            }

            return result;
        }

        /// <summary>
        /// Reads a single property value. A complex value becomes an ODataPropertyMap built against
        /// its declared type; anything else becomes an ODataProperty. metadata must not be null,
        /// because its model is passed to the reader and used for the type lookup.
        /// </summary>
        public static async Task<IODataPayload> ParseProperty(IODataResponseMessage response, Uri uri, ODataMetadata metadata)
        {
            IODataPayload result = null;

            var responseMessage = response;

            var readerSettings = new ODataMessageReaderSettings()
            {
                EnableAtomMetadataReading = true,
                ShouldIncludeAnnotation = s => true,
            };

            using (var reader = new ODataMessageReader(responseMessage, readerSettings, metadata.Metadata))
            {
                var value = await reader.ReadPropertyAsync();
                if (value.Value is ODataComplexValue)
                {
                    var complex = (Microsoft.Data.OData.ODataComplexValue)value.Value;

                    var typeName = complex.TypeName;
                    // The type is looked up by the name carried in the payload. If the found type
                    // is not a complex type, the as cast passes null to the converter.
                    var complexType = metadata.Metadata.FindDeclaredType(typeName);

                    result = new ODataPropertyMap(ODataUtilities.ConvertComplexProperties(complex, complexType as IEdmComplexType));
                }
                else
                {
                    result = new ODataProperty(null, value, value.Value); 
                }
            }

            return result;
        }

        /// <summary>
        /// Parses a list of entity links. It first expects XML with a links root element in the
        /// data services namespace and uri children. Any exception during the XML attempt,
        /// including a wrong root element, makes it fall back to JSON. Empty or whitespace input is
        /// rejected before either attempt.
        /// </summary>
        internal static IReadOnlyCollection<IODataLink> ParseLinkList(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                throw new SAP.Data.OData.Store.ODataContractViolationException(SAP.Data.OData.Store.ODataContractViolationException.ExceptionErrorCode.InvalidResponseContent, "No payload was returned by the server.");
            }

            List<ODataLink> result = null;

            try
            {
                var ns = XNamespace.Get(NamespaceUriDataServices);

                var xdoc = XDocument.Parse(data);
                // This exception is caught by the catch below like any XML error, so a well-formed
                // XML document with a different root still ends up in the JSON parser.
                if (xdoc.Root.Name != ns + "links") throw new SAP.Data.OData.Store.ODataContractViolationException(SAP.Data.OData.Store.ODataContractViolationException.ExceptionErrorCode.InvalidResponseContent, "The server did not return with the expected payload type.");

                var links = xdoc.Root.Elements(ns + "uri");
                if (links != null)
                {
                    // Each uri element's text becomes one link's ResourcePath, in document order;
                    // a links element with no uri children gives an empty list.
                    result = links.Select(e => new ODataLink { ResourcePath = e.Value }).ToList();
                }
            }
            catch (Exception)
            {
                // The returned payload is not XML, so try to parse as Json.
                var jsonSerializer = new DataContractJsonSerializer(typeof(JsonLinkList));

                JsonLinkList links;
                // The string is turned into UTF-16 bytes, which the JSON serializer reads along
                // with UTF-8.
                using (MemoryStream linkStream = new MemoryStream(Encoding.Unicode.GetBytes(data)))
                {
                    links = (JsonLinkList)jsonSerializer.ReadObject(linkStream);
                }

                result = new List<ODataLink>();
                // Example: a JSON value array holding two objects whose url members are "a" and
                // "b" gives two links with ResourcePath "a" and "b".
                foreach (var item in links.Value)
                {
                    result.Add(new ODataLink { ResourcePath = item.Url });
                }
            }

            return result;
        }

        /// <summary>
        /// Reads a single link. From XML it returns the text of a uri root element in the data
        /// services namespace; from JSON it returns the url member. Empty input is rejected, and
        /// the JSON fallback runs on any failure of the XML attempt, including a wrong root
        /// element.
        /// </summary>
        internal static string ParseLink(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
            {
                throw new SAP.Data.OData.Store.ODataContractViolationException(SAP.Data.OData.Store.ODataContractViolationException.ExceptionErrorCode.InvalidResponseContent, "No payload was returned by the server.");
            }

            try
            {
                var ns = XNamespace.Get(NamespaceUriDataServices);

                var xdoc = XDocument.Parse(data);
                if (xdoc.Root.Name != ns + "uri") throw new SAP.Data.OData.Store.ODataContractViolationException(SAP.Data.OData.Store.ODataContractViolationException.ExceptionErrorCode.InvalidResponseContent, "The server did not return with the expected payload type.");

                return xdoc.Root.Value;
            }
            catch (Exception)
            {
                // The returned payload is not XML, so try to parse as Json.
                var jsonSerializer = new DataContractJsonSerializer(typeof(JsonLink));

                JsonLink content;
                using (MemoryStream contentStream = new MemoryStream(Encoding.Unicode.GetBytes(data)))
                {
                    content = (JsonLink)jsonSerializer.ReadObject(contentStream);
                }

                return content.Url;
            }
        }

        /// <summary>
        /// JSON shape of a single link: a url string plus an optional metadata string. The
        /// serializer creates instances without running constructors, so the private constructor
        /// does not block deserialization.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        private class JsonLink
        {
            private JsonLink() { }
            
            [System.Runtime.Serialization.DataMember(Name = "metadata")]
            public string Metadata { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "url")]
            public string Url { get; set; }
        }

        /// <summary>
        /// One element of the JSON value array; only its url member is read.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        private class Value
        {
            private Value() { }

            [System.Runtime.Serialization.DataMember(Name = "url")]
            public string Url { get; set; }
        }

        /// <summary>
        /// JSON shape of a link list: an optional metadata string and a value array whose elements
        /// map to Value.
        /// </summary>
        [System.Runtime.Serialization.DataContract]
        private class JsonLinkList
        {
            private JsonLinkList() { }

            [System.Runtime.Serialization.DataMember(Name = "metadata")]
            public string Metadata { get; set; }

            [System.Runtime.Serialization.DataMember(Name = "value")]
            public List<Value> Value { get; set; }
        }
    }
}
