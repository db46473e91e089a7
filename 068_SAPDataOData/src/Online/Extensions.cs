namespace SAP.Data.OData.Online
{
    using System;
    using SAP.Data.OData.Metadata;

    /// <summary>
    /// This class provides OData-online extension methods.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Ensures a <see cref="System.Uri"/> ends with a slash, '/'.
        /// </summary>
        /// <param name="uri">The <see cref="System.Uri"/> to check for end slash.</param>
        /// <returns>Returns a <see cref="System.Uri"/> that ends with an slash, '/'.</returns>
        public static Uri EnsureEndSlash(this Uri uri)
        {
            // The string form is used, so a relative URI such as "a/b" becomes "a/b/" and is then
            // parsed as an absolute URI.
            string uriString = uri.ToString();
            if (!uriString.EndsWith("/"))
            {
                uriString += "/";
            }

            // A new Uri is returned even when the input already ends with a slash.
            return new Uri(uriString);
        }

        /// <summary>
        /// Detects the OData payload type.
        /// </summary>
        /// <param name="payload">The OData payload.</param>
        /// <returns>The OData payload type enum.</returns>
        internal static ODataType DetectPayloadType(this IODataPayload payload)
        {
            ODataType detectedType = ODataType.Unknown;
            if (payload == null)
            {
                return detectedType;
            }

            // The checks run in a fixed order, and the first interface that matches wins, so a
            // payload implementing several interfaces gets the earliest type in the list.
            if (payload is IODataEntity)
            {
                detectedType = ODataType.Entity;
            }
            else if (payload is IODataEntitySet)
            {
                detectedType = ODataType.EntitySet;
            }
            else if (payload is IODataProperty)
            {
                detectedType = ODataType.Property;
            }
            else if (payload is IODataPropertyMap)
            {
                detectedType = ODataType.PropertyMap;
            }
            else if (payload is IODataLink)
            {
                detectedType = ODataType.Link;
            }
            else if (payload is IODataLinkList)
            {
                detectedType = ODataType.LinkList;
            }
            else if (payload is IODataRawValue)
            {
                detectedType = ODataType.RawValue;
            }
            else if (payload is IODataMetadata)
            {
                detectedType = ODataType.ServiceMetadata;
            }
            else if (payload is IODataError)
            {
                detectedType = ODataType.ErrorInformation;
            }
            else
            {
                // Any non-null payload that matches none of the listed interfaces is reported as a
                // service document, not as Unknown.
                detectedType = ODataType.ServiceDocument;
            }

            return detectedType;
        }
    }
}
