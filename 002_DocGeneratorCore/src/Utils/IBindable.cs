namespace DocGenerator.Core.Utils
{
    /// <summary>
    /// A document model object (customer, device, model) whose values template controls are bound to.
    /// </summary>
    public interface IBindable
    {
    }
}
