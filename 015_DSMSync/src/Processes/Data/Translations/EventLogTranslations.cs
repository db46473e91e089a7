/*
 * Converts a client event log entry into the server data contract and returns null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    public static class EventLogTranslations
    {
        public static EventLog ToServiceEntity(this IEventLog entity)
        {
            if (entity == null)
            {
                return null;
            }

            // The UTC date stamp is copied without conversion.
            return new EventLog
            {
                Source = entity.Source,
                Type = entity.Type,
                UtcDateStamp = entity.UtcDateStamp,
                EventData = entity.EventData
            };
        }
    }
}
