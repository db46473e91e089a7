namespace SAP.Data.OData.Online.Store
{
    #region Name Spaces

    using Microsoft.Data.OData;

    using System.IO;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Net.Http.Headers;

    #endregion Name Spaces

    /// <summary>
    /// In-memory implementation of an OData response message.
    /// </summary>
    internal class MemoryResponseMessage : IODataResponseMessageAsync, IDisposable
    {
        /// <summary>
        /// MemoryStream with the response's content.
        /// </summary>
        private MemoryStream stream;

        /// <summary>
        /// Backing field for all headers.
        /// </summary>
        private IEnumerable<KeyValuePair<string, string>> headers;

        /// <summary>
        /// Indicates wether Dispose has been called.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Status Code for the ODataResponseMessage.
        /// </summary>
        private int statusCode = 200;

        /// <summary>
        /// Initializes a new instance of the MemoryResponseMessage.
        /// </summary>
        /// <param name="statusCode">Status Code of the response represented.</param>
        /// <param name="httpHeaders">HttpHeaders of the response represented.</param>
        /// <param name="response">Content as a byte array of the response represented.</param>
        public MemoryResponseMessage(int statusCode, HttpHeaders httpHeaders, byte[] response)
        {
            this.statusCode = statusCode;

            // Built lazily over the given HttpHeaders, which are read again on each enumeration.
            // Only the first value of each header name is kept.
            this.headers =
                httpHeaders
                    .Select(
                        kv => 
                            new KeyValuePair<string, string> (kv.Key, httpHeaders.GetValues(kv.Key).First()));

            // The MemoryStream wraps the array without copying it and has a fixed size. A null
            // array throws ArgumentNullException.
            this.stream = new MemoryStream(response);
        }
        #region IODataResponseMessageAsync Members

        /// <summary>
        /// Asynchronously gets the content stream of this response, positioned at its start.
        /// </summary>
        /// <returns>The content stream of this response.</returns>
        public Task<Stream> GetStreamAsync()
        {
            CheckIfDisposed();
            // Every call hands out the same stream, rewound to 0. Any earlier reader's position is
            // lost, and if a reader disposes the stream, later calls throw at Seek.
            stream.Seek(0, SeekOrigin.Begin);
            return Task.FromResult((Stream)this.stream);
        }
        #endregion IODataResponseMessageAsync Members

        #region IODataResponseMessage Members

        /// <summary>
        /// Gets the value for a named header for this response.
        /// </summary>
        /// <param name="headerName">The name of the header.</param>
        /// <returns>The value of the header with the specified name, or null if the response doesn't have a header with that name.</returns>
        public string GetHeader(string headerName)
        {
            CheckIfDisposed();

            // The version is always reported as "1.0", whatever the stored headers say. The match
            // is case-sensitive, so "dataserviceversion" falls through to the stored headers.
            if(headerName == "DataServiceVersion")
            {
                return "1.0";
            }
            
            // Unlike ODataResponseMessage, this comparison is case-sensitive. SingleOrDefault
            // throws if more than one header has this name, and returns a null Value if none does.
            return this.headers.SingleOrDefault(h => h.Key == headerName).Value;
        }

        /// <summary>
        /// Gets the content stream of this response, positioned at its start.
        /// </summary>
        /// <returns>The content stream of this response.</returns>
        public Stream GetStream()
        {
            CheckIfDisposed();
            // This is the same shared instance that GetStreamAsync returns, rewound to the start.
            stream.Seek(0, SeekOrigin.Begin);
            return this.stream;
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
                return this.statusCode;
            }
            set
            {
                // Method not supported
                throw new NotSupportedException();
            }
        }
        #endregion IODataResponseMessage Members

        /// <summary>
        /// Check if the instance has been disposed.
        /// </summary>
        private void CheckIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException("MemoryResponseMessage");
            }
        }

        #region IDisposable Implementation

        /// <summary>
        /// Releases the resources used by the MemoryResponseMessage.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the MemoryResponseMessage and optionally also releases the managed resources.
        /// </summary>
        /// <param name="disposing">A bool value indicationg whether the message is disposing</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return early, so the stream is disposed only once.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Dispose managed resources
                if (this.stream != null)
                {
                    // This class created the stream, so it disposes it here. The byte array passed
                    // to the constructor is not touched.
                    this.stream.Dispose();
                    this.stream = null;
                }
            }

            this.disposed = true;
        }
        #endregion IDisposable Implementation
    }
}
