/*
 * Adds an optional expected payload type to single request parameters; the request execution reads
 * it and passes it to the request's start call.
 */
using SAP.Data.OData.Store;

namespace SAP.Data.OData.Online.Store
{
    internal class ODataRequestParametersSingleInternal : ODataRequestParametersSingle
    {
        public ODataRequestParametersSingleInternal(string resourcePath, RequestMode mode = RequestMode.Require, IODataPayload payload = null, ODataType? expectedType = null)
            : base(resourcePath, mode, payload)
        {
            this.ExpectedType = expectedType;
        }
        /// <summary>
        /// Null when no type was given; fixed once constructed.
        /// </summary>
        public ODataType? ExpectedType { get; private set; }
    }
}
