namespace DocGenerator.Core.ViewModels.Factory
{
    /// <summary>
    /// The kind of a template control, written as its ControlType into the report XML.
    /// </summary>
    public enum ControlType
    {
        None,
        Numeric,
        ListView,
        Signature,
        Video
    }

    /// <summary>
    /// The document model object a control is bound to, read from the control's type in the template;
    /// a type naming none of them gives None.
    /// </summary>
    public enum BindedDataType
    {
        None,
        Customer,
        Device
    }
}
