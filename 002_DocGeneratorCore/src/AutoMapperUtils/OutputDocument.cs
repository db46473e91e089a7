/*
 * Holds the output tree of a generated report: a document holds pages, pages hold sections,
 * sections hold subsections, and subsections hold controls. A control holds item headers, rows of
 * cells and checkable items. Most types are written by `XmlSerializer` from their attribute
 * annotations. `OutputControlItemHeader`, `ControlRow` and `ControlRowItem` write themselves
 * through `WriteXml` instead, and their `ReadXml` bodies are empty. Constructors create every
 * list, so callers can add children at once.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DocGenerator.Core.AutoMapperUtils
{
    /// <summary>
    /// Root `report` element of the output. Properties without annotations are written as child
    /// elements named after the property.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "report")]
    public class OutputDocument
    {
        public OutputDocument()
        {
            this.Page = new List<OutputReportPage>();
            // `XmlSerializer` leaves out a string element whose value is null. Starting from an
            // empty string keeps an empty `CustomerContact` element in the output even when no
            // contact is set.
            this.CustomerContact = string.Empty;
        }

        public string TemplateName { get; set; }
        public string ReportName { get; set; }
        public string DocumentId { get; set; }
        public DateTime CreateDate { get; set; }
        public string MTOrderNumber { get; set; }
        public string CPOrderNumber { get; set; }
        public string CustomerContact { get; set; }
        public string SystemName { get; set; }
        public bool UsePageBreaks { get; set; }
        /// <summary>
        /// Each page is written as a repeated `page` element directly under `report`, with no
        /// wrapper element.
        /// </summary>
        [XmlElement("page")]
        public List<OutputReportPage> Page { get; set; }
    }

    /// <summary>
    /// `XmlRoot` takes effect only when this type is serialized on its own. Nested under
    /// `OutputDocument`, its element name comes from the `page` mapping.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "reportPage")]
    public class OutputReportPage
    {
        public OutputReportPage()
        {
            this.Sections = new List<OutputReportPageSection>();
        }

        [XmlElement("section")]
        public List<OutputReportPageSection> Sections { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("label")]
        public string Label { get; set; }

        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }
    }

    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "reportPageSection")]
    public class OutputReportPageSection
    {
        public OutputReportPageSection()
        {
            this.Subsections = new List<OutputReportSubsection>();
        }

        [XmlElement("subsection")]
        public List<OutputReportSubsection> Subsections { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("label")]
        public string Label { get; set; }

        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }

        [XmlAttribute("isemptylabel")]
        public bool IsEmptyLabel { get; set; }
    }

    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "reportPageSectionSubsection")]
    public class OutputReportSubsection
    {
        public OutputReportSubsection()
        {
            OutputControls = new List<OutputControl>();
        }

        [XmlElement("control")]
        public List<OutputControl> OutputControls { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("label")]
        public string Label { get; set; }

        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }

        [XmlAttribute("isemptylabel")]
        public bool IsEmptyLabel { get; set; }
    }

    /// <summary>
    /// A single control within a subsection. Simple values go in attributes, and headers, rows and
    /// items go in repeated child elements. The `object`-typed signature and label properties have
    /// no annotations, so they are written as child elements carrying the runtime type of their
    /// value.
    /// </summary>
    public class OutputControl
    {
        /// <summary>
        /// Backing field for `ItemHeaders`. The constructor sets it through the property.
        /// </summary>
        private List<OutputControlItemHeader> itemHeaderField;

        public OutputControl()
        {
            item = new List<Item>();
            row = new List<ControlRow>();
            ItemHeaders = new List<OutputControlItemHeader>();
        }

        /// <summary>
        /// Because the header type implements `IXmlSerializable`, the serializer writes the outer
        /// `itemHeader` element and leaves its content to `WriteXml`. A header with column 3 comes
        /// out as `&lt;itemHeader&gt;&lt;itemHeader3 grid-col="3" name=".." value=".."
        /// /&gt;&lt;/itemHeader&gt;`.
        /// </summary>
        [XmlElement("itemHeader")]
        public List<OutputControlItemHeader> ItemHeaders
        {
            get { return itemHeaderField; }
            set { itemHeaderField = value; }
        }

        public object MTSignature { get; set; }
        public object MTName { get; set; }
        public object MTFunction { get; set; }
        public object MTDate { get; set; }

        public object CustomerSignature { get; set; }
        public object CustomerName { get; set; }
        public object CustomerFunction { get; set; }
        public object CustomerDate { get; set; }

        public object MTRepresantiveLabel { get; set; }
        public object CustomerRepresantiveLabel { get; set; }

        public object SignatureLabel { get; set; }
        public object NameLabel { get; set; }
        public object FunctionLabel { get; set; }
        public object DateLabel { get; set; }

        /// <summary>
        /// The serializer opens a `row` element and `ControlRow.WriteXml` fills it. The result is
        /// `&lt;row grid-row="2"&gt;` holding one `itemN` element for each cell.
        /// </summary>
        [XmlElement("row")]
        public List<ControlRow> row { get; set; }

        [XmlElement("item")]
        public List<Item> item { get; set; }

        /// <summary>
        /// An unnamed `XmlAttribute` takes the property name, so this is written as `label`.
        /// `useIndent` below works the same way.
        /// </summary>
        [XmlAttribute()]
        public string label { get; set; }

        [XmlAttribute("grid-col")]
        public int GridCol { get; set; }

        [XmlAttribute("grid-row")]
        public int GridRow { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("dataType")]
        public string DataType { get; set; }

        [XmlAttribute("controlType")]
        public string ControlType { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("isoValue")]
        public string IsoValue { get; set; }

        [XmlAttribute("value")]
        public string Value { get; set; }

        [XmlAttribute("enabled")]
        public bool Enabled { get; set; }

        [XmlAttribute("gridColsCount")]
        public int GridColsCount { get; set; }

        [XmlAttribute("bold")]
        public bool Bold { get; set; }

        /// <summary>
        /// The byte array is written as a single base64 text attribute named `byteVal`.
        /// </summary>
        [XmlAttribute(DataType = "base64Binary", AttributeName = "byteVal")]
        public byte[] ByteVal { get; set; }

        [XmlAttribute()]
        public bool useIndent { get; set; }

        [XmlAttribute("alwaysLeftBlank")]
        public bool AlwaysLeftBlank { get; set; }

        [XmlAttribute("passFail")]
        public string PassFail { get; set; }
    }

    /// <summary>
    /// Column header of a grid control. Its output comes entirely from `WriteXml`, so the
    /// `XmlAttribute` and `DefaultValue` annotations on its properties do not shape what is
    /// written.
    /// </summary>
    public class OutputControlItemHeader : IXmlSerializable
    {
        [XmlAttribute("grid-col")]
        public int ColumnNumber { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("value")]
        [System.ComponentModel.DefaultValue("")]
        public string Value { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // The element name includes the column number: `ColumnNumber` 2 gives `itemHeader2`.
            writer.WriteStartElement("itemHeader" + ColumnNumber);
            // `XmlConvert` formats the number the same way whatever the current culture is.
            writer.WriteAttributeString("grid-col", System.Xml.XmlConvert.ToString(ColumnNumber));
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("value", Value);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// One row of a grid control. `WriteXml` puts the row number on the element the serializer has
    /// already opened, then appends the cells.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "reportPageSectionSubsectionControlRow")]
    public class ControlRow : IXmlSerializable
    {
        public ControlRow()
        {
            item = new List<ControlRowItem>();
        }

        [XmlAttribute("grid-row")]
        public int RowNumber { get; set; }

        /// <summary>
        /// This has no serializer mapping of its own. Cells reach the output only through the loop
        /// in `WriteXml`.
        /// </summary>
        public List<ControlRowItem> item { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // The attribute has to come before any child element. Once the cells have opened child
            // elements, the row's start tag is closed and an attribute can no longer be added to
            // it.
            writer.WriteAttributeString("grid-row", System.Xml.XmlConvert.ToString(RowNumber));
            // Each cell writes its own complete `itemN` element, in list order. If the list were
            // set to null this line would throw.
            item.ForEach((x) => { x.WriteXml(writer); });
        }
    }

    /// <summary>
    /// A single grid cell, written only through `WriteXml`.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "reportPageSectionSubsectionControlRowItem")]
    public class ControlRowItem : IXmlSerializable
    {
        [XmlAttribute("grid-col")]
        public int ColumnNumber { get; set; }

        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// `WriteXml` ignores this default and always writes `value` with whatever `Value` holds.
        /// </summary>
        [XmlAttribute()]
        [System.ComponentModel.DefaultValue("value")]
        public string Value { get; set; }

        [XmlAttribute("isoValue")]
        public string IsoValue { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("dataType")]
        public string DataType { get; set; }

        [XmlAttribute("controlType")]
        public string ControlType { get; set; }

        [XmlAttribute("passFail")]
        public string PassFail { get; set; }

        public System.Xml.Schema.XmlSchema GetSchema() { return null; }

        public void ReadXml(System.Xml.XmlReader reader)
        {
        }

        public void WriteXml(System.Xml.XmlWriter writer)
        {
            // `ColumnNumber` 4 produces the element `item4`.
            string c = ColumnNumber.ToString();
            writer.WriteStartElement("item" + c);
            writer.WriteAttributeString("grid-col", System.Xml.XmlConvert.ToString(ColumnNumber));
            writer.WriteAttributeString("name", Name);
            writer.WriteAttributeString("value", Value);
            // `grid-col`, `name`, `value` and `dataType` are always written. `isoValue` and
            // `controlType` are added only when non-empty, and `passFail` only when it has
            // non-whitespace text.
            if (!string.IsNullOrEmpty(IsoValue))
            {
                writer.WriteAttributeString("isoValue", IsoValue);
            }
            writer.WriteAttributeString("dataType", DataType);
            if (!string.IsNullOrEmpty(ControlType))
            {
                writer.WriteAttributeString("controlType", ControlType);
            }
            if (!string.IsNullOrWhiteSpace(PassFail))
            {
                writer.WriteAttributeString("passFail", PassFail);
            }
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// A named item of a control with a checked flag.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "reportPageSectionSubsectionControlItem")]
    public class Item
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// The `@` prefix lets the C# keyword serve as a property name. The attribute is written as
        /// `checked`.
        /// </summary>
        [XmlAttribute()]
        public bool @checked { get; set; }
    }
}
