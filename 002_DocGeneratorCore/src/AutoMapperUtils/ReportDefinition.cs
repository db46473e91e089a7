/*
 * Holds the report template definition read from the template XML: document name, which setup
 * screens and fields to show, allowed device types, and the pages to render. `Basic` is the common
 * base of the definition elements. It carries name, label, visibility, enabled state and
 * dependency attributes, and lists every element type the serializer must recognize where a
 * `Basic` is expected.
 */
using DocGenerator.Core.Common;
using DocGenerator.Core.Model;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DocGenerator.Core.AutoMapperUtils
{
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "report")]
    public class ReportDefinition
    {
        public ReportDefinition()
        {
            // An omitted `SpecificationType` element reads as `Disabled`, because the serializer
            // assigns only the elements it finds.
            SpecificationType = SpecificationTypes.Disabled;
        }

        public string TemplateName { get; set; }

        public string ReportName { get; set; }

        /// <summary>
        /// Read as a `DeviceTypes` wrapper element holding one `DeviceType` element per entry.
        /// </summary>
        [XmlArrayItem("DeviceType", IsNullable = false)]
        public List<ReportDeviceType> DeviceTypes { get; set; }

        /// <summary>
        /// The XML element names drop the `Display` prefix, so `ReviewCustomerScreen` fills
        /// `DisplayReviewCustomerScreen`. The three elements below follow the same pattern.
        /// </summary>
        [XmlElement(ElementName = "ReviewCustomerScreen")]
        public bool DisplayReviewCustomerScreen { get; set; }

        [XmlElement(ElementName = "DefineSystemScreen")]
        public bool DisplayDefineSystemScreen { get; set; }

        [XmlElement(ElementName = "AddDevicesScreen")]
        public bool DisplayAddDevicesScreen { get; set; }

        [XmlElement(ElementName = "AddDevicesRemarks")]
        public bool DisplayAddDevicesScreenRemarks { get; set; }

        public bool UsePageBreaks { get; set; }

        public bool DisplayCustomerName2Field { get; set; }

        public bool DisplayCustomerContactField { get; set; }

        public bool DisplayDeviceInfo { get; set; }

        public bool DisplaySystemName { get; set; }

        public bool IsSystemNameInDocDefinition { get; set; }

        public string SystemNameTextboxId { get; set; }

        public string DefaultDevice { get; set; }

        public string FollowingCerts { get; set; }

        public SpecificationTypes SpecificationType { get; set; }

        public bool DefineSystemSpecification { get; set; }

        public bool AddDevicesSpecification { get; set; }

        /// <summary>
        /// Pages appear as repeated `page` elements directly under `report`, with no wrapper. This
        /// array is what `XmlReportGeneratorReader.ReadPagesFromXmlTemplate` maps to view models.
        /// </summary>
        [XmlElement("page")]
        public ReportPage[] Pages { get; set; }
    }

    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "reportDeviceType")]
    public class ReportDeviceType
    {
        public string Name { get; set; }

        /// <summary>
        /// As a `byte`, the maximum count is limited to 0 to 255.
        /// </summary>
        public byte MaxNumber { get; set; }

        public int DefaultValue { get; set; }
    }

    /// <summary>
    /// Lists the types the serializer accepts with an `xsi:type` marker wherever a `Basic` is
    /// declared. A type that is not listed here cannot be read or written in that position.
    /// </summary>
    [XmlInclude(typeof(Label))]
    [XmlInclude(typeof(Photo))]
    [XmlInclude(typeof(CalculateButton))]
    [XmlInclude(typeof(ComparableButton))]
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
    [XmlInclude(typeof(SubSection))]
    [XmlInclude(typeof(Section))]
    [XmlInclude(typeof(Page))]
    [XmlRoot(Namespace = "", IsNullable = false, ElementName = "basic")]
    public class Basic
    {
        /// <summary>
        /// `IsVisible` and `Enabled` start as true. Together with `DefaultValue(true)`, the
        /// serializer leaves out these attributes while they are true, and an attribute missing on
        /// read keeps true.
        /// </summary>
        public Basic()
        {
            Enabled = true;
            IsVisible = true;
        }

        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlAttribute("label")]
        public string Label { get; set; }

        [XmlAttribute("isVisible")]
        [System.ComponentModel.DefaultValue(true)]
        public bool IsVisible { get; set; }

        [XmlAttribute("enabled")]
        [System.ComponentModel.DefaultValue(true)]
        public bool Enabled { get; set; }

        [XmlAttribute("affectedBy")]
        public string AffectedBy { get; set; }

        [XmlAttribute("affectedByGroup")]
        public string AffectedByGroup { get; set; }
    }
}
