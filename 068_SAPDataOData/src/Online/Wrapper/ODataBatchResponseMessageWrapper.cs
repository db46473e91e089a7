namespace SAP.Data.OData.Online.Wrapper
{
    using Microsoft.Data.OData;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Threading.Tasks;

    /// <summary>
    /// Custom response message wrapper class for a batch operation response
    /// </summary>
    internal class ODataBatchResponseMessageWrapper : IODataResponseMessageAsync, IODataResponseMessageWrapper, IDisposable
    {
        /// <summary>
        /// Hold reference of underlying original response message
        /// </summary>
        private ODataBatchOperationResponseMessage originalBatchMessage;

        /// <summary>
        /// Hold copied stream of reference of underlying original response message
        /// </summary>
        private MemoryStream copiedStream;

        /// <summary>
        /// Hold disposed state of the class to avoid entry into public methods
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Initializes a new instance of the ODataBatchResponseMessageWrapper class.
        /// </summary>
        /// <param name="batchMessage">OData batch response message</param>
        public ODataBatchResponseMessageWrapper(ODataBatchOperationResponseMessage batchMessage)
        {
            this.originalBatchMessage = batchMessage;
            this.copiedStream = new MemoryStream();
            // The original body stream is read once and disposed here; later reads use the
            // in-memory copy instead.
            using (Stream stream = this.originalBatchMessage.GetStream())
            {
                stream.CopyTo(this.copiedStream);
                // Rewind so the first caller of GetStream reads the body from its start.
                this.copiedStream.Seek(0, SeekOrigin.Begin);    
            }
        }

        /// <summary>
        /// Get Response string from response stream
        /// </summary>
        /// <returns>Response string</returns>
        public async Task<string> GetResponseStringAsync()
        {
            this.CheckIfDisposed();
            string responseString = null;
            // The final argument keeps copiedStream open when the reader is disposed. A byte order
            // mark in the body overrides the UTF-8 default.
            using (StreamReader streamReader = new StreamReader(this.copiedStream, System.Text.Encoding.UTF8, true, 1024, true))
            {
                // Other callers share this stream and may have moved its position, so start from
                // the beginning.
                streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
                responseString = await streamReader.ReadToEndAsync();
                // Rewind again so the next reader also sees the whole body.
                streamReader.BaseStream.Seek(0, SeekOrigin.Begin);
            }

            return responseString;
        }

        /// <summary>
        /// Gets the value of a response header.
        /// </summary>
        /// <param name="headerName">The name of the response header.</param>
        /// <returns>The value of the header with the specified <paramref name="headerName"/>.</returns>
        public string GetHeader(string headerName)
        {
            this.CheckIfDisposed();
            return this.originalBatchMessage.GetHeader(headerName);
        }

        /// <summary>
        /// Gets the stream for the body of the response message.
        /// </summary>
        /// <returns>A <see cref="Task"/> that represents an asynchronous operation. With a stream for the message body.</returns>
        public Task<Stream> GetStreamAsync()
        {
            this.CheckIfDisposed();
            // Every call hands back the same stream instance with a shared position. Disposing it
            // makes later reads fail.
            return Task.FromResult<Stream>(this.copiedStream);
        }

        /// <summary>
        /// Gets the stream for the body of the response message.
        /// </summary>
        /// <returns>A <see cref="Stream"/> with the raw message body.</returns>
        public Stream GetStream()
        {
            this.CheckIfDisposed();
            // No rewind here: the position is wherever the previous reader left it.
            return this.copiedStream;
        }

        /// <summary>
        /// Gets the headers for the response that were read from the message content.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}"/> of key/value pairs of &lt;HeaderName,HeaderValue&gt; representing all headers read from the response.</returns>
        public IEnumerable<KeyValuePair<string, string>> Headers
        {
            get
            {
                this.CheckIfDisposed();
                // Headers and status come straight from the original message; only the body is
                // copied.
                return this.originalBatchMessage.Headers;
            }
        }

        /// <summary>
        /// Sets the value of a header on the underlying response message.
        /// </summary>
        /// <param name="headerName">Header in the response.</param>
        /// <param name="headerValue">Value of the header in the response.</param>
        public void SetHeader(string headerName, string headerValue)
        {
            this.CheckIfDisposed();
            // This changes the header on the original message.
            this.originalBatchMessage.SetHeader(headerName, headerValue);
        }

        /// <summary>
        /// Gets or sets the status code of the response.
        /// </summary>
        public int StatusCode
        {
            get
            {
                this.CheckIfDisposed();
                return this.originalBatchMessage.StatusCode;
            }

            set
            {
                this.CheckIfDisposed();
                this.originalBatchMessage.StatusCode = value;
            }
        }

        /// <summary>
        /// Check disposed state of the object.
        /// </summary>
        private void CheckIfDisposed()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException("ODataBatchResponseMessageWrapper");
            }
        }

        /// <summary>
        /// Dispose the underlying inner details
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose all underlying members
        /// </summary>
        /// <param name="disposing">Disposing state of the call</param>
        protected virtual void Dispose(bool disposing)
        {
            // Disposing more than once has no further effect.
            if (this.disposed)
            {
                return;
            }

            if (disposing)
            {
                // Free any other managed objects here.
                if (this.copiedStream != null)
                {
                    this.copiedStream.Dispose();
                    this.copiedStream = null;
                }
            }

            // Set even when called with disposing false, so every public member throws
            // ObjectDisposedException from now on.
            this.disposed = true;
        }
    }
}
