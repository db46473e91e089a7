// Stand-in for the old OData library's Microsoft.Data.OData (ODataLib 5.x): the message reader. It reads the whole
// message body once (within the size quota) and detects and reads the OData V2 payload kinds the callers ask for:
// $metadata (EdmxReader), feeds and entries, properties, errors, service documents and batch responses.
namespace Microsoft.Data.OData
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Web.Script.Serialization;
    using System.Xml.Linq;
    using Microsoft.Data.Edm;

    /// <summary>
    /// Unlike ODataLib, whose message reader throws an ODataException when a second read method is
    /// called on the same instance, this stub caches the body and lets any number of read methods
    /// run on one message.
    /// </summary>
    public sealed class ODataMessageReader : IDisposable
    {
        private readonly IODataResponseMessage message;
        private readonly ODataMessageReaderSettings settings;
        private readonly IEdmModel model;
        private byte[] body;

        public ODataMessageReader(IODataResponseMessage responseMessage)
            : this(responseMessage, new ODataMessageReaderSettings(), null)
        {
        }

        public ODataMessageReader(IODataResponseMessage responseMessage, ODataMessageReaderSettings settings)
            : this(responseMessage, settings, null)
        {
        }

        public ODataMessageReader(IODataResponseMessage responseMessage, ODataMessageReaderSettings settings, IEdmModel model)
        {
            this.message = responseMessage;
            this.settings = settings ?? new ODataMessageReaderSettings();
            this.model = model;
        }

        private string ContentType
        {
            get { return (this.message.GetHeader("Content-Type") ?? string.Empty).ToLowerInvariant(); }
        }

        private byte[] Body
        {
            get
            {
                if (this.body == null)
                {
                    var stream = this.message.GetStream();
                    if (stream.CanSeek)
                    {
                        stream.Seek(0, SeekOrigin.Begin);
                    }

                    var copy = new MemoryStream();
                    stream.CopyTo(copy);
                    if (stream.CanSeek)
                    {
                        stream.Seek(0, SeekOrigin.Begin);
                    }

                    // The stub disposes a non-seekable stream as soon as it has been buffered,
                    // while ODataLib leaves the stream open until the message reader itself is
                    // disposed.
                    if (!this.settings.DisableMessageStreamDisposal && !stream.CanSeek)
                    {
                        stream.Dispose();
                    }

                    if (copy.Length > this.settings.MessageQuotas.MaxReceivedMessageSize)
                    {
                        throw new ODataException("The size of the message exceeds the maximum of " + this.settings.MessageQuotas.MaxReceivedMessageSize + " bytes.");
                    }

                    this.body = copy.ToArray();
                }

                return this.body;
            }
        }

        private string Text
        {
            get { return DecodeText(this.Body); }
        }

        internal static string DecodeText(byte[] bytes)
        {
            using (var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// ODataLib detects payload kinds mainly from the Content-Type header; apart from
        /// multipart/mixed, this stub ignores the header, looks at the body's first character and
        /// XML root or JSON keys, and always returns exactly one result.
        /// </summary>
        public IEnumerable<ODataPayloadKindDetectionResult> DetectPayloadKind()
        {
            var results = new List<ODataPayloadKindDetectionResult>();
            string contentType = this.ContentType;
            if (contentType.StartsWith("multipart/mixed", StringComparison.Ordinal))
            {
                results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Batch, ODataFormat.Batch));
                return results;
            }

            string text = this.Text.TrimStart();
            if (text.StartsWith("<", StringComparison.Ordinal))
            {
                XElement root;
                try
                {
                    root = XDocument.Parse(text).Root;
                }
                catch (System.Xml.XmlException)
                {
                    results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Value, ODataFormat.RawValue));
                    return results;
                }

                switch (root.Name.LocalName)
                {
                    case "feed": results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Feed, ODataFormat.Atom)); break;
                    case "entry": results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Entry, ODataFormat.Atom)); break;
                    case "service": results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.ServiceDocument, ODataFormat.Atom)); break;
                    case "Edmx": results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.MetadataDocument, ODataFormat.Metadata)); break;
                    case "error": results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Error, ODataFormat.Atom)); break;
                    case "links": results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.EntityReferenceLinks, ODataFormat.Atom)); break;
                    case "uri": results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.EntityReferenceLink, ODataFormat.Atom)); break;
                    default:
                        results.Add(root.Name.Namespace == AtomPayloadReader.Data
                            ? new ODataPayloadKindDetectionResult(ODataPayloadKind.Property, ODataFormat.Atom)
                            : new ODataPayloadKindDetectionResult(ODataPayloadKind.Unsupported, ODataFormat.Atom));
                        break;
                }

                return results;
            }

            if (text.StartsWith("{", StringComparison.Ordinal))
            {
                var json = new JavaScriptSerializer().DeserializeObject(text) as IDictionary<string, object>;
                if (json != null && json.ContainsKey("error"))
                {
                    results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Error, ODataFormat.VerboseJson));
                    return results;
                }

                var d = JsonPayloadReader.Unwrap(json) as IDictionary<string, object>;
                if (d != null && d.ContainsKey("EntitySets"))
                {
                    results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.ServiceDocument, ODataFormat.VerboseJson));
                }
                else if (d != null && d.ContainsKey("uri") && d.Count == 1)
                {
                    results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.EntityReferenceLink, ODataFormat.VerboseJson));
                }
                else if (JsonPayloadReader.IsFeed(d))
                {
                    results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Feed, ODataFormat.VerboseJson));
                }
                else if (d != null && d.ContainsKey("__metadata"))
                {
                    results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Entry, ODataFormat.VerboseJson));
                }
                else if (d != null && d.Count == 1)
                {
                    results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Property, ODataFormat.VerboseJson));
                }
                else
                {
                    results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Unsupported, ODataFormat.VerboseJson));
                }

                return results;
            }

            results.Add(new ODataPayloadKindDetectionResult(ODataPayloadKind.Value, ODataFormat.RawValue));
            return results;
        }

        public IEdmModel ReadMetadataDocument()
        {
            return EdmxReader.Read(XDocument.Parse(this.Text));
        }

        public ODataWorkspace ReadServiceDocument()
        {
            string text = this.Text.TrimStart();
            var workspace = new ODataWorkspace();
            if (text.StartsWith("<", StringComparison.Ordinal))
            {
                workspace.Collections = XDocument.Parse(text).Descendants().Where(e => e.Name.LocalName == "collection")
                    .Select(e => (string)e.Attribute("href")).ToList();
            }
            else
            {
                var d = (IDictionary<string, object>)JsonPayloadReader.Unwrap(new JavaScriptSerializer().DeserializeObject(text));
                workspace.Collections = ((System.Collections.IEnumerable)d["EntitySets"]).Cast<object>().Select(o => o.ToString()).ToList();
            }

            return workspace;
        }

        /// <summary>
        /// Both factory methods read whatever feed or entry the body holds, unlike ODataLib, where
        /// the feed reader fails on an entry payload and the entry reader fails on a feed payload.
        /// </summary>
        public Task<ODataReader> CreateODataFeedReaderAsync()
        {
            return Task.FromResult(this.CreateReader());
        }

        public Task<ODataReader> CreateODataEntryReaderAsync()
        {
            return Task.FromResult(this.CreateReader());
        }

        private ODataReader CreateReader()
        {
            try
            {
                string text = this.Text.TrimStart();
                if (text.StartsWith("<", StringComparison.Ordinal))
                {
                    return new ODataReader(new AtomPayloadReader(this.model).ReadTop(XDocument.Parse(text).Root));
                }

                var d = JsonPayloadReader.Unwrap(new JavaScriptSerializer().DeserializeObject(text));
                return new ODataReader(new JsonPayloadReader(this.model).ReadTop(d));
            }
            catch (ODataException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new ODataException(ex.Message, ex);
            }
        }

        public Task<ODataProperty> ReadPropertyAsync()
        {
            string text = this.Text.TrimStart();
            if (text.StartsWith("<", StringComparison.Ordinal))
            {
                var root = XDocument.Parse(text).Root;
                return Task.FromResult(new AtomPayloadReader(this.model).ReadProperty(root, null));
            }

            var d = (IDictionary<string, object>)JsonPayloadReader.Unwrap(new JavaScriptSerializer().DeserializeObject(text));
            var pair = d.First();
            return Task.FromResult(new JsonPayloadReader(this.model).ReadProperty(pair.Key, pair.Value, null));
        }

        public ODataError ReadError()
        {
            string text = this.Text.TrimStart();
            if (text.StartsWith("<", StringComparison.Ordinal))
            {
                var root = XDocument.Parse(text).Root;
                return new ODataError
                {
                    ErrorCode = (string)root.Elements().FirstOrDefault(e => e.Name.LocalName == "code"),
                    Message = (string)root.Elements().FirstOrDefault(e => e.Name.LocalName == "message")
                };
            }

            var json = (IDictionary<string, object>)new JavaScriptSerializer().DeserializeObject(text);
            var error = (IDictionary<string, object>)json["error"];
            object code, messageValue;
            error.TryGetValue("code", out code);
            error.TryGetValue("message", out messageValue);
            var messageDictionary = messageValue as IDictionary<string, object>;
            return new ODataError
            {
                ErrorCode = code == null ? null : code.ToString(),
                Message = messageDictionary != null ? (string)messageDictionary["value"] : (string)messageValue
            };
        }

        public ODataBatchReader CreateODataBatchReader()
        {
            return new ODataBatchReader(this.Body, this.message.GetHeader("Content-Type"));
        }

        /// <summary>
        /// Dispose only drops the cached body and never disposes the message stream, unlike
        /// ODataLib, where disposing the reader disposes the stream unless
        /// DisableMessageStreamDisposal is set.
        /// </summary>
        public void Dispose()
        {
            this.body = null;
        }
    }
}
