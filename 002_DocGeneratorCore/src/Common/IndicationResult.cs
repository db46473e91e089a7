namespace DocGenerator.Core.Common
{
    /// <summary>
    /// The overall result a page or section shows, translated as "IndicicationResult" + the value.
    /// </summary>
    public enum IndicationResult
    {
        Pass,
        Fail
    }
}
