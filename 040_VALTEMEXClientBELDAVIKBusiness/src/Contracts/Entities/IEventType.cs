namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Business.Core;
    using VALTEMEX.Core;

    /// <summary>
    /// Event type interface.
    /// </summary>
    public interface IEventType : IEntity<IEventType>, ICacheable
    {
        /// <summary>
        /// Gets or sets the event type name.
        /// </summary>
        string Name
        {
            // Event type name; a cacheable lookup.
            get; set;
        }
    }
}
