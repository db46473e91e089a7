using SAP.Data.OData.Store;

namespace SAP.Data.OData.Online.Store
{
    /// <summary>
    /// Provides a simple structure to store information about a request.
    /// </summary>
    public class ODataRequestParameters : ODataRequestParametersSingle
    {
        /// <summary>
        /// Public entry point for one request. The mode defaults to reading, with no payload.
        /// </summary>
        public ODataRequestParameters(string resourcePath, RequestMode mode = RequestMode.Require, IODataPayload payload = null) : base(resourcePath, mode, payload)
        {
        }
    }
}
