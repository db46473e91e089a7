namespace SAP.Data.OData.Online.Store
{
    #region NameSpaces

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Net.Http.Headers;
    using System.Threading.Tasks;
    using System.Net.Http;

    using Microsoft.Data.OData;

    using SAP.Data.OData.Online.Wrapper;

    #endregion NameSpaces

    /// <summary>
    /// HttpResponseMessage wrapped to be a response for ODataMessageReader.
    /// </summary>
    internal class ODataResponseMessage : IODataResponseMessageAsync, IODataResponseMessage, IODataResponseMessageWrapper, IDisposable
    {
        /// <summary>
        /// HttpResponseMessage object.
        /// </summary>
        private HttpResponseMessage response;

        /// <summary>
        /// Backingfield for all headers.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> headers;

        /// <summary>
        /// Indicates wether Dispose has been called.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Initializes a new instance of the ODataResponseMessage from a HttpResponseMessage, taking the first value of each content and response header.
        /// </summary>
        /// <param name="response">The given HttpResponseMessage.</param>
        public ODataResponseMessage(HttpResponseMessage response)
        {
            this.response = response;
            // Built lazily, so the response headers are read again each time this sequence is
            // enumerated. Only the first value of a header with several values is kept. Content
            // headers come before response headers, so on a repeated name GetHeader returns the
            // content header's value.
            this.headers =
                response.Content.Headers
                    .Select(
                        kv => 
                            new KeyValuePair<string, string> (kv.Key, response.Content.Headers.GetValues(kv.Key).First()))
                    .Concat(
                        response.Headers
                            .Select(
                                kv => 
                                    new KeyValuePair<string, string>(kv.Key, response.Headers.GetValues(kv.Key).First())));
        }
        #region IODataResponseMessageAsync Members

        /// <summary>
        /// Asynchronously gets the content stream of this response.
        /// </summary>
        /// <returns>The content stream of this response.</returns>
        public Task<Stream> GetStreamAsync()
        {
            // Each call asks the content for its stream again; this wrapper does not rewind it.
            CheckIfDisposed();
            return this.response.Content.ReadAsStreamAsync();
        }

        /// <summary>
        /// Asynchronously gets the response string.
        /// </summary>
        /// <returns>The Response String deserialized.</returns>
        public Task<string> GetResponseStringAsync()
        {
            CheckIfDisposed();
            return this.response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Gets a value indicating whether the Message is of type JSON.
        /// </summary>
        public bool IsJson
        {
            get
            {
                CheckIfDisposed();
                // This is a substring test on the lowered value. "application/json;odata=verbose"
                // counts as JSON, and "application/atom+xml" counts as XML.
                return this.GetHeader("Content-Type") != null &&
                    this.GetHeader("Content-Type").ToLower().Contains("json");
            }
        }

        /// <summary>
        /// Gets a value indicating whether the Message is of type Xml.
        /// </summary>
        public bool IsXml
        {
            get
            {
                CheckIfDisposed();
                return this.GetHeader("Content-Type") != null &&
                    this.GetHeader("Content-Type").ToLower().Contains("xml");
            }
        }
        #endregion IODataResponseMessageAsync Members

        #region IODataResponseMessage Members

        /// <summary>
        /// Gets the content stream of this response.
        /// </summary>
        /// <returns>The content stream of this response.</returns>
        public Stream GetStream()
        {
            CheckIfDisposed();
            // This blocks the calling thread until the content stream is available.
            return this.response.Content.ReadAsStreamAsync().Result;
        }

        /// <summary>
        /// Gets a sequence of all headers for this response.
        /// </summary>
        /// <value>A sequence of all headers for this response.</value>
        public IEnumerable<KeyValuePair<string, string>> Headers
        {
            get
            {
                CheckIfDisposed();
                return this.headers;
            }
        }

        /// <summary>
        /// Gets the value for a named header for this response.
        /// </summary>
        /// <param name="headerName">The name of the header.</param>
        /// <returns>The value of the header with the specified name, or null if the response doesn't have a header with that name.</returns>
        public string GetHeader(string headerName)
        {
            CheckIfDisposed();
            // No match yields a default KeyValuePair whose Value is null, so null is returned.
            // Names match case-insensitively, so "content-type" finds "Content-Type".
            return this.headers
                        .FirstOrDefault(h => String.Compare(h.Key, headerName, StringComparison.OrdinalIgnoreCase) == 0)
                        .Value;
        }

        /// <summary>
        /// Sets the value for a named header for this response.
        /// </summary>
        /// <param name="headerName">The name of the header.</param>
        /// <param name="headerValue">The header value to set.</param>
        public void SetHeader(string headerName, string headerValue)
        {
            // Method not supported
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets or sets the status code for this response.
        /// </summary>
        /// <value>The status code for this response.</value>
        public int StatusCode
        {
            get
            {
                CheckIfDisposed();
                // The enum is cast to its numeric code, so HttpStatusCode.NotFound becomes 404.
                return (int)this.response.StatusCode;
            }
            set
            {
                // Method not supported
                throw new NotSupportedException();
            }
        }
        #endregion IODataResponseMessage Members

        /// <summary>
        /// Check if the instance has been disposed
        /// </summary>
        private void CheckIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("ODataResponseMessage");
            }
        }

        #region IDisposable Implementation

        /// <summary>
        /// Releases the resources used by the ODataResponseMessage.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the ODataResponseMessage and optionally also releases the managed resources.
        /// </summary>
        /// <param name="disposing">A bool value indicationg whether the message is disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return without doing anything, so Dispose can be called more than
            // once.
            if (this.disposed)
            {
                return;
            }

            // The wrapped HttpResponseMessage is only dropped here, not disposed, so its content
            // stays open for whoever still holds it.
            if (disposing)
            {
                // free managed resources
                this.response = null;
            }

            // This is set even when disposing is false, so every later member call throws
            // ObjectDisposedException.
            this.disposed = true;
        }
        #endregion IDisposable Implementation

    }
}
