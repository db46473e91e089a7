namespace SAP.Supportability.Tracing
{
    using System;

    /// <summary>
    /// Names the XML element or attribute that <see cref="XmlSerializer"/> writes for a property, class or enum
    /// value. An enum value writes its <see cref="DefaultValue"/> as its text.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class)]
    public sealed class SapXmlElementAttribute : Attribute
    {
        public SapXmlElementAttribute()
        {
        }

        public SapXmlElementAttribute(string elementName)
        {
            this.ElementName = elementName;
        }

        public SapXmlElementAttribute(string elementName, bool isValue, bool isAttribute, string format, bool isCData, bool isMandatory, string defaultValue)
        {
            this.ElementName = elementName;
            this.IsValue = isValue;
            this.IsAttribute = isAttribute;
            this.Format = format;
            this.IsCData = isCData;
            this.IsMandatory = isMandatory;
            this.DefaultValue = defaultValue;
        }

        /// <summary>Element or attribute name; the member name when not given.</summary>
        public string ElementName { get; set; }

        /// <summary>Marks an enum value whose text is <see cref="DefaultValue"/>.</summary>
        public bool IsValue { get; set; }

        /// <summary>Written as an XML attribute of the parent element.</summary>
        public bool IsAttribute { get; set; }

        /// <summary>Written even when it has no value (as <see cref="DefaultValue"/> or empty).</summary>
        public bool IsMandatory { get; set; }

        /// <summary>Text written in a CDATA section.</summary>
        public bool IsCData { get; set; }

        /// <summary>Text written when the value is null; for an enum value, its text.</summary>
        public string DefaultValue { get; set; }

        /// <summary>Format string for dates and numbers, or "hexBinary" for Guid and integers.</summary>
        public string Format { get; set; }
    }
}
