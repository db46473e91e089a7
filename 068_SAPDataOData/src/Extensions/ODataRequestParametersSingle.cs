namespace SAP.Data.OData.Extensions
{
    using System;
    using SAP.Data.OData.Store;

    /// <summary>
    /// This class implements <see cref="IODataRequestParametersSingle"/> extension methods.
    /// </summary>
    public static class ODataRequestParametersSingle
    {
        /// <summary>
        /// Gets the delta token specified in the request.
        /// </summary>
        /// <param name="singleRequest">The request to get the delta token for.</param>
        /// <returns>Returns the delta token of the request, or null if none is set.</returns>
        internal static string GetDeltaToken(this IODataRequestParametersSingle singleRequest)
        {
            if (singleRequest == null || singleRequest.AdditionalParameters == null)
            {
                return null;
            }

            // TryGetValue leaves the value null when the key is missing, so a missing token and a
            // non-string value both yield null.
            object deltaToken = null;
            singleRequest.AdditionalParameters.TryGetValue("DeltaToken", out deltaToken);

            return deltaToken as string;
        }

        /// <summary>
        /// Sets the delta token for the request.
        /// </summary>
        /// <param name="singleRequest">The request to set the delta token for.</param>
        /// <param name="value">The value of the delta token to set.</param>
        internal static void SetDeltaToken(this IODataRequestParametersSingle singleRequest, string value)
        {
            // Null, empty or whitespace tokens are ignored, leaving any earlier token in place; a
            // new token cannot be cleared through this method.
            if (!string.IsNullOrWhiteSpace(value))
            {
                // Unlike the getter, this assumes AdditionalParameters is not null.
                singleRequest.AdditionalParameters["DeltaToken"] = value;
            }
        }

        /// <summary>
        /// Gets the "Last-Modified" value specified in the request.
        /// </summary>
        /// <param name="singleRequest">The request to get the "Last-Modified" value for.</param>
        /// <returns>Returns the "Last-Modified" value of the request, or null if none is set.</returns>
        internal static DateTimeOffset? GetLastModified(this IODataRequestParametersSingle singleRequest)
        {
            if (singleRequest == null || singleRequest.AdditionalParameters == null)
            {
                return null;
            }

            object lastModified = null;
            singleRequest.AdditionalParameters.TryGetValue("LastModified", out lastModified);

            // The "as" cast returns null when the stored value is not a DateTimeOffset, so a value
            // stored under another type reads as "not set".
            return lastModified as DateTimeOffset?;
        }

        /// <summary>
        /// Sets the "Last-Modified" value for the request.
        /// </summary>
        /// <param name="singleRequest">The request to set the "Last-Modified" value for.</param>
        /// <param name="value">The "Last-Modified" value to set.</param>
        internal static void SetLastModified(this IODataRequestParametersSingle singleRequest, DateTimeOffset? value)
        {
            // A null value leaves any earlier value in place instead of clearing it.
            if (value != null)
            {
                singleRequest.AdditionalParameters["LastModified"] = value;
            }
        }
    }
}
