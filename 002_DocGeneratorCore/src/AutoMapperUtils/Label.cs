/*
 * Describes a label-type element of a form definition, read from and written to XML as attributes
 * of a `label` element. The `XmlInclude` list makes each listed type known to `XmlSerializer`
 * wherever a `Label` is expected, so the serializer can write it with an `xsi:type` marker and
 * read it back as that type. The constructor sets the starting values, and attributes missing from
 * the XML keep them.
 */
using System;
using System.Xml.Serialization;

namespace DocGenerator.Core.AutoMapperUtils
{
    [XmlInclude(typeof(Photo))]
    [XmlInclude(typeof(CalculateButton))]
    [XmlInclude(typeof(ShowHideButton))]
    [XmlInclude(typeof(ApplyAll))]
    [XmlInclude(typeof(Video))]
    [XmlInclude(typeof(Control))]
    [XmlInclude(typeof(DocumentList))]
    [XmlInclude(typeof(Checkbox))]
    [XmlInclude(typeof(Combobox))]
    [XmlInclude(typeof(DeviceCombobox))]
    [XmlInclude(typeof(EquationCombobox))]
    [XmlInclude(typeof(Radiobutton))]
    [XmlInclude(typeof(Signature))]
    [XmlInclude(typeof(button))]
    [XmlInclude(typeof(DateControl))]
    [XmlInclude(typeof(HyperlinkControl))]
    [XmlInclude(typeof(ImageControl))]
    [XmlInclude(typeof(NumericControl))]
    [XmlInclude(typeof(ComparableNumericControl))]
    [XmlInclude(typeof(Textbox))]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "label")]
    public class Label : Basic
    {
        /// <summary>
        /// `XmlSerializer` calls this constructor and then assigns only the attributes present in
        /// the XML. An omitted `showLabel`, `width`, `isPrintable` or `printWhenEmpty` therefore
        /// reads as true, 200, true and true, and an omitted `visibleifLessThan` or `grid-row`
        /// reads as -1.
        /// </summary>
        public Label()
        {
            ShowLabel = true;
            Width = 200;
            IsPrintable = true;
            PrintWhenEmpty = true;
            VisibleifLessThan = -1;
            GridRow = -1;
        }

        [XmlAttribute("showLabel")]
        public bool ShowLabel { get; set; }

        /// <summary>
        /// This is an `int` and defaults to -1, while `GridCol` below is a `byte`.
        /// </summary>
        [XmlAttribute("grid-row")]
        public int GridRow { get; set; }

        /// <summary>
        /// As a `byte` it accepts only 0 to 255, so a negative or larger `grid-col` value in the
        /// XML makes deserialization fail.
        /// </summary>
        [XmlAttribute("grid-col")]
        public byte GridCol { get; set; }

        [XmlAttribute("table")]
        public string Table { get; set; }

        [XmlAttribute("width")]
        public int Width { get; set; }

        [XmlAttribute("type")]
        public string Type { get; set; }

        [XmlAttribute("field")]
        public string Field { get; set; }

        [XmlAttribute("visibilityBindedToType")]
        public bool VisibilityBindedToType { get; set; }

        [XmlAttribute("isPrintable")]
        public bool IsPrintable { get; set; }

        [XmlAttribute("visibleifLessThan")]
        public int VisibleifLessThan { get; set; }

        [XmlAttribute("bold")]
        public bool Bold { get; set; }

        [XmlAttribute("specData")]
        public bool SpecData { get; set; }

        [XmlAttribute("printWhenEmpty")]
        public bool PrintWhenEmpty { get; set; }

        [XmlAttribute("onlyVisibleOnPrintout")]
        public bool OnlyVisibleOnPrintout { get; set; }

        [XmlAttribute("useIndent")]
        public bool UseIndent { get; set; }

        [XmlAttribute("printAsTextbox")]
        public bool PrintAsTextbox { get; set; }
    }
}
