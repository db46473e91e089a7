// Stand-in for the old OData library's Microsoft.Data.OData (ODataLib 5.x): the message writer and the feed/entry
// writer. Entries (with inline navigation content), feeds and single properties are written as OData V2 Atom XML,
// or as verbose JSON when the settings ask for it.
namespace Microsoft.Data.OData
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Web.Script.Serialization;
    using System.Xml.Linq;
    using Microsoft.Data.Edm;

    public sealed class ODataMessageWriter : IDisposable
    {
        private readonly IODataRequestMessage message;
        private readonly ODataMessageWriterSettings settings;
        private readonly IEdmModel model;

        public ODataMessageWriter(IODataRequestMessage requestMessage, ODataMessageWriterSettings settings)
            : this(requestMessage, settings, null)
        {
        }

        public ODataMessageWriter(IODataRequestMessage requestMessage, ODataMessageWriterSettings settings, IEdmModel model)
        {
            this.message = requestMessage;
            this.settings = settings ?? new ODataMessageWriterSettings();
            this.model = model;
        }

        private bool IsJson
        {
            // Both JSON formats give verbose JSON here, whereas in ODataLib ODataFormat.Json is
            // JSON light, which has a different payload shape.
            get { return this.settings.Format == ODataFormat.VerboseJson || this.settings.Format == ODataFormat.Json; }
        }

        public ODataWriter CreateODataEntryWriter()
        {
            return new ODataWriter(this.message.GetStream(), this.model, this.IsJson, this.settings.BaseUri);
        }

        public ODataWriter CreateODataFeedWriter(IEdmEntitySet entitySet)
        {
            return new ODataWriter(this.message.GetStream(), this.model, this.IsJson, this.settings.BaseUri);
        }

        public ODataBatchWriter CreateODataBatchWriter()
        {
            // A boundary already given in the message's Content-Type is kept; otherwise one is made.
            string contentType = this.message.GetHeader("Content-Type");
            if (contentType != null && contentType.IndexOf("boundary=", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return new ODataBatchWriter(this.message.GetStream(), ODataBatchReader.Boundary(contentType));
            }

            var writer = new ODataBatchWriter(this.message.GetStream(), "batch_" + Guid.NewGuid().ToString("N"));
            this.message.SetHeader("Content-Type", writer.ContentType);
            return writer;
        }

        public void WriteProperty(ODataProperty property)
        {
            byte[] bytes;
            if (this.IsJson)
            {
                var d = new Dictionary<string, object> { { property.Name, ODataWriter.JsonValue(property.Value) } };
                bytes = Encoding.UTF8.GetBytes(new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { "d", d } }));
            }
            else
            {
                var element = ODataWriter.AtomProperty(property, null, null);
                element.Add(new XAttribute(XNamespace.Xmlns + "d", AtomPayloadReader.Data.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "m", AtomPayloadReader.Meta.NamespaceName));
                bytes = Encoding.UTF8.GetBytes(new XDeclaration("1.0", "utf-8", "yes") + element.ToString(SaveOptions.DisableFormatting));
            }

            var stream = this.message.GetStream();
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>
        /// Does nothing here, so the message stream stays open; ODataLib's message writer by
        /// default disposes the message stream when it is disposed.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public sealed class ODataWriter
    {
        private const string RelatedPrefix = "http://schemas.microsoft.com/ado/2007/08/dataservices/related/";
        private const string Scheme = "http://schemas.microsoft.com/ado/2007/08/dataservices/scheme";

        private readonly Stream output;
        private readonly IEdmModel model;
        private readonly bool json;
        private readonly Uri baseUri;
        private readonly Stack<Node> open = new Stack<Node>();

        internal ODataWriter(Stream output, IEdmModel model, bool json, Uri baseUri)
        {
            this.output = output;
            this.model = model;
            this.json = json;
            this.baseUri = baseUri;
        }

        private sealed class Node
        {
            public ODataItem Item;
            public readonly List<Node> Children = new List<Node>();
        }

        public void WriteStart(ODataFeed feed) { this.Start(feed); }

        public void WriteStart(ODataEntry entry) { this.Start(entry); }

        public void WriteStart(ODataNavigationLink navigationLink) { this.Start(navigationLink); }

        /// <summary>
        /// Calls are not checked for order here, so any item may open under any other, whereas
        /// ODataLib throws an ODataException for an item not allowed in the current state. The
        /// whole tree is kept in memory and nothing is written until the outermost item ends, while
        /// ODataLib writes as it goes.
        /// </summary>
        private void Start(ODataItem item)
        {
            var node = new Node { Item = item };
            if (this.open.Count > 0)
            {
                this.open.Peek().Children.Add(node);
            }

            this.open.Push(node);
        }

        public void WriteEnd()
        {
            // A WriteEnd with nothing open throws InvalidOperationException from the stack here;
            // ODataLib reports such a call with an ODataException.
            var node = this.open.Pop();
            if (this.open.Count > 0)
            {
                return;
            }

            // The outermost item is complete: write it out.
            string text;
            if (this.json)
            {
                text = new JavaScriptSerializer().Serialize(new Dictionary<string, object> { { "d", this.JsonNode(node) } });
            }
            else
            {
                var element = this.AtomNode(node);
                element.Add(new XAttribute(XNamespace.Xmlns + "d", AtomPayloadReader.Data.NamespaceName),
                            new XAttribute(XNamespace.Xmlns + "m", AtomPayloadReader.Meta.NamespaceName));
                if (this.baseUri != null)
                {
                    element.Add(new XAttribute(XNamespace.Xml + "base", this.baseUri.AbsoluteUri));
                }

                text = new XDeclaration("1.0", "utf-8", "yes") + element.ToString(SaveOptions.DisableFormatting);
            }

            var bytes = Encoding.UTF8.GetBytes(text);
            this.output.Write(bytes, 0, bytes.Length);
            this.output.Flush();
        }

        private XElement AtomNode(Node node)
        {
            var feed = node.Item as ODataFeed;
            if (feed != null)
            {
                var feedElement = new XElement(AtomPayloadReader.Atom + "feed");
                if (feed.Id != null) feedElement.Add(new XElement(AtomPayloadReader.Atom + "id", feed.Id));
                feedElement.Add(new XElement(AtomPayloadReader.Atom + "updated", XmlNow()));
                foreach (var child in node.Children) feedElement.Add(this.AtomNode(child));
                return feedElement;
            }

            var entry = (ODataEntry)node.Item;
            var entryElement = new XElement(AtomPayloadReader.Atom + "entry",
                new XElement(AtomPayloadReader.Atom + "category", new XAttribute("term", entry.TypeName ?? string.Empty), new XAttribute("scheme", Scheme)),
                new XElement(AtomPayloadReader.Atom + "title"),
                new XElement(AtomPayloadReader.Atom + "author", new XElement(AtomPayloadReader.Atom + "name")),
                new XElement(AtomPayloadReader.Atom + "updated", XmlNow()));
            if (entry.Id != null) entryElement.AddFirst(new XElement(AtomPayloadReader.Atom + "id", entry.Id));

            foreach (var linkNode in node.Children)
            {
                var link = (ODataNavigationLink)linkNode.Item;
                var linkElement = new XElement(AtomPayloadReader.Atom + "link",
                    new XAttribute("rel", RelatedPrefix + link.Name),
                    new XAttribute("type", link.IsCollection == true ? "application/atom+xml;type=feed" : "application/atom+xml;type=entry"),
                    new XAttribute("title", link.Name));
                if (link.Url != null) linkElement.Add(new XAttribute("href", link.Url.OriginalString));
                if (linkNode.Children.Count > 0)
                {
                    linkElement.Add(new XElement(AtomPayloadReader.Meta + "inline", linkNode.Children.Select(this.AtomNode)));
                }

                entryElement.Add(linkElement);
            }

            entryElement.Add(new XElement(AtomPayloadReader.Atom + "content",
                new XAttribute("type", "application/xml"),
                new XElement(AtomPayloadReader.Meta + "properties",
                    (entry.Properties ?? Enumerable.Empty<ODataProperty>()).Select(p => AtomProperty(p, this.model, entry.TypeName)))));
            return entryElement;
        }

        internal static XElement AtomProperty(ODataProperty property, IEdmModel model, string declaringTypeName)
        {
            var element = new XElement(AtomPayloadReader.Data + property.Name);
            var complex = property.Value as ODataComplexValue;
            string typeName = PayloadValues.PropertyTypeName(model, declaringTypeName, property.Name);
            if (complex != null)
            {
                string complexTypeName = complex.TypeName ?? typeName;
                if (complexTypeName != null) element.Add(new XAttribute(AtomPayloadReader.Meta + "type", complexTypeName));
                foreach (var inner in complex.Properties ?? Enumerable.Empty<ODataProperty>())
                {
                    element.Add(AtomProperty(inner, model, complexTypeName));
                }

                return element;
            }

            typeName = typeName ?? PayloadValues.EdmTypeOf(property.Value);
            if (typeName != null && typeName != "Edm.String") element.Add(new XAttribute(AtomPayloadReader.Meta + "type", typeName));
            if (property.Value == null)
            {
                element.Add(new XAttribute(AtomPayloadReader.Meta + "null", "true"));
            }
            else
            {
                element.Add(new XText(PayloadValues.ToText(property.Value)));
            }

            return element;
        }

        private object JsonNode(Node node)
        {
            if (node.Item is ODataFeed)
            {
                return new Dictionary<string, object> { { "results", node.Children.Select(this.JsonNode).ToList() } };
            }

            var entry = (ODataEntry)node.Item;
            var result = new Dictionary<string, object>();
            if (entry.TypeName != null) result["__metadata"] = new Dictionary<string, object> { { "type", entry.TypeName } };
            foreach (var property in entry.Properties ?? Enumerable.Empty<ODataProperty>())
            {
                result[property.Name] = JsonValue(property.Value);
            }

            foreach (var linkNode in node.Children)
            {
                var link = (ODataNavigationLink)linkNode.Item;
                // A link with no expanded content is written as null here; ODataLib's verbose JSON
                // writes a __deferred object holding the link's uri instead.
                result[link.Name] = linkNode.Children.Count == 0 ? null : this.JsonNode(linkNode.Children[0]);
            }

            return result;
        }

        internal static object JsonValue(object value)
        {
            var complex = value as ODataComplexValue;
            if (complex != null)
            {
                var result = new Dictionary<string, object>();
                if (complex.TypeName != null) result["__metadata"] = new Dictionary<string, object> { { "type", complex.TypeName } };
                foreach (var property in complex.Properties ?? Enumerable.Empty<ODataProperty>()) result[property.Name] = JsonValue(property.Value);
                return result;
            }

            if (value is DateTime)
            {
                var ms = (long)(((DateTime)value).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                return "/Date(" + ms + ")/";
            }

            if (value is string || value is bool || value is int || value is short || value is byte || value is double || value == null)
            {
                return value;
            }

            return PayloadValues.ToText(value);
        }

        private static string XmlNow()
        {
            return DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
