/*
 * Holds one OData entity in memory and moves it to and from the XML of the payload cache. An
 * entity is built either from a type name, starting with an empty property map, or from an "e"
 * element whose children are read by the short names ToXml writes. The static Text helper, which
 * the set and navigation classes also use, turns a missing or empty element into null. ToXml
 * writes the type name, resource path, property map, ETag and edit resource path. The XML
 * constructor also reads media fields, the last-modified time and navigation properties when those
 * elements are present. DeepCopy gives the copy its own property and navigation maps.
 */
namespace SAP.Data.OData
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;
    using SAP.Data.OData.Online;

    /// <summary>
    /// An OData entity: its type name, resource paths, ETag, media links, properties and navigation properties.
    /// The element names of <see cref="ToXml"/> and of the XML constructor are the payload cache format.
    /// </summary>
    public class ODataEntity : IODataEntity, IODataSerializable
    {
        protected string typeName;
        protected string resourcePath;
        protected string editResourcePath;
        protected string etag;
        protected string mediaContentType;
        /// <summary>
        /// A non-null value is the only thing that makes IsMediaEntry true.
        /// </summary>
        protected Uri mediaLink;
        protected Uri editMediaLink;
        protected string mediaEtag;
        /// <summary>
        /// Null when no time is known or when the cached text does not parse.
        /// </summary>
        protected DateTimeOffset? lastModified;
        protected IODataPropertyMap properties;
        /// <summary>
        /// Keyed by navigation property name; setting the same name again replaces the earlier
        /// entry.
        /// </summary>
        protected Dictionary<string, IODataNavigationProperty> navigationProperties;

        public ODataEntity(string typeName, Dictionary<string, IODataNavigationProperty> navigationProperties = null)
        {
            this.typeName = typeName;
            this.properties = new ODataPropertyMap();
            // A passed dictionary is kept, not copied, so the caller's later changes to it show
            // through GetNavigationProperty.
            this.navigationProperties = navigationProperties ?? new Dictionary<string, IODataNavigationProperty>();
        }

        protected internal ODataEntity(XElement xElement)
        {
            this.typeName = Text(xElement, "tn");
            this.resourcePath = Text(xElement, "rp");
            this.editResourcePath = Text(xElement, "erp");
            this.etag = Text(xElement, "et");
            this.mediaContentType = Text(xElement, "mct");
            this.mediaEtag = Text(xElement, "met");
            // Text is read twice, once to test for null and once to build the Uri;
            // UriKind.RelativeOrAbsolute lets the link be relative.
            this.mediaLink = Text(xElement, "ml") == null ? null : new Uri(Text(xElement, "ml"), UriKind.RelativeOrAbsolute);
            this.editMediaLink = Text(xElement, "eml") == null ? null : new Uri(Text(xElement, "eml"), UriKind.RelativeOrAbsolute);
            DateTimeOffset time;
            // A missing lm element gives Text null, so TryParse fails and lastModified stays null
            // instead of throwing; parsing uses the invariant culture.
            if (DateTimeOffset.TryParse(Text(xElement, "lm"), CultureInfo.InvariantCulture, DateTimeStyles.None, out time))
            {
                this.lastModified = time;
            }

            var propertyList = xElement.Element("ps");
            // Both the ps wrapper and its inner pm element must exist; otherwise the entity gets
            // an empty map.
            this.properties = propertyList == null || propertyList.Element("pm") == null
                ? new ODataPropertyMap()
                : new ODataPropertyMap(propertyList.Element("pm"));
            this.navigationProperties = new Dictionary<string, IODataNavigationProperty>();
            var navigation = xElement.Element("nps");
            if (navigation != null)
            {
                foreach (var element in navigation.Elements())
                {
                    // Each child of nps is named after its navigation property and holds an np
                    // element; a repeated name keeps the last one read.
                    this.navigationProperties[element.Name.LocalName] = new ODataNavigationProperty(element.Element("np"));
                }
            }
        }

        internal static string Text(XElement parent, string name)
        {
            var element = parent.Element(name);
            // An element that exists but is empty, such as the <tn /> that ToXml writes for a null
            // field, also reads back as null, so both null and an empty string come back as null.
            return element == null || element.Value.Length == 0 ? null : element.Value;
        }

        public string TypeName { get { return this.typeName; } }
        public string ResourcePath { get { return this.resourcePath; } set { this.resourcePath = value; } }
        public string EditResourcePath { get { return this.editResourcePath; } set { this.editResourcePath = value; } }
        public string Etag { get { return this.etag; } set { this.etag = value; } }
        public DateTimeOffset? LastModified { get { return this.lastModified; } set { this.lastModified = value; } }
        public bool IsMediaEntry { get { return this.mediaLink != null; } }
        public string MediaContentType { get { return this.mediaContentType; } }
        public Uri MediaLink { get { return this.mediaLink; } }
        public Uri EditMediaLink { get { return this.editMediaLink; } }
        public string MediaEtag { get { return this.mediaEtag; } }
        public IODataPropertyMap Properties { get { return this.properties; } }
        public ODataType PayloadType { get { return ODataType.Entity; } }

        public IReadOnlyCollection<string> NavigationPropertyNames
        {
            // Builds a new list from the keys, so later changes to the map do not alter a list
            // already handed out.
            get { return this.navigationProperties.Keys.ToList(); }
        }

        public IODataNavigationProperty GetNavigationProperty(string name)
        {
            IODataNavigationProperty property;
            // An unknown name gives null rather than an exception.
            return this.navigationProperties.TryGetValue(name, out property) ? property : null;
        }

        public void SetNavigationProperty(string name, IODataNavigationProperty navigationProperty)
        {
            this.navigationProperties[name] = navigationProperty;
        }

        /// <summary>A copy with its own property and navigation maps; values and navigation contents are shared.</summary>
        public virtual IODataEntity DeepCopy()
        {
            // MemberwiseClone copies every field, including the strings, Uris and date, before the
            // two maps are replaced below.
            var copy = (ODataEntity)this.MemberwiseClone();
            var map = new ODataPropertyMap();
            foreach (var property in this.properties)
            {
                // Set adds each property by name, so the copy holds the same property objects in
                // the same order.
                map.Set(property);
            }

            copy.properties = map;
            copy.navigationProperties = new Dictionary<string, IODataNavigationProperty>(this.navigationProperties);
            return copy;
        }

        public virtual XElement ToXml()
        {
            // Null fields become empty elements that Text reads back as null; the properties go
            // inside ps as the map's own pm element, which is the nesting the XML constructor
            // expects.
            return new XElement("e",
                new XElement("tn", this.typeName),
                new XElement("rp", this.resourcePath),
                new XElement("ps", ((IODataSerializable)this.properties).ToXml()),
                new XElement("et", this.etag),
                new XElement("erp", this.editResourcePath));
        }
    }
}
