// Stand-in for the old OData library's Microsoft.Data.OData (ODataLib 5.x): the payload items, messages, settings
// and enums the SAP OData store calls, written from those callers.
namespace Microsoft.Data.OData
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Microsoft.Data.Edm;

    public abstract class ODataAnnotatable
    {
        private readonly Dictionary<Type, object> annotations = new Dictionary<Type, object>();

        public T GetAnnotation<T>() where T : class
        {
            object value;
            return this.annotations.TryGetValue(typeof(T), out value) ? (T)value : null;
        }

        public void SetAnnotation<T>(T annotation) where T : class
        {
            this.annotations[typeof(T)] = annotation;
        }
    }

    public abstract class ODataItem : ODataAnnotatable { }

    public sealed class ODataFeed : ODataItem
    {
        public long? Count { get; set; }
        public Uri DeltaLink { get; set; }
        public string Id { get; set; }
        public Uri NextPageLink { get; set; }
    }

    public sealed class ODataEntry : ODataItem
    {
        public ODataEntry()
        {
            this.Properties = new List<ODataProperty>();
        }

        public string TypeName { get; set; }
        public string Id { get; set; }
        public string ETag { get; set; }
        public Uri ReadLink { get; set; }
        public Uri EditLink { get; set; }
        public ODataStreamReferenceValue MediaResource { get; set; }
        public IEnumerable<ODataProperty> Properties { get; set; }
    }

    public sealed class ODataStreamReferenceValue
    {
        public string ContentType { get; set; }
        public Uri ReadLink { get; set; }
        public Uri EditLink { get; set; }
        public string ETag { get; set; }
    }

    public sealed class ODataNavigationLink : ODataItem
    {
        public string Name { get; set; }
        public bool? IsCollection { get; set; }
        public Uri Url { get; set; }
    }

    public sealed class ODataProperty : ODataAnnotatable
    {
        public string Name { get; set; }
        public object Value { get; set; }
    }

    public sealed class ODataComplexValue : ODataAnnotatable
    {
        public ODataComplexValue()
        {
            this.Properties = new List<ODataProperty>();
        }

        public string TypeName { get; set; }
        public IEnumerable<ODataProperty> Properties { get; set; }
    }

    public sealed class ODataWorkspace : ODataAnnotatable
    {
        public ODataWorkspace()
        {
            this.Collections = new List<string>();
        }

        /// <summary>Names (hrefs) of the collections the service document lists.</summary>
        public IEnumerable<string> Collections { get; set; }
    }

    public sealed class ODataError : ODataAnnotatable
    {
        public string ErrorCode { get; set; }
        public string Message { get; set; }
    }

    [Serializable]
    public class ODataException : InvalidOperationException
    {
        public ODataException() { }
        public ODataException(string message) : base(message) { }
        public ODataException(string message, Exception innerException) : base(message, innerException) { }
    }

    public enum ODataVersion { V1 = 0, V2 = 1, V3 = 2 }

    public enum ODataPayloadKind
    {
        Feed, Entry, Property, EntityReferenceLink, EntityReferenceLinks, Value, BinaryValue, Collection,
        ServiceDocument, MetadataDocument, Error, Batch, Parameter, Unsupported
    }

    public sealed class ODataFormat
    {
        public static readonly ODataFormat Atom = new ODataFormat("Atom");
        public static readonly ODataFormat VerboseJson = new ODataFormat("VerboseJson");
        public static readonly ODataFormat Json = new ODataFormat("Json");
        public static readonly ODataFormat RawValue = new ODataFormat("RawValue");
        public static readonly ODataFormat Batch = new ODataFormat("Batch");
        public static readonly ODataFormat Metadata = new ODataFormat("Metadata");

        private readonly string name;

        private ODataFormat(string name)
        {
            this.name = name;
        }

        public override string ToString() { return this.name; }
    }

    public sealed class ODataPayloadKindDetectionResult
    {
        internal ODataPayloadKindDetectionResult(ODataPayloadKind kind, ODataFormat format)
        {
            this.PayloadKind = kind;
            this.Format = format;
        }

        public ODataPayloadKind PayloadKind { get; private set; }
        public ODataFormat Format { get; private set; }
    }

    public sealed class ODataMessageQuotas
    {
        public ODataMessageQuotas()
        {
            // The 1 MB default matches the library, but the library's other quotas, such as parts
            // per batch, operations per change set and nesting depth, have no counterpart in this
            // stub.
            this.MaxReceivedMessageSize = 1024 * 1024;
        }

        public long MaxReceivedMessageSize { get; set; }
    }

    public sealed class ODataMessageReaderSettings
    {
        public ODataMessageReaderSettings()
        {
            this.MessageQuotas = new ODataMessageQuotas();
        }

        public bool EnableAtomMetadataReading { get; set; }
        public Func<string, bool> ShouldIncludeAnnotation { get; set; }
        public bool DisableMessageStreamDisposal { get; set; }
        public Uri BaseUri { get; set; }
        public ODataMessageQuotas MessageQuotas { get; private set; }
    }

    public sealed class ODataMessageWriterSettings
    {
        public ODataMessageWriterSettings()
        {
            this.Format = ODataFormat.Atom;
        }

        public Uri BaseUri { get; set; }
        public ODataVersion Version { get; set; }
        internal ODataFormat Format { get; private set; }

        public void SetContentType(ODataFormat payloadFormat)
        {
            this.Format = payloadFormat;
        }
    }

    public interface IODataResponseMessage
    {
        IEnumerable<KeyValuePair<string, string>> Headers { get; }
        int StatusCode { get; set; }
        string GetHeader(string headerName);
        void SetHeader(string headerName, string headerValue);
        Stream GetStream();
    }

    public interface IODataResponseMessageAsync : IODataResponseMessage
    {
        Task<Stream> GetStreamAsync();
    }

    public interface IODataRequestMessage
    {
        IEnumerable<KeyValuePair<string, string>> Headers { get; }
        Uri Url { get; set; }
        string Method { get; set; }
        string GetHeader(string headerName);
        void SetHeader(string headerName, string headerValue);
        Stream GetStream();
    }

    public interface IODataUrlResolver
    {
        Uri ResolveUrl(Uri baseUri, Uri payloadUri);
    }

    public static class ODataUtils
    {
        /// <summary>The HTTP method a function import is called with (its m:HttpMethod); GET when not given.</summary>
        public static string GetHttpMethod(IEdmModel model, IEdmElement annotatable)
        {
            return model.GetAnnotationValue(annotatable, "HttpMethod") ?? "GET";
        }
    }

    internal static class HeaderLookup
    {
        public static string Find(IEnumerable<KeyValuePair<string, string>> headers, string name)
        {
            return headers.FirstOrDefault(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase)).Value;
        }
    }
}

namespace Microsoft.Data.OData.Atom
{
    using System;
    using System.Collections.Generic;

    public sealed class AtomFeedMetadata
    {
        public AtomFeedMetadata()
        {
            this.Links = new List<AtomLinkMetadata>();
        }

        public IEnumerable<AtomLinkMetadata> Links { get; set; }
    }

    public sealed class AtomLinkMetadata
    {
        public string Relation { get; set; }
        public Uri Href { get; set; }
    }
}
