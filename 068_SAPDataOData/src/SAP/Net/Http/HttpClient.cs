/*
 * Sends HTTP requests through an inner System.Net.Http.HttpClient, adding basic authentication
 * and, while ShouldHandleXcsrfToken is true, the X-CSRF-Token handshake. Every send goes through
 * SendAsync. For a method other than GET or HEAD, it first fetches a token with a GET to the same
 * URI if none is kept, then sends once through SendOnceAsync. Every response passes through
 * KeepToken, so the token in csrfToken is shared by all later requests on this instance. A 403
 * whose token header says Required clears the token, fetches a new one and sends a second request
 * built by calling the factory again.
 */
namespace SAP.Net.Http
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// HTTP client of the SAP OData store: wraps a System.Net.Http.HttpClient, sends the
    /// <see cref="PasswordCredential"/> as basic authentication and, when <see cref="ShouldHandleXcsrfToken"/> is
    /// set, fetches the gateway's X-CSRF token with the first request and sends it with every changing request,
    /// fetching it again once when the server answers 403 "X-CSRF-Token: Required". Requests are given as
    /// factories so that such a request can be built again for the repeat.
    /// </summary>
    public class HttpClient : IDisposable
    {
        private const string CsrfHeader = "X-CSRF-Token";

        private readonly System.Net.Http.HttpClient wrappedClient;
        /// <summary>
        /// Last token the server sent. It is null until one arrives and again after a 403 Required,
        /// and while it is null the header is sent as "Fetch".
        /// </summary>
        private string csrfToken;

        public HttpClient()
            : this(new HttpClientHandler())
        {
        }

        public HttpClient(HttpMessageHandler handler)
        {
            this.wrappedClient = new System.Net.Http.HttpClient(handler);
            // Token handling is on unless the caller turns it off after construction.
            this.ShouldHandleXcsrfToken = true;
        }

        public PasswordCredential PasswordCredential { get; set; }

        public bool ShouldHandleXcsrfToken { get; set; }

        public HttpRequestHeaders DefaultRequestHeaders
        {
            get { return this.wrappedClient.DefaultRequestHeaders; }
        }

        public Task<HttpResponseMessage> GetAsync(Uri requestUri)
        {
            return this.GetAsync(requestUri, CancellationToken.None);
        }

        public Task<HttpResponseMessage> GetAsync(Uri requestUri, CancellationToken cancellationToken)
        {
            // The GET is built by a factory too, but as a read it never triggers a token fetch or
            // a repeat.
            return this.SendAsync(() => new HttpRequestMessage(HttpMethod.Get, requestUri), HttpCompletionOption.ResponseContentRead, cancellationToken);
        }

        public Task<HttpResponseMessage> SendAsync(Func<HttpRequestMessage> requestFactory)
        {
            return this.SendAsync(requestFactory, HttpCompletionOption.ResponseContentRead, CancellationToken.None);
        }

        public async Task<HttpResponseMessage> SendAsync(Func<HttpRequestMessage> requestFactory, HttpCompletionOption completionOption, CancellationToken cancellationToken)
        {
            var request = requestFactory();
            // Only methods other than GET and HEAD count as changing, e.g. POST, PUT, PATCH or
            // DELETE.
            bool changing = request.Method != HttpMethod.Get && request.Method != HttpMethod.Head;
            if (this.ShouldHandleXcsrfToken && changing && this.csrfToken == null)
            {
                await this.FetchTokenAsync(request.RequestUri, cancellationToken);
            }

            var response = await this.SendOnceAsync(request, completionOption, cancellationToken);
            // The repeat happens at most once per call, so a second 403 goes back to the caller as
            // is.
            if (this.ShouldHandleXcsrfToken && changing && response.StatusCode == HttpStatusCode.Forbidden && IsTokenRequired(response))
            {
                response.Dispose();
                this.csrfToken = null;
                await this.FetchTokenAsync(request.RequestUri, cancellationToken);
                // A new message comes from the factory because an HttpRequestMessage cannot be
                // sent twice. If the fetch brought no token, this send carries "Fetch" again.
                response = await this.SendOnceAsync(requestFactory(), completionOption, cancellationToken);
            }

            return response;
        }

        private async Task<HttpResponseMessage> SendOnceAsync(HttpRequestMessage request, HttpCompletionOption completionOption, CancellationToken cancellationToken)
        {
            this.Authorize(request);
            if (this.ShouldHandleXcsrfToken)
            {
                // Removing first makes a header set by the factory or an earlier step get replaced
                // instead of doubled.
                request.Headers.Remove(CsrfHeader);
                request.Headers.TryAddWithoutValidation(CsrfHeader, this.csrfToken ?? "Fetch");
            }

            var response = await this.wrappedClient.SendAsync(request, completionOption, cancellationToken);
            // Any response, reads included, may carry a new token, so each one is checked.
            this.KeepToken(response);
            return response;
        }

        /// <summary>
        /// The fetch is a GET to the URI of the changing request with "Fetch" as the header value.
        /// Only its headers are used, and the response is disposed at once.
        /// </summary>
        private async Task FetchTokenAsync(Uri requestUri, CancellationToken cancellationToken)
        {
            var fetch = new HttpRequestMessage(HttpMethod.Get, requestUri);
            this.Authorize(fetch);
            fetch.Headers.TryAddWithoutValidation(CsrfHeader, "Fetch");
            using (var response = await this.wrappedClient.SendAsync(fetch, HttpCompletionOption.ResponseContentRead, cancellationToken))
            {
                this.KeepToken(response);
            }
        }

        private void KeepToken(HttpResponseMessage response)
        {
            var token = response.Headers.Where(h => string.Equals(h.Key, CsrfHeader, StringComparison.OrdinalIgnoreCase))
                .SelectMany(h => h.Value).FirstOrDefault();
            // "Required" is the server's demand, not a token, so it never replaces the kept value,
            // and a response without the header leaves the old token in place.
            if (token != null && !string.Equals(token, "Required", StringComparison.OrdinalIgnoreCase))
            {
                this.csrfToken = token;
            }
        }

        /// <summary>
        /// Header names compare case-insensitively, and any value equal to Required in any case
        /// counts.
        /// </summary>
        private static bool IsTokenRequired(HttpResponseMessage response)
        {
            return response.Headers.Where(h => string.Equals(h.Key, CsrfHeader, StringComparison.OrdinalIgnoreCase))
                .SelectMany(h => h.Value).Any(v => string.Equals(v, "Required", StringComparison.OrdinalIgnoreCase));
        }

        private void Authorize(HttpRequestMessage request)
        {
            // An Authorization header the factory already set is left alone, and with no
            // PasswordCredential no header is added.
            if (this.PasswordCredential != null && request.Headers.Authorization == null)
            {
                // For example, user "a" and password "b" give "a:b" as UTF-8, which is sent as
                // "Basic YTpi".
                var pair = Encoding.UTF8.GetBytes(this.PasswordCredential.UserName + ":" + this.PasswordCredential.Password);
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(pair));
            }
        }

        public void Dispose()
        {
            this.wrappedClient.Dispose();
        }
    }
}
