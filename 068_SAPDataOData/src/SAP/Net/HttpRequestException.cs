namespace SAP.Net
{
    using System;
    using System.Net;
    using System.Net.Http.Headers;
    using System.Runtime.Serialization;
    using System.Text;

    /// <summary>
    /// An HTTP request exception that includes the status code, the content headers and the content of the server response.
    /// </summary>
    [Serializable]
    public class HttpRequestException : System.Net.Http.HttpRequestException
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpRequestException"/> class.
        /// </summary>
        /// <param name="statusCode">The HTTP status code of the response.</param>
        /// <param name="headers">The content headers of the response.</param>
        /// <param name="response">The content of the response.</param>
        /// <param name="ex">The original HTTP request exception.</param>
        internal HttpRequestException(HttpStatusCode? statusCode, HttpHeaders headers, byte[] response, System.Net.Http.HttpRequestException ex)
            : base(ex.Message, ex.InnerException)
        {
            // The status code is nullable so the exception can be raised even when no response
            // object was available.
            this.StatusCode = statusCode;
            this.Headers = headers;
            this.Response = response;
        }

        /// <summary>
        /// Gets the HTTP status code of the response.
        /// </summary>
        public HttpStatusCode? StatusCode { get; internal set; }

        /// <summary>
        /// Gets the content headers of the response.
        /// </summary>
        public HttpHeaders Headers { get; internal set; }

        /// <summary>
        /// Gets the content of the response.
        /// </summary>
        public byte[] Response { get; internal set; }

        /// <summary>
        /// Gets the content of the response decoded as UTF-8.
        /// </summary>
        public string StringResponse
        {
            get
            {
                if (this.Response != null)
                {
                    // Decodes the whole buffer; content in another charset is still read as UTF-8,
                    // which may garble characters.
                    return Encoding.UTF8.GetString(this.Response, 0, this.Response.Length);
                }

                return null;
            }
        }

        /// <summary>
        /// Adds the status code and the response to the serialization data.
        /// </summary>
        /// <param name="info">The serialization data.</param>
        /// <param name="context">The streaming context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            // A missing status code is stored as 0, so a deserialized reader cannot tell "no
            // status" from a literal zero.
            info.AddValue("StatusCode", (int)(this.StatusCode ?? 0));
            // Headers are not added to the serialization data, so they do not survive a
            // serialization round trip.
            info.AddValue("Response", this.Response);
        }
    }
}
