// Stand-in for the old OData library's Microsoft.Data.OData (ODataLib 5.x): the feed/entry reader. The payload
// (Atom XML or verbose JSON, OData V2) is read into the sequence of start/end items the callers walk.
namespace Microsoft.Data.OData
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Linq;
    using Microsoft.Data.Edm;
    using Microsoft.Data.OData.Atom;

    public enum ODataReaderState
    {
        Start, FeedStart, FeedEnd, EntryStart, EntryEnd, NavigationLinkStart, NavigationLinkEnd, Exception, Completed
    }

    /// <summary>
    /// ODataLib's ODataReader is abstract and parses the payload as Read advances, but this stub
    /// receives the whole item list up front, so a malformed payload fails when the reader is
    /// created and State never becomes Exception.
    /// </summary>
    public class ODataReader
    {
        private readonly List<KeyValuePair<ODataReaderState, ODataItem>> items;
        private int position = -1;

        internal ODataReader(List<KeyValuePair<ODataReaderState, ODataItem>> items)
        {
            this.items = items;
        }

        public ODataReaderState State
        {
            get
            {
                if (this.position < 0) return ODataReaderState.Start;
                return this.position >= this.items.Count ? ODataReaderState.Completed : this.items[this.position].Key;
            }
        }

        public ODataItem Item
        {
            get { return this.position >= 0 && this.position < this.items.Count ? this.items[this.position].Value : null; }
        }

        /// <summary>
        /// After the reader reaches Completed, further calls here just return false, while ODataLib
        /// throws an ODataException when Read is called on a completed reader.
        /// </summary>
        public bool Read()
        {
            if (this.position < this.items.Count)
            {
                this.position++;
            }

            return this.position < this.items.Count;
        }

        public Task<bool> ReadAsync()
        {
            return Task.FromResult(this.Read());
        }
    }

    internal sealed class AtomPayloadReader
    {
        internal static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        internal static readonly XNamespace Data = "http://schemas.microsoft.com/ado/2007/08/dataservices";
        internal static readonly XNamespace Meta = "http://schemas.microsoft.com/ado/2007/08/dataservices/metadata";
        private const string RelatedPrefix = "http://schemas.microsoft.com/ado/2007/08/dataservices/related/";

        private readonly IEdmModel model;
        private readonly List<KeyValuePair<ODataReaderState, ODataItem>> items = new List<KeyValuePair<ODataReaderState, ODataItem>>();

        public AtomPayloadReader(IEdmModel model)
        {
            this.model = model;
        }

        public List<KeyValuePair<ODataReaderState, ODataItem>> ReadTop(XElement root)
        {
            if (root.Name == Atom + "feed") this.ReadFeed(root);
            else if (root.Name == Atom + "entry") this.ReadEntry(root);
            else throw new ODataException("The payload is no Atom feed or entry.");
            return this.items;
        }

        private void ReadFeed(XElement feedElement)
        {
            var feed = new ODataFeed { Id = (string)feedElement.Element(Atom + "id") };
            var count = feedElement.Element(Meta + "count");
            if (count != null) feed.Count = long.Parse(count.Value);

            var atomMetadata = new AtomFeedMetadata();
            var links = new List<AtomLinkMetadata>();
            foreach (var link in feedElement.Elements(Atom + "link"))
            {
                var href = Resolve(link, (string)link.Attribute("href"));
                links.Add(new AtomLinkMetadata { Relation = (string)link.Attribute("rel"), Href = href });
                if ((string)link.Attribute("rel") == "next") feed.NextPageLink = href;
                if ((string)link.Attribute("rel") == "delta") feed.DeltaLink = href;
            }

            atomMetadata.Links = links;
            feed.SetAnnotation(atomMetadata);

            this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.FeedStart, feed));
            foreach (var entryElement in feedElement.Elements(Atom + "entry"))
            {
                this.ReadEntry(entryElement);
            }

            this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.FeedEnd, feed));
        }

        private void ReadEntry(XElement entryElement)
        {
            var entry = new ODataEntry
            {
                Id = (string)entryElement.Element(Atom + "id"),
                ETag = (string)entryElement.Attribute(Meta + "etag")
            };

            var category = entryElement.Elements(Atom + "category").FirstOrDefault();
            entry.TypeName = category == null ? null : (string)category.Attribute("term");

            Uri self = null;
            foreach (var link in entryElement.Elements(Atom + "link"))
            {
                string rel = (string)link.Attribute("rel");
                if (rel == "edit") entry.EditLink = this.ResolveEntryLink(entryElement, link, entry.Id);
                else if (rel == "self") self = this.ResolveEntryLink(entryElement, link, entry.Id);
                else if (rel == "edit-media")
                {
                    entry.MediaResource = entry.MediaResource ?? new ODataStreamReferenceValue();
                    entry.MediaResource.EditLink = this.ResolveEntryLink(entryElement, link, entry.Id);
                    entry.MediaResource.ETag = (string)link.Attribute(Meta + "etag");
                }
            }

            entry.ReadLink = self ?? entry.EditLink;

            var content = entryElement.Element(Atom + "content");
            XElement properties = null;
            if (content != null && content.Attribute("src") != null)
            {
                entry.MediaResource = entry.MediaResource ?? new ODataStreamReferenceValue();
                entry.MediaResource.ReadLink = this.ResolveEntryLink(entryElement, content, entry.Id, "src");
                entry.MediaResource.ContentType = (string)content.Attribute("type");
                properties = entryElement.Element(Meta + "properties");
            }
            else if (content != null)
            {
                properties = content.Element(Meta + "properties");
            }

            entry.Properties = properties == null
                ? new List<ODataProperty>()
                : properties.Elements().Select(p => this.ReadProperty(p, entry.TypeName)).ToList();

            this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.EntryStart, entry));

            foreach (var link in entryElement.Elements(Atom + "link"))
            {
                string rel = (string)link.Attribute("rel") ?? string.Empty;
                if (!rel.StartsWith(RelatedPrefix, StringComparison.Ordinal))
                {
                    continue;
                }

                var navigationLink = new ODataNavigationLink
                {
                    Name = rel.Substring(RelatedPrefix.Length),
                    IsCollection = ((string)link.Attribute("type") ?? string.Empty).Contains("type=feed"),
                    Url = this.ResolveEntryLink(entryElement, link, entry.Id)
                };

                this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.NavigationLinkStart, navigationLink));
                var inline = link.Element(Meta + "inline");
                if (inline != null)
                {
                    var inlineFeed = inline.Element(Atom + "feed");
                    var inlineEntry = inline.Element(Atom + "entry");
                    if (inlineFeed != null) this.ReadFeed(inlineFeed);
                    else if (inlineEntry != null) this.ReadEntry(inlineEntry);
                }

                this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.NavigationLinkEnd, navigationLink));
            }

            this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.EntryEnd, entry));
        }

        internal ODataProperty ReadProperty(XElement element, string declaringTypeName)
        {
            string typeName = (string)element.Attribute(Meta + "type") ?? PayloadValues.PropertyTypeName(this.model, declaringTypeName, element.Name.LocalName);
            object value;
            if ((string)element.Attribute(Meta + "null") == "true")
            {
                value = null;
            }
            else if (element.HasElements || (typeName != null && !typeName.StartsWith("Edm.", StringComparison.Ordinal)))
            {
                value = new ODataComplexValue
                {
                    TypeName = typeName,
                    Properties = element.Elements().Select(p => this.ReadProperty(p, typeName)).ToList()
                };
            }
            else
            {
                value = PayloadValues.FromText(element.Value, typeName);
            }

            return new ODataProperty { Name = element.Name.LocalName, Value = value };
        }

        private Uri ResolveEntryLink(XElement entryElement, XElement link, string id, string attribute = "href")
        {
            string href = (string)link.Attribute(attribute);
            var resolved = Resolve(link, href);
            if (resolved != null && !resolved.IsAbsoluteUri && id != null && Uri.IsWellFormedUriString(id, UriKind.Absolute))
            {
                // Without an xml:base a relative link is taken relative to the service root the entry id stands under.
                var idUri = new Uri(id);
                resolved = new Uri(new Uri(idUri, "./"), href);
            }

            return resolved;
        }

        private static Uri Resolve(XElement element, string href)
        {
            if (href == null)
            {
                return null;
            }

            var uri = new Uri(href, UriKind.RelativeOrAbsolute);
            if (uri.IsAbsoluteUri)
            {
                return uri;
            }

            for (var current = element; current != null; current = current.Parent)
            {
                var xmlBase = current.Attribute(XNamespace.Xml + "base");
                if (xmlBase != null)
                {
                    var baseUri = new Uri(xmlBase.Value, UriKind.RelativeOrAbsolute);
                    if (baseUri.IsAbsoluteUri)
                    {
                        return new Uri(baseUri, uri);
                    }
                }
            }

            return uri;
        }
    }

    internal sealed class JsonPayloadReader
    {
        private readonly IEdmModel model;
        private readonly List<KeyValuePair<ODataReaderState, ODataItem>> items = new List<KeyValuePair<ODataReaderState, ODataItem>>();

        public JsonPayloadReader(IEdmModel model)
        {
            this.model = model;
        }

        /// <summary>The object under "d" of a verbose JSON payload (the payload itself when there is none).</summary>
        public static object Unwrap(object json)
        {
            var top = json as IDictionary<string, object>;
            return top != null && top.ContainsKey("d") ? top["d"] : json;
        }

        public static bool IsFeed(object d)
        {
            var dictionary = d as IDictionary<string, object>;
            return d is ArrayList || d is object[] || (dictionary != null && dictionary.ContainsKey("results") && !(dictionary["results"] is IDictionary<string, object>));
        }

        public List<KeyValuePair<ODataReaderState, ODataItem>> ReadTop(object d)
        {
            if (IsFeed(d)) this.ReadFeed(d);
            else this.ReadEntry((IDictionary<string, object>)d);
            return this.items;
        }

        private void ReadFeed(object d)
        {
            var feed = new ODataFeed();
            IEnumerable results = d as IEnumerable;
            var dictionary = d as IDictionary<string, object>;
            if (dictionary != null)
            {
                results = (IEnumerable)dictionary["results"];
                object value;
                if (dictionary.TryGetValue("__count", out value)) feed.Count = Convert.ToInt64(value);
                if (dictionary.TryGetValue("__next", out value)) feed.NextPageLink = new Uri((string)value, UriKind.RelativeOrAbsolute);
                if (dictionary.TryGetValue("__delta", out value)) feed.DeltaLink = new Uri((string)value, UriKind.RelativeOrAbsolute);
            }

            this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.FeedStart, feed));
            foreach (IDictionary<string, object> entry in results)
            {
                this.ReadEntry(entry);
            }

            this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.FeedEnd, feed));
        }

        private void ReadEntry(IDictionary<string, object> json)
        {
            var entry = new ODataEntry();
            object metadataValue;
            var metadata = json.TryGetValue("__metadata", out metadataValue) ? metadataValue as IDictionary<string, object> : null;
            if (metadata != null)
            {
                entry.TypeName = Get(metadata, "type");
                entry.Id = Get(metadata, "id");
                entry.ETag = Get(metadata, "etag");
                string uri = Get(metadata, "uri");
                if (uri != null) entry.EditLink = entry.ReadLink = new Uri(uri, UriKind.RelativeOrAbsolute);
                if (Get(metadata, "media_src") != null)
                {
                    entry.MediaResource = new ODataStreamReferenceValue
                    {
                        ReadLink = new Uri(Get(metadata, "media_src"), UriKind.RelativeOrAbsolute),
                        EditLink = Get(metadata, "edit_media") == null ? null : new Uri(Get(metadata, "edit_media"), UriKind.RelativeOrAbsolute),
                        ContentType = Get(metadata, "content_type"),
                        ETag = Get(metadata, "media_etag")
                    };
                }
            }

            var properties = new List<ODataProperty>();
            var navigation = new List<KeyValuePair<string, object>>();
            foreach (var pair in json.Where(p => p.Key != "__metadata"))
            {
                var inner = pair.Value as IDictionary<string, object>;
                if (inner != null && (inner.ContainsKey("__deferred") || inner.ContainsKey("__metadata") || inner.ContainsKey("results")))
                {
                    navigation.Add(pair);
                }
                else
                {
                    properties.Add(this.ReadProperty(pair.Key, pair.Value, entry.TypeName));
                }
            }

            entry.Properties = properties;
            this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.EntryStart, entry));
            foreach (var pair in navigation)
            {
                var inner = (IDictionary<string, object>)pair.Value;
                object deferred;
                var link = new ODataNavigationLink { Name = pair.Key, IsCollection = IsFeed(inner) };
                if (inner.TryGetValue("__deferred", out deferred))
                {
                    link.Url = new Uri(Get((IDictionary<string, object>)deferred, "uri"), UriKind.RelativeOrAbsolute);
                    var target = this.model == null ? null : this.model.FindDeclaredType(entry.TypeName) as IEdmStructuredType;
                    var property = target == null ? null : target.FindProperty(pair.Key);
                    link.IsCollection = property != null && property.Type.IsCollection();
                }

                this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.NavigationLinkStart, link));
                if (deferred == null)
                {
                    if (IsFeed(inner)) this.ReadFeed(inner);
                    else this.ReadEntry(inner);
                }

                this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.NavigationLinkEnd, link));
            }

            this.items.Add(new KeyValuePair<ODataReaderState, ODataItem>(ODataReaderState.EntryEnd, entry));
        }

        internal ODataProperty ReadProperty(string name, object value, string declaringTypeName)
        {
            string typeName = PayloadValues.PropertyTypeName(this.model, declaringTypeName, name);
            var complex = value as IDictionary<string, object>;
            object converted;
            if (complex != null)
            {
                object metadataValue;
                var metadata = complex.TryGetValue("__metadata", out metadataValue) ? metadataValue as IDictionary<string, object> : null;
                string complexType = metadata != null ? Get(metadata, "type") : typeName;
                converted = new ODataComplexValue
                {
                    TypeName = complexType,
                    Properties = complex.Where(p => p.Key != "__metadata").Select(p => this.ReadProperty(p.Key, p.Value, complexType)).ToList()
                };
            }
            else if (value == null || (value is string && typeName != null && typeName != "Edm.String"))
            {
                converted = PayloadValues.FromText((string)value, typeName);
            }
            else if (value is string || value is bool || typeName == null)
            {
                converted = value;
            }
            else
            {
                converted = PayloadValues.FromText(PayloadValues.ToText(value), typeName);
            }

            return new ODataProperty { Name = name, Value = converted };
        }

        private static string Get(IDictionary<string, object> dictionary, string key)
        {
            object value;
            return dictionary.TryGetValue(key, out value) && value != null ? value.ToString() : null;
        }
    }
}
