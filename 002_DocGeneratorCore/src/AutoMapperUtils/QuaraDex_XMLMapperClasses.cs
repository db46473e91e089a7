/*
 * Describes the XML layout of a report so XmlSerializer can read and write it. A reportPage root
 * maps to ReportPage, its section children map to ReportPageSection, their subsection children map
 * to ReportSubSection, and each control element inside a subsection maps to a matching class
 * derived from Label. Nearly every member is a public read/write property tagged as an XML
 * attribute or child element. The serializer runs each parameterless constructor before it applies
 * the attributes it finds, so any attribute missing from the XML keeps the constructor's value.
 * Only NumericControl converts a value itself, parsing its value attribute into a nullable
 * decimal.
 */
namespace DocGenerator.Core.AutoMapperUtils
{
    using System.Xml.Serialization;
    using System;

    /// <summary>
    /// Photo derives from Control, so it carries every shared control attribute along with its own
    /// width, value and size settings.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "photo")]
    public class Photo : Control
    {
        [System.Xml.Serialization.XmlAttributeAttribute("pixelWidth")]
        public int PixelWidth { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string Value { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("maxSize")]
        public int MaxSize { get; set; }

        /// <summary>
        /// If the XML has no pixelWidth, PixelWidth stays 690. If it has no maxSize, MaxSize stays
        /// at the largest int, so any positive size an author writes is smaller than the default.
        /// </summary>
        public Photo()
        {
            this.PixelWidth = 690;
            this.MaxSize = System.Int32.MaxValue;
        }
    }

    /// <summary>
    /// Derives from Label rather than Control, so a calculateButton has none of Control's
    /// attributes such as required or tabIndex. It adds only the name of the field it points at.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "calculateButton")]
    public class CalculateButton : Label
    {
        [System.Xml.Serialization.XmlAttributeAttribute("calculateField")]
        public string CalculateField { get; set; }
    }

    /// <summary>
    /// Like CalculateButton, this sits directly under Label and adds one string attribute,
    /// compareField.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "comparableButton")]
    public class ComparableButton : Label
    {
        [System.Xml.Serialization.XmlAttributeAttribute("compareField")]
        public string CompareField { get; set; }
    }

    /// <summary>
    /// Also derives directly from Label. Mode is kept as free text and is never checked against a
    /// fixed set of values.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "showHideButton")]
    public class ShowHideButton : Label
    {
        [System.Xml.Serialization.XmlAttributeAttribute("mode")]
        public string Mode { get; set; }
    }

    /// <summary>
    /// Unlike the three buttons above, ApplyAll derives from Control, so it gets the shared control
    /// attributes as well as its two string targets.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "applyAll")]
    public class ApplyAll : Control
    {
        [System.Xml.Serialization.XmlAttributeAttribute("applyToGroup")]
        public string ApplyToGroup { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("applyFrom")]
        public string ApplyFrom { get; set; }
    }

    /// <summary>
    /// Video inherits every attribute of HyperlinkControl and adds none of its own.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "video")]
    public class Video : HyperlinkControl
    {
        /// <summary>
        /// Width is inherited. Setting it here happens before the serializer reads the element, so
        /// any value later read into Width replaces the 800.
        /// </summary>
        public Video()
        {
            this.Width = 800;
        }
    }

    /// <summary>
    /// The XmlInclude list lets the serializer accept and emit these derived types where a property
    /// or root is declared as Control, marking each one with xsi:type. A derived type that is not
    /// listed can't be handled through a Control-typed member.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DocumentList))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Checkbox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Combobox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeviceCombobox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EquationCombobox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Radiobutton))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Signature))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(button))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DateControl))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(HyperlinkControl))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ImageControl))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NumericControl))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(ComparableNumericControl))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Textbox))]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "control")]
    public class Control : Label
    {
        /// <summary>
        /// Each repeated defaultValue child element becomes one entry in this array, kept in
        /// document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("defaultValue")]
        public ControlDefaultValue[] DefaultValue { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("required")]
        public bool Required { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("affectsOn")]
        public string affectsOn { get; set; }

        /// <summary>
        /// Holds whatever the XML supplies. The constructor's default is covered there.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("tabIndex")]
        public int TabIndex { get; set; }

