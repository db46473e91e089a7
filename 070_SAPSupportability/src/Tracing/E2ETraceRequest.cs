/*
 * Records one HTTP exchange inside a trace step as a view over a Message object. Getters read
 * straight from the message and setters write to it, while SapXmlElement attributes describe how
 * each value appears in the BTX XML. Callers fill in the request line, headers, byte counts and
 * return code, and call the Mark methods around sending and receiving to stamp the timing. Once
 * EndRequest runs, every setter and Mark method throws, so the recorded data is frozen before the
 * transaction is serialized. Basic authorization credentials in request headers are masked before
 * they are stored.
 */
namespace SAP.Supportability.Tracing
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;

    public sealed class E2ETraceRequest : IE2ETraceRequest
    {
        internal enum RequestState
        {
            Started = 1,
            Ended = 2
        }

        /// <summary>
        /// Return code shown until SetReturnCode is called. It matches the XML default value, so an
        /// unfinished request serializes as open.
        /// </summary>
        private const string returnCodeOpen = "(OPEN)";
        private Message message;

        [SapXmlElement(ElementName = "id", IsAttribute = true)]
        public uint Id
        {
            get { return this.message.Id; }
        }

        [SapXmlElement(ElementName = "name", IsMandatory = true, IsAttribute = true)]
        public string Name
        {
            get { return this.message.Name; }
        }

        [SapXmlElement(ElementName = "localPort", IsAttribute = true)]
        public ushort? LocalPort
        {
            get { return this.message.LocalPort; }
        }

        [SapXmlElement(ElementName = "protocol", IsAttribute = true)]
        public MessageProtocol? Protocol
        {
            get { return this.message.Protocol; }
        }

        [SapXmlElement(ElementName = "requestHeader", IsCData = true)]
        public string RequestHeaders
        {
            get { return this.message.RequestHeader; }
            set { this.SetRequestHeaders(value); }
        }

        [SapXmlElement(ElementName = "responseHeader", IsCData = true)]
        public string ResponseHeaders
        {
            get { return this.message.ResponseHeader; }
            set { this.SetResponseHeaders(value); }
        }

        public string PassportHttpHeader
        {
            // Header string of the passport that E2ETraceStep.StartRequest builds for this
            // request.
            get { return this.message.Passport.HeaderString; }
        }

        public string CorrelationIdHttpHeader
        {
            // Correlation id of the form guid hex, step index, request index, joined by dashes and
            // set by E2ETraceStep.StartRequest.
            get { return this.message.CorrelationId; }
        }

        [SapXmlElement(ElementName = "dsrGuid", IsAttribute = true, Format="hexBinary")]
        public Guid TransactionId
        {
            get { return this.message.TransactionId; }
        }

        internal RequestState State
        {
            get;
            set;
        }

        /// <summary>
        /// Only EndRequest moves this to Ended, and nothing moves it back.
        /// </summary>
        private RequestState requestState = RequestState.Started;

        private E2ETraceRequest() { }

        /// <summary>
        /// Constructs a new trace request.
        /// </summary>
        public E2ETraceRequest(Message message)
        {
            this.message = message;
            // Overwrites any return code already on the message with the open marker.
            this.message.ReturnCode = returnCodeOpen;
        }

        public void EndRequest()
        {
            // A second call does nothing. E2ETraceStep.EndStep calls this for every request, so
            // ending a step freezes all of its requests.
            if (this.requestState == (RequestState.Ended))
            {
                return;
            }

            this.requestState = RequestState.Ended;
        }

        private void CheckOperation()
        {
            // Guard shared by every mutating member: after EndRequest they throw
            // InvalidOperationException instead of changing the message.
            if (this.requestState == RequestState.Ended)
            {
                throw new InvalidOperationException("Modification is not allowed");
            }
        }

        [SapXmlElement(ElementName = "firstByteReceived", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset? FirstByteReceived
        {
            get { return this.message.FirstByteReceived; }
        }
        
        [SapXmlElement(ElementName = "firstByteSent", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset? FirstByteSent
        {
            get { return this.message.FirstByteSent; }
        }
        
        public void MarkSending()
        {
            this.CheckOperation();
            // Stamps local time with its offset. MarkReceived later needs this value.
            this.message.FirstByteSent = DateTimeOffset.Now;
        }

        [SapXmlElement(ElementName = "lastByteReceived", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset? LastByteReceived
        {
            get { return this.message.LastByteReceived; }
        }

        [SapXmlElement(ElementName = "lastByteSent", Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset? LastByteSent
        {
            get { return this.message.LastByteSent; }
        }

        public void MarkSent()
        {
            this.CheckOperation();
            this.message.LastByteSent = DateTimeOffset.Now;
        }

        public void MarkReceiving()
        {
            this.CheckOperation();
            this.message.FirstByteReceived = DateTimeOffset.Now;
        }
        
        public void MarkReceived()
        {
            this.CheckOperation();
            this.message.LastByteReceived = DateTimeOffset.Now;
            // Duration is the difference in ticks (100 ns units) between the last byte received
            // and the first byte sent. MarkSending must have run first, or reading
            // FirstByteSent.Value throws. Example: sending at 10:00:00.000 and finishing at
            // 10:00:00.250 gives 2,500,000.
            this.Duration = (ulong)(this.message.LastByteReceived.Value.Ticks - this.message.FirstByteSent.Value.Ticks);
        }

        [SapXmlElement(ElementName = "sent")]
        public ulong ByteCountSent
        {
            get { return this.message.Sent; }

            set { SetByteCountSent(value); }
        }

        public void SetByteCountSent(ulong count)
        {
            this.CheckOperation();
            this.message.Sent = count;
        }

        [SapXmlElement(ElementName = "rcvd")]
        public ulong ByteCountReceived
        {

            get { return this.message.Received; }
            
            set { this.SetByteCountReceived(value); }

        }

        public void SetByteCountReceived(ulong count)
        {
            this.CheckOperation();
            this.message.Received = count;
        }

        [SapXmlElement("requestLine", IsCData = true, IsMandatory = true)]
        public string RequestLine
        {
            // The request line must be set before the dictionary overload of SetRequestHeaders is
            // called.
            get { return this.message.RequestLine; }
            set { this.SetRequestLine(value); }
        }


        [SapXmlElement(ElementName = "returnCode", IsMandatory = true, DefaultValue = "(OPEN)")]
        public string ReturnCode
        {
            get { return this.message.ReturnCode; }
            set { this.SetReturnCode(value); }
        }

        [SapXmlElement(ElementName = "duration")]
        public ulong Duration
        {
            get { return this.message.Duration; }
            set { this.SetDuration(value); }
        }

        [SapXmlElement(ElementName = "ClientTrace")]
        public IEnumerable<ClientTraceType> ClientTrace
        {
            get { return this.message.ClientTrace; }
        }

        [SapXmlElement(ElementName = "x-timestamp", IsMandatory = true, Format = "dd.MM.yyyy HH:mm:ss.fff \\G\\M\\Tzzz")]
        public DateTimeOffset XTimeStamp
        {
            get { return this.message.XTimeStamp; }
        }

        /// <summary>
        /// Sets HTTP request headers for the trace message.
        /// </summary>
        /// <param name="headers"></param>
        public void SetRequestHeaders(string headers)
        {
            this.CheckOperation();
            // Adds a trailing newline when it is missing, then masks a Basic Authorization value.
            // Null and empty strings are stored as given.
            headers = EnsureHeadersEndWithNewLine(headers);
            this.message.RequestHeader = RemoveSensitiveDataFromInlineHeader(headers);
        }

        /// <summary>
        /// Sets HTTP response headers for the trace message
        /// </summary>
        /// <param name="headers"></param>
        public void SetResponseHeaders(string headers)
        {
            this.CheckOperation();
            headers = EnsureHeadersEndWithNewLine(headers);
            // Response headers are stored without masking.
            this.message.ResponseHeader = headers;
        }

        private static string EnsureHeadersEndWithNewLine(string headers)
        {
            // Null, empty and already terminated text comes back unchanged, while "A: 1" becomes
            // "A: 1\n".
            if (headers != null && headers.Length > 0 && !headers.EndsWith("\n"))
            {
                headers += "\n";
            }
            return headers;
        }

        public void SetRequestHeaders(IReadOnlyDictionary<string, string> headers)
        {
            this.CheckOperation();
            // Builds the full header block from the request line, Environment.NewLine and then the
            // "Key: Value" lines. The block passes through the string overload, so newline
            // handling and masking still apply. Throws if the request line is null or empty.
            if (string.IsNullOrEmpty(this.message.RequestLine))
            {
                throw new InvalidOperationException("Request-line must be set before setting headers");
            }

            string flattenedHeaders = FlattenHeaders(headers);
            string fullHeader = this.message.RequestLine + Environment.NewLine + flattenedHeaders;
            this.SetRequestHeaders(fullHeader);
        }

        public void SetResponseHeaders(IReadOnlyDictionary<string, string> headers)
        {
            this.CheckOperation();
            this.SetResponseHeaders(FlattenHeaders(headers));
        }

        /// <summary>
        /// Set the HTTP request line for the trace message
        /// </summary>
        public void SetRequestLine(string requestLine)
        {
            this.CheckOperation();
            this.message.RequestLine = requestLine;
        }

        public void SetReturnCode(string returnCode)
        {
            this.CheckOperation();
            this.message.ReturnCode = returnCode;
        }

        public void SetDuration(ulong duration)
        {
            this.CheckOperation();
            this.message.Duration = duration;
        }

        internal static string FlattenHeaders(IReadOnlyDictionary<string, string> headers)
        {
            if (headers == null)
            {
                return null;
            }

            return EnsureHeadersEndWithNewLine(string.Join("\n", (from kv in headers select string.Join(": ", kv.Key, kv.Value))));
        }

        private string RemoveSensitiveDataFromInlineHeader(string inlineHeader)
        {
            if (inlineHeader == null)
            {
                return null;
            }

            // Only the Basic scheme is masked, matched case-insensitively; other Authorization
            // schemes pass through unchanged.
            string authorizationScheme = "Basic ";

            // Matches from the header name through the end of that line, including its newline
            // when present.
            var authorizationHeaderMatch = Regex.Match(inlineHeader, "Authorization: " + authorizationScheme + @"[^\n]*(\n|$)", RegexOptions.IgnoreCase);

            if (authorizationHeaderMatch.Success)
            {
                string authorizationHeaderContent = authorizationHeaderMatch.Value;

                string matchEnding = authorizationHeaderContent.EndsWith("\n") ? "\n" : "";

                // Keeps the header name and scheme as written, replaces the credentials with eight
                // asterisks and restores the newline. For example, "Authorization: Basic abc123\n"
                // becomes "Authorization: Basic ********\n".
                string asteriskHeader = authorizationHeaderContent.Substring(0, "Authorization: ".Length + authorizationScheme.Length) + new string('*', 8) + matchEnding;

                // The matched text is escaped so it is replaced literally, and every identical
                // occurrence is masked.
                return Regex.Replace(inlineHeader, Regex.Escape(authorizationHeaderContent), asteriskHeader);
            }

            return inlineHeader;
        }
    }
}
