namespace SAP.Data.OData.Online
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using Microsoft.Data.Edm;
    using Microsoft.Data.OData;
    using SAP.Data.OData.Metadata;

    /// <summary>
    /// This class implements <see cref="Store.IODataEntity"/>.
    /// </summary>
    public class ODataEntity : SAP.Data.OData.ODataEntity
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ODataEntity"/> class.
        /// </summary>
        /// <param name="typeName">The type name.</param>
        /// <param name="navigationProperties">The navigation properties.</param>
        public ODataEntity(string typeName, Dictionary<string, IODataNavigationProperty> navigationProperties = null)
            : base(typeName, navigationProperties)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ODataEntity"/> class.
        /// </summary>
        /// <param name="entry">The OData entry.</param>
        /// <param name="baseUri">The service URI.</param>
        /// <param name="metadata">The OData metadata.</param>
        internal ODataEntity(ODataEntry entry, Uri baseUri, ODataMetadata metadata)
            : base(entry.TypeName, null)
        {
            // The cast assumes the metadata declares this type name as an entity type; another
            // declared kind throws, and a missing type leaves EntityType null, which makes IsOpen
            // throw later.
            this.EntityType = (IEdmEntityType)metadata.Metadata.FindDeclaredType(entry.TypeName);
            this.navigationProperties = new Dictionary<string, IODataNavigationProperty>();
            this.etag = entry.ETag;

            // Assume that uris in this object are always relative, based on the base uri
            if (baseUri != null)
            {
                if (entry.ReadLink != null)
                {
                    this.resourcePath = baseUri.MakeRelativeUri(entry.ReadLink).OriginalString;
                }

                if (entry.EditLink != null)
                {
                    this.editResourcePath = baseUri.MakeRelativeUri(entry.EditLink).OriginalString;
                }
            }
            else
            {
                this.resourcePath = entry.ReadLink == null ? null : entry.ReadLink.OriginalString;
                this.editResourcePath = entry.EditLink == null ? null : entry.EditLink.OriginalString;
            }

            // Entries that carry only an edit link still get a resource path, which is the key
            // used to look entities up in a set.
            if (this.resourcePath == null && this.editResourcePath != null)
            {
                this.resourcePath = this.editResourcePath;
            }

            if (entry.MediaResource != null)
            {
                this.mediaContentType = entry.MediaResource.ContentType;
                this.mediaLink = entry.MediaResource.ReadLink;
                this.editMediaLink = entry.MediaResource.EditLink;
                this.mediaEtag = entry.MediaResource.ETag;
            }
        }

        /// <summary>
        /// Converts the OData entry properties to <see cref="Store.ODataPropertyMap"/>.
        /// </summary>
        /// <param name="entry">The OData entry.</param>
        internal void ConvertProperties(ODataEntry entry)
        {
            // Relies on EntityType already being resolved by the constructor to convert the
            // property values.
            this.properties = new SAP.Data.OData.ODataPropertyMap(ODataUtilities.ConvertEntryProperties(entry.Properties, this.EntityType));
        }

        /// <summary>
        /// Gets a value indicating whether the entity is open or not.
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return this.EntityType.IsOpen;
            }
        }

        /// <summary>
        /// Gets or sets the EDM for this entity type.
        /// </summary>
        internal IEdmEntityType EntityType { get; set; }

        /// <summary>
        /// Serialization to XML element
        /// </summary>
        /// <returns>Serialization</returns>
        public override XElement ToXml()
        {
            // The short element names form the cache format, so renaming them breaks XML that was
            // saved earlier.
            return new XElement("e",
                               new XElement("tn", this.TypeName),
                               new XElement("rp", this.resourcePath),
                               new XElement("ps", ((IODataSerializable)this.properties).ToXml()),
                               new XElement("ml", this.mediaLink),
                               new XElement("ime", this.IsMediaEntry),
                               new XElement("mct", this.mediaContentType),
                               new XElement("lm", this.lastModified.ToString()),
                               new XElement("et", this.etag),
                               new XElement("met", this.mediaEtag),
                               new XElement("erp", this.editResourcePath),
                               new XElement("eml", this.editMediaLink),
                               new XElement("nps",
                               from i in this.navigationProperties
                               select new XElement(i.Key, ((IODataSerializable)i.Value).ToXml())));
        }

        public ODataEntity(XElement xElement, IODataMetadata metadata)
            : base(xElement)
        {
            // The type name read by the base constructor from the XML is used to look up the
            // entity type again, because the EDM type itself is not stored in the XML.
            EntityType = (IEdmEntityType)((ODataMetadata)metadata).Metadata.FindDeclaredType(typeName);
        }
    }
}
