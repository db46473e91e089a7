// Stand-in for the old OData library's Microsoft.Data.OData (ODataLib 5.x): reading and writing of $batch
// (multipart/mixed) messages, with change sets, as the SAP OData store uses them. Reading is handed on to the
// served Microsoft.OData.Core 7 batch reader.
namespace Microsoft.Data.OData
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;

    public enum ODataBatchReaderState { Initial, Operation, ChangesetStart, ChangesetEnd, Completed, Exception }

    public sealed class ODataBatchOperationResponseMessage : IODataResponseMessageAsync
    {
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private readonly byte[] body;

        internal ODataBatchOperationResponseMessage(int statusCode, IEnumerable<KeyValuePair<string, string>> headers, byte[] body)
        {
            this.StatusCode = statusCode;
            this.headers.AddRange(headers);
            this.body = body;
        }

        public IEnumerable<KeyValuePair<string, string>> Headers { get { return this.headers; } }
        public int StatusCode { get; set; }

        public string GetHeader(string headerName)
        {
            return HeaderLookup.Find(this.headers, headerName);
        }

        public void SetHeader(string headerName, string headerValue)
        {
            this.headers.RemoveAll(h => string.Equals(h.Key, headerName, StringComparison.OrdinalIgnoreCase));
            this.headers.Add(new KeyValuePair<string, string>(headerName, headerValue));
        }

        public Stream GetStream()
        {
            return new MemoryStream(this.body, false);
        }

        public System.Threading.Tasks.Task<Stream> GetStreamAsync()
        {
            return System.Threading.Tasks.Task.FromResult(this.GetStream());
        }
    }

    public sealed class ODataBatchReader
    {
        private readonly List<KeyValuePair<ODataBatchReaderState, ODataBatchOperationResponseMessage>> steps =
            new List<KeyValuePair<ODataBatchReaderState, ODataBatchOperationResponseMessage>>();
        private int position = -1;

        internal ODataBatchReader(byte[] body, string contentType)
        {
            // The multipart reading is handed on to Microsoft.OData.Core's batch reader.
            var message = new BufferedResponseMessage(body, contentType);
            var settings = new Microsoft.OData.ODataMessageReaderSettings();
            // The whole response is parsed and buffered in this constructor, with the quotas
            // raised to their maxima. The library's reader instead streams parts as Read is called
            // and enforces the caller's MessageQuotas. So here no quota error arises, and any
            // parse error surfaces from the constructor as an ODataException.
            settings.MessageQuotas.MaxReceivedMessageSize = long.MaxValue;
            settings.MessageQuotas.MaxPartsPerBatch = int.MaxValue;
            settings.MessageQuotas.MaxOperationsPerChangeset = int.MaxValue;
            try
            {
                using (var reader = new Microsoft.OData.ODataMessageReader(message, settings))
                {
                    var batch = reader.CreateODataBatchReader();
                    while (batch.Read())
                    {
                        switch (batch.State)
                        {
                            case Microsoft.OData.ODataBatchReaderState.ChangesetStart:
                                this.steps.Add(new KeyValuePair<ODataBatchReaderState, ODataBatchOperationResponseMessage>(ODataBatchReaderState.ChangesetStart, null));
                                break;
                            case Microsoft.OData.ODataBatchReaderState.ChangesetEnd:
                                this.steps.Add(new KeyValuePair<ODataBatchReaderState, ODataBatchOperationResponseMessage>(ODataBatchReaderState.ChangesetEnd, null));
                                break;
                            case Microsoft.OData.ODataBatchReaderState.Operation:
                                var operation = batch.CreateOperationResponseMessage();
                                var operationBody = new MemoryStream();
                                using (var stream = operation.GetStream())
                                {
                                    stream.CopyTo(operationBody);
                                }

                                this.steps.Add(new KeyValuePair<ODataBatchReaderState, ODataBatchOperationResponseMessage>(
                                    ODataBatchReaderState.Operation,
                                    new ODataBatchOperationResponseMessage(operation.StatusCode, operation.Headers, operationBody.ToArray())));
                                break;
                        }
                    }
                }
            }
            catch (Microsoft.OData.ODataException ex)
            {
                throw new ODataException(ex.Message, ex);
            }
        }

        public ODataBatchReaderState State
        {
            get
            {
                if (this.position < 0) return ODataBatchReaderState.Initial;
                return this.position >= this.steps.Count ? ODataBatchReaderState.Completed : this.steps[this.position].Key;
            }
        }

        /// <summary>
        /// Past the last step, Read keeps returning false and State stays Completed, whereas the
        /// library's reader throws an ODataException when Read is called in the Completed state.
        /// </summary>
        public bool Read()
        {
            if (this.position < this.steps.Count)
            {
                this.position++;
            }

            return this.position < this.steps.Count;
        }

        /// <summary>
        /// No state is checked. Before the first Read and after the end this throws
        /// ArgumentOutOfRangeException, and on a change set step it returns null, whereas the
        /// library throws an ODataException when the reader is not in the Operation state.
        /// </summary>
        public ODataBatchOperationResponseMessage CreateOperationResponseMessage()
        {
            return this.steps[this.position].Value;
        }

        internal static string Boundary(string contentType)
        {
            var part = (contentType ?? string.Empty).Split(';').Select(p => p.Trim()).FirstOrDefault(p => p.StartsWith("boundary=", StringComparison.OrdinalIgnoreCase));
            if (part == null)
            {
                throw new ODataException("The batch message has no boundary.");
            }

            return part.Substring(9).Trim('"');
        }

        /// <summary>The batch response body as the message Microsoft.OData.Core reads.</summary>
        private sealed class BufferedResponseMessage : Microsoft.OData.IODataResponseMessage
        {
            private readonly byte[] body;
            private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

            public BufferedResponseMessage(byte[] body, string contentType)
            {
                this.body = body;
                this.headers["Content-Type"] = contentType;
                this.StatusCode = 200;
            }

            public IEnumerable<KeyValuePair<string, string>> Headers { get { return this.headers; } }
            public int StatusCode { get; set; }

            public string GetHeader(string headerName)
            {
                string value;
                return this.headers.TryGetValue(headerName, out value) ? value : null;
            }

            public void SetHeader(string headerName, string headerValue)
            {
                this.headers[headerName] = headerValue;
            }

            public Stream GetStream()
            {
                return new MemoryStream(this.body, false);
            }
        }
    }

    /// <summary>One request of a batch being written: headers are set on it, its body is written to its stream.</summary>
    public sealed class ODataBatchOperationRequestMessage : IODataRequestMessage
    {
        private readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        private readonly MemoryStream stream = new MemoryStream();

        internal ODataBatchOperationRequestMessage(string method, Uri url)
        {
            this.Method = method;
            this.Url = url;
        }

        public IEnumerable<KeyValuePair<string, string>> Headers { get { return this.headers; } }
        public Uri Url { get; set; }
        public string Method { get; set; }

        public string GetHeader(string headerName)
        {
            return HeaderLookup.Find(this.headers, headerName);
        }

        public void SetHeader(string headerName, string headerValue)
        {
            this.headers.RemoveAll(h => string.Equals(h.Key, headerName, StringComparison.OrdinalIgnoreCase));
            this.headers.Add(new KeyValuePair<string, string>(headerName, headerValue));
        }

        public Stream GetStream()
        {
            return this.stream;
        }

        internal byte[] Body
        {
            get { return this.stream.ToArray(); }
        }
    }

    /// <summary>Writes a multipart/mixed batch: operations at top level or inside change sets.</summary>
    public sealed class ODataBatchWriter
    {
        private readonly Stream output;
        private readonly string boundary;
        private readonly List<ODataBatchOperationRequestMessage> pending = new List<ODataBatchOperationRequestMessage>();
        private string changesetBoundary;
        private StringBuilder changeset;

        internal ODataBatchWriter(Stream output, string boundary)
        {
            this.output = output;
            this.boundary = boundary;
        }

        public string ContentType
        {
            get { return "multipart/mixed; boundary=" + this.boundary; }
        }

        /// <summary>
        /// This writes nothing, and no method of this writer checks the order of calls, while the
        /// library's writer throws an ODataException on calls out of order.
        /// </summary>
        public void WriteStartBatch() { }

        public void WriteStartChangeset()
        {
            this.changesetBoundary = "changeset_" + Guid.NewGuid().ToString("N");
            this.changeset = new StringBuilder();
        }

        public ODataBatchOperationRequestMessage CreateOperationRequestMessage(string method, Uri uri)
        {
            this.FlushPending();
            var message = new ODataBatchOperationRequestMessage(method, uri);
            this.pending.Add(message);
            return message;
        }

        public void WriteEndChangeset()
        {
            this.FlushPending();
            this.changeset.Append("--").Append(this.changesetBoundary).Append("--\r\n");
            this.Write("--" + this.boundary + "\r\nContent-Type: multipart/mixed; boundary=" + this.changesetBoundary + "\r\n\r\n" + this.changeset);
            this.changeset = null;
        }

        public void WriteEndBatch()
        {
            this.FlushPending();
            this.Write("--" + this.boundary + "--\r\n");
            this.output.Flush();
        }

        private void FlushPending()
        {
            foreach (var message in this.pending)
            {
                var part = new StringBuilder();
                part.Append("Content-Type: application/http\r\nContent-Transfer-Encoding: binary\r\n");
                var contentId = message.GetHeader("Content-ID");
                if (contentId != null)
                {
                    part.Append("Content-ID: ").Append(contentId).Append("\r\n");
                }

                part.Append("\r\n").Append(message.Method).Append(' ').Append(message.Url.OriginalString).Append(" HTTP/1.1\r\n");
                foreach (var header in message.Headers.Where(h => !string.Equals(h.Key, "Content-ID", StringComparison.OrdinalIgnoreCase)))
                {
                    part.Append(header.Key).Append(": ").Append(header.Value).Append("\r\n");
                }

                var body = message.Body;
                if (body.Length > 0)
                {
                    part.Append("Content-Length: ").Append(body.Length).Append("\r\n");
                }

                // The body goes out as UTF-8 text decoded from its bytes, so bytes that are not
                // valid UTF-8 are replaced, whereas the library writes the body bytes unchanged.
                part.Append("\r\n").Append(Encoding.UTF8.GetString(body)).Append("\r\n");

                if (this.changeset != null)
                {
                    this.changeset.Append("--").Append(this.changesetBoundary).Append("\r\n").Append(part);
                }
                else
                {
                    this.Write("--" + this.boundary + "\r\n" + part);
                }
            }

            this.pending.Clear();
        }

        private void Write(string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            this.output.Write(bytes, 0, bytes.Length);
        }
    }
}
