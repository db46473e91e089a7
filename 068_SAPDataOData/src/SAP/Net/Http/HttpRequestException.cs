namespace SAP.Net.Http
{
    using System;

    /// <summary>
    /// A request the client refuses to send (for example a POST to a URI that takes none).
    /// </summary>
    [Serializable]
    public class HttpRequestException : System.Net.Http.HttpRequestException
    {
        public HttpRequestException(string message)
            : base(message)
        {
        }
    }
}
