/*
 * Event types are listed and found by name, and a download adds or updates one by name with a void
 * result.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    internal interface IEventTypeService
    {
        IList<IEventType> GetAllEventTypes();

        IEventType GetEventTypeByName(string eventTypeName);

        void AddUpdateEventTypeDownload(string eventTypeName);
    }
}