        /// <summary>
        /// Stored as ushort, so the XML can only give a minlength from 0 to 65535. A negative value
        /// or anything larger fails when read.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("minlength")]
        public ushort Minlength { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("maxlength")]
        public int MaxLength { get; set; }

        /// <summary>
        /// A byte, so height must lie between 0 and 255. For example, height="300" can't be read
        /// into this property.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("height")]
        public byte Height { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("isMultiLine")]
        public bool IsMultiLine { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("lettersOnly")]
        public bool LettersOnly { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("noPunctuation")]
        public bool NoPunctuation { get; set; }

        /// <summary>
        /// The constructor sets this to an empty string, so code reading TextType sees "" rather
        /// than null when the attribute is missing.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("textType")]
        public string TextType { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("neverPrint")]
        public bool NeverPrint { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("alwaysLeftBlank")]
        public bool AlwaysLeftBlank { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("passFailGroup")]
        public string passFailGroup { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("group")]
        public string Group { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("controlsDependent")]
        public bool ControlsDependent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("valueAffectedBy")]
        public string ValueAffectedBy { get; set; }

        /// <summary>
        /// These defaults take effect only for attributes the XML leaves out. With TabIndex at
        /// int.MaxValue, any control given an explicit tabIndex compares lower than one without.
        /// With MaxLength at int.MaxValue, no length cap applies unless the XML sets one.
        /// </summary>
        public Control()
        {
            this.Height = 28;
            this.TabIndex = System.Int32.MaxValue;
            this.Minlength = 0;
            this.MaxLength = System.Int32.MaxValue;
            this.TextType = System.String.Empty;
        }
    }

