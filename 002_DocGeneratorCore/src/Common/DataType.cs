namespace DocGenerator.Core.Common
{
    /// <summary>
    /// The kind of value a control holds, written as its DataType into the report XML.
    /// </summary>
    public enum DataType
    {
        String,
        Decimal,
        Date,
        DateTime,
        Base64
    }
}
