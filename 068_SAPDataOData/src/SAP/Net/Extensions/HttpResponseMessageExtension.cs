namespace SAP.Net.Extensions
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;

    /// <summary>
    /// This class exposes a method to throw HttpRequestExceptions that include server responses.
    /// </summary>
    public static class HttpResponseMessageExtension
    {
        /// <summary>
        /// Throws a <see cref="HttpRequestException"/> if the <see cref="HttpResponseMessage.IsSuccessStatusCode"/> property for the HTTP
        /// response is false. The <see cref="HttpRequestException"/> includes the <see cref="HttpResponseMessage.StatusCode"/>, and the
        /// <see cref="HttpResponseMessage.Content"/> of the response.
        /// </summary>
        /// <param name="response">The HTTP response to ensure on.</param>
        public static void EnsureSuccessStatusCodeWithResponse(this HttpResponseMessage response)
        {
            if (!response.IsSuccessStatusCode)
            {
                // These stay null unless the response and its content are available.
                HttpStatusCode? statusCode = null;
                HttpHeaders headers = null;
                byte[] content = null;

                if (response != null)
                {
                    statusCode = response.StatusCode;

                    if (response.Content != null)
                    {
                        headers = response.Content.Headers;
                        // Blocks the calling thread until the whole body is buffered; the content
                        // is read before EnsureSuccessStatusCode so the body is captured for the
                        // exception.
                        var task = response.Content.ReadAsByteArrayAsync();
                        task.Wait();
                        content = task.Result;
                    }
                }

                // EnsureSuccessStatusCode is called only to obtain the framework's own exception
                // and message, which are then wrapped with the captured status, headers and body.
                try
                {
                    response.EnsureSuccessStatusCode();
                }
                catch (HttpRequestException ex)
                {
                    throw new SAP.Net.HttpRequestException(statusCode, headers, content, ex);
                }
                catch (Exception ex)
                {
                    // Any other exception type is wrapped in a framework HttpRequestException so
                    // callers always receive the same exception type.
                    throw new SAP.Net.HttpRequestException(statusCode, headers, content, new HttpRequestException("HttpResponseMessage.EnsureSuccessStatusCode()", ex));
                }
            }
        }
    }
}
