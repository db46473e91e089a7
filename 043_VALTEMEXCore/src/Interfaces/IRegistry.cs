namespace VALTEMEX.Core
{
    /// <summary>
    /// A set of bindings that Container.Register&lt;TRegistry&gt;() runs against the container.
    /// </summary>
    public interface IRegistry
    {
        void Register(IContainer container);
    }
}
