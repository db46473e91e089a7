namespace DocGenerator.Core.Model
{
    /// <summary>
    /// Whether a template asks for a specification; a template naming none gets Disabled.
    /// </summary>
    public enum SpecificationTypes
    {
        Disabled
    }
}
