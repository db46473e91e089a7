namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// The Event type service interface.
    /// </summary>
    public interface IEventTypeService
    {
        /// <summary>
        /// Gets a list of EventTypes by currently selected language
        /// </summary>
        /// <returns>EventTypes</returns>
        IList<IEventType> GetAllEventTypes();

        /// <summary>
        /// Gets the Event type by the Event type name 
        /// </summary>
        /// <param name="eventTypeName">The Event Type name in DB</param>
        /// <returns>Contract of Event type</returns>
        IEventType GetEventTypeByName(string eventTypeName);

        /// <summary>
        /// Add/Update a EventType to the local database.
        /// </summary>
        /// <param name="eventTypeName">The EventType code.</param>
        void AddUpdateEventTypeDownload(string eventTypeName);
    }
}
