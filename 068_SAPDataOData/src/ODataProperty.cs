/*
 * Represents a named property value and an ordered, name-keyed collection of such values, both
 * convertible to and from payload cache XML. A property whose value is an ODataPropertyMap is
 * complex and nests that map's pm element. Any other value is written as text together with the
 * full name of its runtime type, which the XML constructor uses to convert the text back.
 * ODataPropertyMap keeps insertion order in a list, and Set replaces a property with the same name
 * in place.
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
    /// A named OData property value; a complex value is an <see cref="IODataPropertyMap"/>.
    /// </summary>
    public class ODataProperty : IODataProperty, IODataSerializable
    {
        protected string name;
        protected object value;

        public ODataProperty(string name)
        {
            this.name = name;
        }

        protected internal ODataProperty(XElement xElement)
        {
            // Layout written by ToXml: p with the name n and an inner p (ipm flags a complex value) holding the
            // value in vd and its CLR type name in vdt.
            this.name = xElement.Element("n").Value;
            var inner = xElement.Element("p");
            var data = inner.Element("vd");
            // Casting the attribute to string gives null when it is missing, so only an explicit
            // true selects the complex branch; ToXml writes the bool as true or false.
            if ((string)inner.Attribute("ipm") == "true")
            {
                this.value = new ODataPropertyMap(data.Element("pm"));
            }
            else if (data.Value.Length > 0 || !data.IsEmpty)
            {
                string typeName = ODataEntity.Text(inner, "vdt");
                // A missing or unknown type name falls back to string; for example, a vdt of
                // System.Int32 with text 42 goes through Convert.ChangeType and yields the int 42.
                var type = typeName == null ? typeof(string) : Type.GetType(typeName) ?? typeof(string);
                // Guid, DateTimeOffset, TimeSpan and byte arrays get their own parsers, byte
                // arrays from base64; all other types go through Convert.ChangeType with the
                // current culture.
                this.value = type == typeof(string) ? data.Value
                    : type == typeof(Guid) ? Guid.Parse(data.Value)
                    : type == typeof(DateTimeOffset) ? DateTimeOffset.Parse(data.Value)
                    : type == typeof(TimeSpan) ? TimeSpan.Parse(data.Value)
                    : type == typeof(byte[]) ? Convert.FromBase64String(data.Value)
                    : Convert.ChangeType(data.Value, type, System.Globalization.CultureInfo.CurrentCulture);
            }
        }

        public string Name { get { return this.name; } }
        public object Value { get { return this.value; } set { this.value = value; } }
        /// <summary>
        /// Complex means the current value is a property map, whatever kind the metadata declares.
        /// </summary>
        public bool IsComplex { get { return this.value is IODataPropertyMap; } }
        public ODataType PayloadType { get { return ODataType.Property; } }

        public virtual XElement ToXml()
        {
            return new XElement("p", new XElement("n", this.name),
                new XElement("p", new XAttribute("ipm", this.IsComplex),
                    new XElement("vd", this.IsComplex ? ((IODataSerializable)this.value).ToXml() : this.value == null ? null : this.value.ToString()),
                    new XElement("vdt", this.value == null ? null : this.value.GetType().FullName)));
        }
    }

    /// <summary>
    /// The properties of an entity or of a complex value, by name, in the order they were set.
    /// </summary>
    public class ODataPropertyMap : IODataPropertyMap, IODataSerializable
    {
        private readonly List<IODataProperty> properties = new List<IODataProperty>();

        public ODataPropertyMap()
        {
        }

        /// <summary>
        /// The order follows the dictionary's enumeration of its values; a null dictionary gives an
        /// empty map.
        /// </summary>
        public ODataPropertyMap(Dictionary<string, IODataProperty> properties)
        {
            if (properties != null)
            {
                this.properties.AddRange(properties.Values);
            }
        }

        internal ODataPropertyMap(XElement xElement)
        {
            foreach (var element in xElement.Elements("p"))
            {
                this.properties.Add(new ODataProperty(element));
            }
        }

        public int Count { get { return this.properties.Count; } }

        public IReadOnlyCollection<string> PropertyNames
        {
            get { return this.properties.Select(p => p.Name).ToList(); }
        }

        public IODataProperty this[string name]
        {
            // Linear search by exact name; a missing name gives null.
            get { return this.properties.FirstOrDefault(p => p.Name == name); }
        }

        public ODataType PayloadType { get { return ODataType.PropertyMap; } }

        public void Set(IODataProperty property)
        {
            // Matching by name keeps names unique as long as properties are only added through
            // Set, and a replaced property keeps its old position.
            int index = this.properties.FindIndex(p => p.Name == property.Name);
            if (index >= 0) this.properties[index] = property;
            else this.properties.Add(property);
        }

        public virtual XElement ToXml()
        {
            return new XElement("pm", this.properties.Select(p => ((IODataSerializable)p).ToXml()));
        }

        public IEnumerator<IODataProperty> GetEnumerator()
        {
            return this.properties.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
