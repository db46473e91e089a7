namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System.Collections.Generic;

    /// <summary>
    /// Represents an interface for the event type processes.
    /// </summary>
    public interface IEventTypeProcess
    {
        /// <summary>
        /// Gets all event types available for DeviceStatistics. Device Statistics is the only
        /// object that should be reliant on events (TimeKeeping being the exception).
        /// </summary>
        /// <returns>A list of all event types.</returns>
        IList<IEventType> GetAllEventTypes();

        /// <summary>
        /// Gets the given event type by its name.
        /// </summary>
        /// <param name="eventTypeName">The given event type name.</param>
        /// <returns>An event type.</returns>
        IEventType GetEventTypeByName(string eventTypeName);

        /// <summary>
        /// Adds or updates an event type.
        /// </summary>
        /// <param name="eventTypeName">The event type name.</param>
        void AddUpdateEventTypeDownload(string eventTypeName);
    }
}
