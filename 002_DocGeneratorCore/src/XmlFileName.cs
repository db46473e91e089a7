/*
 * Defines the XmlSerializer shape of a saved report. The report root holds header strings, an
 * optional wrapped list of peripherals with their timestamped service events, and a flat run of
 * control elements holding each form control's state. Every value is kept as a string, so callers
 * must convert any numbers, flags or dates themselves.
 */
using System;

[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false, ElementName="report")]
public class DocumentData
{
    /// <summary>
    /// Starts control as an empty list so a new report has no null control collection; Peripherals
    /// stays null until it is assigned.
    /// </summary>
    public DocumentData()
    {
        this.control = new System.Collections.Generic.List<ReportControl>();
    }
    
    public string ReportName { get; set; }
    public string TemplateName { get; set; }
    
    /// <summary>
    /// This is the only header field that is renamed; the others serialize under their property
    /// names.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute(ElementName="lastPageIndex")]
    public string LastPageIndex { get; set; }

    public string MTOrderNumber { get; set; }
    public string CPOrderNumber { get; set; }
    public string DefaultServiceProvider { get; set; }
    public string CustomerContact { get; set; }

    public string SystemName { get; set; }

    [System.Xml.Serialization.XmlArrayAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified, ElementName="peripherals")]
    [System.Xml.Serialization.XmlArrayItemAttribute("peripheral", typeof(ReportPeripheral), Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable=false)]
    public ReportPeripheral[] Peripherals { get; set; }
    
    /// <summary>
    /// Has no wrapper element: each ReportControl becomes its own control element directly under
    /// report.
    /// </summary>
    [System.Xml.Serialization.XmlElementAttribute("control", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public System.Collections.Generic.List<ReportControl> control { get; set; }
}

[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false, ElementName="peripheral")]
public class ReportPeripheral
{
    public ReportPeripheral()
    {
        this.ServiceEvents = new System.Collections.Generic.List<SavedServiceEvents>();
    }

    public string Id { get; set; }

    public string DeviceTotalNumber { get; set; }
    
    public string SelectedDeviceType { get; set; }
    
    public string SelectedDeviceTypeNumber { get; set; }
    
    /// <summary>
    /// The wrapper and each item are both named serviceEvents, which gives nested serviceEvents
    /// elements.
    /// </summary>
    [System.Xml.Serialization.XmlArrayAttribute("serviceEvents")]
    [System.Xml.Serialization.XmlArrayItemAttribute("serviceEvents")]
    public System.Collections.Generic.List<SavedServiceEvents> ServiceEvents { get; set; }
}

/// <summary>
/// The root attribute applies only when this type is serialized on its own; inside a peripheral,
/// the item name set above is used.
/// </summary>
[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false, ElementName = "serviceEvents")]
[System.Serializable]
public class SavedServiceEvents
{
    /// <summary>
    /// Both values are written as XML attributes rather than child elements.
    /// </summary>
    [System.Xml.Serialization.XmlAttribute("eventName")]
    public string EventName { get; set; }
    [System.Xml.Serialization.XmlAttribute("eventTimeStamp")]
    public string EventTimeStamp { get; set; }
}

public class ReportControl
{
    /// <summary>
    /// Name defaults to an empty string, so an unnamed control still writes a name element.
    /// </summary>
    public ReportControl()
    {
        this.Name = string.Empty;
    }

    [System.Xml.Serialization.XmlElementAttribute("name")]
    public string Name { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute("enabled")]
    public string Enabled { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute("isPrintable")]
    public string IsPrintable { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute("isVisible")]
    public string isVisible { get; set; }
    
    [System.Xml.Serialization.XmlElementAttribute("value")]
    public string Value { get; set; }

    /// <summary>
    /// These two properties have no attribute, so they serialize under their property names.
    /// </summary>
    public string CaptureSignatureNow { get; set; }
    public string CaptureSignatureLater { get; set; }
    [System.Xml.Serialization.XmlElementAttribute("isLocked")]
    public string IsLocked { get; set; }
}
