/*
 * Keeps an ordered list of entities together with the set's resource, next-page and delta paths,
 * and writes the set to and reads it from the payload cache XML. Entities are found by position or
 * by a linear search on ResourcePath. The string indexer's setter replaces the first entity with
 * that path or appends. ToXml wraps each entity's e element in an i element under is, which is the
 * nesting the XML constructor reads back; DeletedEntities, InlineCount and LastModified are not
 * part of that XML. DeepCopy copies each entity through its own DeepCopy.
 */
namespace SAP.Data.OData
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using SAP.Data.OData.Online;

    /// <summary>
    /// A set of OData entities, found by position or by resource path, with its paging and delta paths.
    /// </summary>
    public class ODataEntitySet : IODataEntitySet, IODataSerializable
    {
        private readonly List<IODataEntity> items = new List<IODataEntity>();

        public ODataEntitySet()
        {
        }

        protected internal ODataEntitySet(XElement xElement)
        {
            this.DeltaPath = ODataEntity.Text(xElement, "dp");
            this.NextResourcePath = ODataEntity.Text(xElement, "nrp");
            this.ResourcePath = ODataEntity.Text(xElement, "rp");
            var list = xElement.Element("is");
            if (list != null)
            {
                foreach (var item in list.Elements("i"))
                {
                    // Items keep the order of the i elements in the XML.
                    this.items.Add(new ODataEntity(item.Element("e")));
                }
            }
        }

        protected IEnumerable<IODataEntity> Items { get { return this.items; } }

        public int Count { get { return this.items.Count; } }

        public IODataEntity this[int index] { get { return this.items[index]; } }

        public IODataEntity this[string resourcePath]
        {
            // Returns the first entity whose ResourcePath equals the argument by ordinal string
            // comparison, or null if none does.
            get { return this.items.FirstOrDefault(e => e.ResourcePath == resourcePath); }
            set
            {
                // For example, setting this["Products(2)"] when no item has that path appends the
                // value; the search looks at the existing entities' paths, not at the new value's
                // own path.
                int index = this.items.FindIndex(e => e.ResourcePath == resourcePath);
                if (index >= 0) this.items[index] = value;
                else this.items.Add(value);
            }
        }

        public string ResourcePath { get; set; }
        public string NextResourcePath { get; set; }
        public string DeltaPath { get; set; }
        public IReadOnlyList<string> DeletedEntities { get; set; }
        public virtual long? InlineCount { get; set; }
        public DateTimeOffset? LastModified { get; set; }
        public ODataType PayloadType { get { return ODataType.EntitySet; } }

        public void Add(IODataEntity entity)
        {
            this.items.Add(entity);
        }

        public bool Remove(IODataEntity entity)
        {
            return this.items.Remove(entity);
        }

        public virtual IODataEntitySet DeepCopy()
        {
            // The paths and counts are plain values, but DeletedEntities is the same list object
            // in both sets.
            var copy = new ODataEntitySet
            {
                ResourcePath = this.ResourcePath,
                NextResourcePath = this.NextResourcePath,
                DeltaPath = this.DeltaPath,
                DeletedEntities = this.DeletedEntities,
                InlineCount = this.InlineCount,
                LastModified = this.LastModified
            };
            foreach (var item in this.items)
            {
                // Each entity is copied through its own DeepCopy, so the copy's items can be
                // replaced, or their property maps changed, without touching this set.
                copy.Add(item.DeepCopy());
            }

            return copy;
        }

        public virtual XElement ToXml()
        {
            // Every entity must implement IODataSerializable; otherwise the cast throws an
            // InvalidCastException.
            return new XElement("es",
                new XElement("dp", this.DeltaPath),
                new XElement("nrp", this.NextResourcePath),
                new XElement("rp", this.ResourcePath),
                new XElement("is", this.items.Select(i => new XElement("i", ((IODataSerializable)i).ToXml()))));
        }

        public IEnumerator<IODataEntity> GetEnumerator()
        {
            return this.items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