    /// <summary>
    /// Groups three string attributes that pair a control name with a control value and a value,
    /// along with any nested dependent elements. It holds no logic, and the serializer does not
    /// check that the names it carries refer to real controls.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "controlDefaultValue")]
    public class ControlDefaultValue
    {
        /// <summary>
        /// Repeated dependent children keep their document order. The same element type also
        /// appears under ListOption.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("dependent")]
        public ControlDefaultValueDependent[] Dependent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("control")]
        public string Control { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("controlValue")]
        public string ControlValue { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// Shared child type for ControlDefaultValue and ListOption. Each entry names a control and a
    /// value, plus a separate flag.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "controlDefaultValueDependent")]
    public class ControlDefaultValueDependent
    {
        [System.Xml.Serialization.XmlAttributeAttribute("control")]
        public string Control { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("controlValue")]
        public string ControlValue { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("separate")]
        public bool Separate { get; set; }

        /// <summary>
        /// Setting Separate to false matches the bool default, so a missing separate attribute
        /// reads as false.
        /// </summary>
        public ControlDefaultValueDependent()
        {
            this.Separate = false;
        }
    }

    /// <summary>
    /// The base for every list-style control. Its own XmlInclude list covers the five list
    /// subclasses, so they can be serialized through a DocumentList-typed member as well as through
    /// Control.
    /// </summary>
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Checkbox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Combobox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DeviceCombobox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(EquationCombobox))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(Radiobutton))]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "list")]
    public class DocumentList : Control
    {
        /// <summary>
        /// Each option child element becomes a ListOption, in document order. Checkbox, Combobox
        /// and Radiobutton all inherit this array.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("option")]
        public ListOption[] Option { get; set; }

        /// <summary>
        /// A single string holds the list's current value. The serializer does not check it against
        /// the Name or Label of any option.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// One entry in a list. Name, Label and the group and display attributes are plain strings, and
    /// any dependent children nest under the option itself.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "listOption")]
    public class ListOption
    {
        [System.Xml.Serialization.XmlElementAttribute("dependent")]
        public ControlDefaultValueDependent[] Dependent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// The @ prefix allows the C# keyword to be used as a property name. The XML attribute is
        /// plain "checked", parsed as a bool that defaults to false.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("checked")]
        public bool @checked { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("label")]
        public string Label { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("affectsOn")]
        public string AffectsOn { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("group")]
        public string Group { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("defaultFor")]
        public string DefaultFor { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("displayFor")]
        public string DisplayFor { get; set; }

        /// <summary>
        /// DefaultFor starts as an empty string. A missing defaultFor therefore reads as "", while
        /// DisplayFor, AffectsOn and Group stay null when missing.
        /// </summary>
        public ListOption()
        {
            this.DefaultFor = string.Empty;
        }
    }

    /// <summary>
    /// Adds no members. The class exists so a checkbox list can be told apart from other lists by
    /// its type and element name.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "checkbox")]
    public class Checkbox : DocumentList
    {
    }

    /// <summary>
    /// Adds three options on top of DocumentList: clearItems, dependentFrom and autoComplete.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "combobox")]
    public class Combobox : DocumentList
    {
        [System.Xml.Serialization.XmlAttributeAttribute("clearItems")]
        public bool ClearItems { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("dependentFrom")]
        public string DependentFrom { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("autoComplete")]
        public bool AutoComplete { get; set; }

        /// <summary>
        /// AutoComplete is true unless the XML says autoComplete="false". DependentFrom reads as ""
        /// rather than null when missing.
        /// </summary>
        public Combobox()
        {
            this.AutoComplete = true;
            this.DependentFrom = string.Empty;
        }
    }

    /// <summary>
    /// Takes on all Combobox behavior, including the AutoComplete and DependentFrom defaults from
    /// the Combobox constructor.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "devicecombobox")]
    public class DeviceCombobox : Combobox
    {
    }

    /// <summary>
    /// Builds on Combobox with three string attributes. The allowed operations, variable dependency
    /// and variable list are kept as raw text and never parsed here.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "equationcombobox")]
    public class EquationCombobox : Combobox
    {
        [System.Xml.Serialization.XmlAttributeAttribute("allowedOperations")]
        public string AllowedOperations { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("variableDependent")]
        public string VariableDependent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("variables")]
        public string Variables { get; set; }
    }

    /// <summary>
    /// The empty constructor leaves every default to Control, so a radiobutton list behaves like
    /// DocumentList apart from its type.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "radiobutton")]
    public class Radiobutton : DocumentList
    {
        public Radiobutton()
        {
        }
    }

    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "signature")]
    public class Signature : Control
    {
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string Value { get; set; }

        /// <summary>
        /// The XML attribute name contains a hyphen. The name in the attribute must match exactly,
        /// since XML attribute names are case- and character-sensitive.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("signature-type")]
        public string SignatureType { get; set; }

        /// <summary>
        /// A bool, so it reads as false when the XML has no useDefault attribute.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("useDefault")]
        public bool UseDefault { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "button")]
    public class button : Control
    {
        /// <summary>
        /// ServiceEventIndex starts at 1, so a button without serviceEventIndex reports 1 rather
        /// than 0.
        /// </summary>
        public button()
        {
            this.ServiceEventIndex = 1;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("buttontype")]
        public string ButtonType { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("serviceEventIndex")]
        public int ServiceEventIndex { get; set; }
    }

    /// <summary>
    /// Only AllowPastDates gets a non-zero default. DaysAdd, AddMonth, AddMonthBegin and
    /// AddMonthEnd read as 0 when missing, and UseTodayDate and ShowTime read as false.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "date")]
    public class DateControl : Control
    {
        public DateControl()
        {
            this.AllowPastDates = true;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("daysAdd")]
        public int DaysAdd { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("useTodayDate")]
        public bool UseTodayDate { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("allowPastDates")]
        public bool AllowPastDates { get; set; }

        /// <summary>
        /// The date value is kept as the raw attribute string and is never parsed into a date type.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string Value { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("showTime")]
        public bool ShowTime { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("addMonthBegin")]
        public int AddMonthBegin { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("addMonthEnd")]
        public int AddMonthEnd { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("addMonth")]
        public int AddMonth { get; set; }
    }

    /// <summary>
    /// The base class for ImageControl and Video. UseButtonLayout is typed as string, so its text
    /// passes through without the bool parsing applied to the other flags.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "date")]
    public class HyperlinkControl : Control
    {
        [System.Xml.Serialization.XmlAttributeAttribute("hyperlink")]
        public string Hyperlink { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string Value { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("serviceLibraryFile")]
        public string ServiceLibraryFile { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("useButtonLayout")]
        public string UseButtonLayout { get; set; }
    }

    /// <summary>
    /// Adds a source string to everything HyperlinkControl carries.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "image")]
    public class ImageControl : HyperlinkControl
    {
        [System.Xml.Serialization.XmlAttributeAttribute("source")]
        public string Source { get; set; }
    }

    /// <summary>
    /// The bounds, increment and precision are typed attributes. The current value goes through the
    /// ValueString bridge below, so a missing value can be told apart from zero.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "numeric")]
    public class NumericControl : Control
    {
        [System.Xml.Serialization.XmlAttributeAttribute("minvalue")]
        public decimal MinValue { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("maxvalue")]
        public decimal MaxValue { get; set; }

        /// <summary>
        /// Carries no XML attribute tag. The parsed number lives here, and null means the value
        /// attribute was missing or empty.
        /// </summary>
        public decimal? Value { get; set; }

        /// <summary>
        /// The XML form of Value. The serializer reads and writes this string, and the getter and
        /// setter convert to and from Value.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string ValueString
        {
            get
            {
                // A null Value is written out as value="". Reading that back gives null again, so
                // an empty value survives a round trip.
                if (this.Value == null)
                {
                    return string.Empty;
                }
                else
                {
                    // XmlConvert formats the number without regard to the current culture. For
                    // example, 12.5m is written as "12.5" even where the comma is the decimal
                    // separator.
                    return System.Xml.XmlConvert.ToString(this.Value.Value);
                }
            }
            set
            {
                // Both null and "" clear Value. Any other text must be a valid XML decimal, such
                // as "-3.75" becoming -3.75m. Text like "abc" makes XmlConvert.ToDecimal throw,
                // and the read fails.
                this.Value = String.IsNullOrEmpty(value) ? null : System.Xml.XmlConvert.ToDecimal(value);
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute("increment")]
        public decimal Increment { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("variable")]
        public string Variable { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("action")]
        public string Action { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("variableDependent")]
        public string VariableDependent { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("precision")]
        public int Precision { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("autoCalculate")]
        public bool AutoCalculate { get; set; }

        /// <summary>
        /// The bounds default to the full decimal range, so a control with no minvalue or maxvalue
        /// has no limit. Increment defaults to 1, Precision defaults to the largest int, and
        /// AutoCalculate defaults to true.
        /// </summary>
        public NumericControl()
        {
            Increment = 1;
            MaxValue = decimal.MaxValue;
            MinValue = decimal.MinValue;
            Precision = Int32.MaxValue;
            AutoCalculate = true;
        }
    }

    /// <summary>
    /// Adds four comparison attributes and an autoCompare flag on top of NumericControl.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "comparableNumeric")]
    public class ComparableNumericControl : NumericControl
    {
        /// <summary>
        /// Like the three comparison attributes after it, this is kept as a raw string and never
        /// resolved here.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("greaterThen")]
        public string GreaterThen { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("greaterOrEqualThen")]
        public string GreaterOrEqualThen { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("lessThen")]
        public string LessThen { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("lessOrEqualThen")]
        public string LessOrEqualThen { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("autoCompare")]
        public bool AutoCompare { get; set; }

        /// <summary>
        /// The NumericControl constructor runs first and sets its defaults. This one then turns on
        /// AutoCompare and sets the inherited Width to 170.
        /// </summary>
        public ComparableNumericControl()
        {
            AutoCompare = true;
            Width = 170;
        }
    }

    /// <summary>
    /// Adds only a string value to Control's shared attributes such as minlength, maxlength,
    /// isMultiLine and lettersOnly.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "textbox")]
    public class Textbox : Control
    {
        [System.Xml.Serialization.XmlAttributeAttribute("value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// A subsection inside a report page section. ReportSubSection extends it with the control
    /// items.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "subsection")]
    public class SubSection : Basic
    {

        [System.Xml.Serialization.XmlAttributeAttribute("showLabel")]
        public bool ShowLabel { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("isemptylabel")]
        public bool IsEmptyLabel { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("printAsRangeTable")]
        public bool PrintAsRangeTable { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("visibilityBindedToType")]
        public bool VisibilityBindedToType { get; set; }

        /// <summary>
        /// Read from the lowercase attribute "type". Section reads its own Type from "Type" with a
        /// capital T, so the two elements need different spellings.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("type")]
        public string Type { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("isPrintable")]
        public bool IsPrintable { get; set; }

        /// <summary>
        /// ShowLabel and IsPrintable both default to true, so a subsection is shown with its label
        /// and printed unless the XML turns either off.
        /// </summary>
        public SubSection()
        {
            this.ShowLabel = true;
            this.IsPrintable = true;
        }
    }

    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "section")]
    public class Section : Basic
    {
        /// <summary>
        /// Only IsPrintable is given a default. IsEmptylabel reads as false and Type and Label read
        /// as null when missing.
        /// </summary>
        public Section()
        {
            this.IsPrintable = true;
        }

        /// <summary>
        /// The attribute name is case-sensitive. A lowercase type attribute on a section element is
        /// not mapped to this property.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute("Type")]
        public string Type { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("isemptylabel")]
        public bool IsEmptylabel { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("label")]
        public string Label { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("isPrintable")]
        public bool IsPrintable { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "page")]
    public class Page : Basic
    {
        /// <summary>
        /// IsPrintable defaults to true. PrintPreview and ContentLock read as false unless the XML
        /// sets them.
        /// </summary>
        public Page()
        {
            this.IsPrintable = true;
        }

        [System.Xml.Serialization.XmlAttributeAttribute("printPreview")]
        public bool PrintPreview { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("isPrintable")]
        public bool IsPrintable { get; set; }

        [System.Xml.Serialization.XmlAttributeAttribute("contentLock")]
        public bool ContentLock { get; set; }
    }

    /// <summary>
    /// When this class is the document root, the root element must be reportPage. Its section
    /// children are read in order into Sections.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "reportPage")]
    public class ReportPage : Page
    {

        /// <summary>
        /// Inside a page, each child element is named "section". ReportPageSection's own root name
        /// "reportPageSection" applies only when that class is the document root.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("section")]
        public ReportPageSection[] Sections { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "reportPageSection")]
    public class ReportPageSection : Section
    {
        /// <summary>
        /// Each subsection child element becomes a ReportSubSection, so the nesting runs page, then
        /// section, then subsection.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("subsection")]
        public ReportSubSection[] SubSections { get; set; }
    }

    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "reportPageSectionSubsection")]
    public class ReportSubSection : SubSection
    {
        /// <summary>
        /// Each listed element name maps to one concrete type, and mixed elements land in Items in
        /// document order. For example, &lt;numeric&gt;, then &lt;label&gt;, then
        /// &lt;checkboxes&gt; yields a NumericControl, a Label and a Checkbox. On writing, the
        /// serializer chooses the element name from each item's runtime type, so an item must be
        /// exactly one of these types.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("applyAllControl", typeof(ApplyAll))]
        [System.Xml.Serialization.XmlElementAttribute("button", typeof(button))]
        [System.Xml.Serialization.XmlElementAttribute("calculateButton", typeof(CalculateButton))]
        [System.Xml.Serialization.XmlElementAttribute("comparableButton", typeof(ComparableButton))]
        [System.Xml.Serialization.XmlElementAttribute("showHideButton", typeof(ShowHideButton))]
        [System.Xml.Serialization.XmlElementAttribute("checkboxes", typeof(Checkbox))]
        [System.Xml.Serialization.XmlElementAttribute("combobox", typeof(Combobox))]
        [System.Xml.Serialization.XmlElementAttribute("comparableNumeric", typeof(ComparableNumericControl))]
        [System.Xml.Serialization.XmlElementAttribute("date", typeof(DateControl))]
        [System.Xml.Serialization.XmlElementAttribute("devicecombobox", typeof(DeviceCombobox))]
        [System.Xml.Serialization.XmlElementAttribute("equationcombobox", typeof(EquationCombobox))]
        [System.Xml.Serialization.XmlElementAttribute("hyperlink", typeof(HyperlinkControl))]
        [System.Xml.Serialization.XmlElementAttribute("image", typeof(ImageControl))]
        [System.Xml.Serialization.XmlElementAttribute("label", typeof(Label))]
        [System.Xml.Serialization.XmlElementAttribute("numeric", typeof(NumericControl))]
        [System.Xml.Serialization.XmlElementAttribute("photo", typeof(Photo))]
        [System.Xml.Serialization.XmlElementAttribute("radiobuttons", typeof(Radiobutton))]
        [System.Xml.Serialization.XmlElementAttribute("signature", typeof(Signature))]
        [System.Xml.Serialization.XmlElementAttribute("textbox", typeof(Textbox))]
        [System.Xml.Serialization.XmlElementAttribute("video", typeof(Video))]
        public Label[] Items { get; set; }
    }
}
