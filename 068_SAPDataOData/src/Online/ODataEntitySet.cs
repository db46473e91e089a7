namespace SAP.Data.OData.Online
{
    using System;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Xml.Linq;
    using Microsoft.Data.OData;
    using SAP.Data.OData.Metadata;

    /// <summary>
    /// This class implements <see cref="IODataEntitySet"/>.
    /// </summary>
    [ComVisible(false)]
    public class ODataEntitySet : SAP.Data.OData.ODataEntitySet
    {
        /// <summary>
        /// The XML key for the Feed.
        /// </summary>
        protected const string KeyFeed = "f";

        /// <summary>
        /// The XML key for the Feed's Count.
        /// </summary>
        protected const string KeyFeedCount = "c";

        /// <summary>
        /// The XML key for the Feed's DeltaLink.
        /// </summary>
        protected const string KeyFeedDeltaLink = "d";

        /// <summary>
        /// The XML key for the Feed's Id.
        /// </summary>
        protected const string KeyFeedId = "i";

        /// <summary>
        /// The XML key for the Feed's NextPageLink.
        /// </summary>
        protected const string KeyFeedNextPageLink = "n";

        /// <summary>
        /// Initializes a new instance of the <see cref="ODataEntitySet"/> class.
        /// </summary>
        /// <param name="feed">The OData feed.</param>
        internal ODataEntitySet(ODataFeed feed)
        {
            this.Feed = feed;
        }

        /// <summary>
        /// Gets the ODataFeed.
        /// </summary>
        internal ODataFeed Feed { get; private set; }

        /// <summary>
        /// Gets the inline count. (if any)
        /// </summary>
        public override long? InlineCount
        {
            // Throws if Feed is null, which the constructor does not prevent.
            get { return this.Feed.Count; }
        }

        /// <summary>
        /// Serializes current feed into xml.
        /// </summary>
        /// <returns>Serializable XElement.</returns>
        public override XElement ToXml()
        {
            try
            {
                XElement items = new XElement("is", from item in this.Items select new XElement("i", ((IODataSerializable)item).ToXml()));
                // When there is no feed, an empty "f" element is still written so the XML always
                // has the same shape.
                XElement feed = new XElement(KeyFeed, null);
                if (this.Feed != null)
                {
                    // Null values are written as empty elements, and the reading constructor turns
                    // empty text back into null.
                    feed = new XElement(KeyFeed,
                                    new XElement(KeyFeedCount, this.Feed.Count),
                                    new XElement(KeyFeedDeltaLink, this.Feed.DeltaLink),
                                    new XElement(KeyFeedId, this.Feed.Id),
                                    new XElement(KeyFeedNextPageLink, this.Feed.NextPageLink)
                                    );
                }

                return new XElement("es",
                                new XElement("dp", this.DeltaPath),
                                new XElement("nrp", this.NextResourcePath),
                                new XElement("rp", this.ResourcePath),
                                feed,
                                items);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public ODataEntitySet(XElement xElement, IODataMetadata metadata)
            : base(xElement)
        {
            this.Feed = new ODataFeed();
            // Requires an "f" element to be present; when it is empty, the feed's values stay unset,
            // and when only some of its four children are present, the code throws. An empty count
            // reads as null, so a set saved with no inline count comes back with no count.
            if (xElement.Element(KeyFeed).HasElements)
            {
                this.Feed.Count = xElement.Element(KeyFeed).Element(KeyFeedCount).Value == ""? null : long.Parse(xElement.Element(KeyFeed).Element(KeyFeedCount).Value);
                this.Feed.DeltaLink = xElement.Element(KeyFeed).Element(KeyFeedDeltaLink).Value == ""? null : new Uri(xElement.Element(KeyFeed).Element(KeyFeedDeltaLink).Value);
                this.Feed.Id = xElement.Element(KeyFeed).Element(KeyFeedId).Value == ""? null : xElement.Element(KeyFeed).Element(KeyFeedId).Value;
                this.Feed.NextPageLink = xElement.Element(KeyFeed).Element(KeyFeedNextPageLink).Value == ""? null : new Uri(xElement.Element(KeyFeed).Element(KeyFeedNextPageLink).Value);
            }
        }

        /// <summary>
        /// Used to save the OData entitySet and the response from the delta request
        /// adding new entities, updating the existing ones and deleting ones
        /// </summary>
        /// <param name="deltaEntitySet">ODataEntitySet with the delta response</param>
        internal void MergeCacheAndDeltaResponse(ODataEntitySet deltaEntitySet)
        {
            // Entities are matched by resource path: a match is replaced, and anything else is
            // appended.
            foreach (IODataEntity entity in deltaEntitySet)
            {
                if (this[entity.ResourcePath] != null)
                {
                    this[entity.ResourcePath] = entity;
                }
                else
                {
                    this.Add(entity);
                }
            }

            if (deltaEntitySet.DeletedEntities != null)
            {
                foreach (string entity in deltaEntitySet.DeletedEntities)
                {
                    string key = new Uri(entity).Segments.Last();
                    if (this[key] != null)
                    {
                        this.Remove(this[key]);
                    }
                }
            }

            // An empty delta path in the response keeps the existing one, so the next delta
            // request still has a token.
            if (!string.IsNullOrWhiteSpace(deltaEntitySet.DeltaPath))
            {
                this.DeltaPath = deltaEntitySet.DeltaPath;
            }
        }

        /// <summary>
        /// Returns a copy of given object.
        /// </summary>
        /// <returns>Returns the copy</returns>
        public override IODataEntitySet DeepCopy()
        {
            // The feed and the deleted-entities list are shared with the copy rather than
            // duplicated; only the items are copied deeply.
            ODataEntitySet retVal = new ODataEntitySet(this.Feed)
            {
                ResourcePath = this.ResourcePath,
                NextResourcePath = this.NextResourcePath,
                DeltaPath = this.DeltaPath,
                InlineCount = this.InlineCount,
                DeletedEntities = this.DeletedEntities,
                LastModified = this.LastModified
            };

            foreach (IODataEntity item in this.Items.Select(r => r.DeepCopy()))
            {
                retVal.Add(item);
            }

            return retVal;
        }
    }
}
