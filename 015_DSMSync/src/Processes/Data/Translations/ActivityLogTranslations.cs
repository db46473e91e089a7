/*
 * Converts a client activity log into the server data contract, returning null for null input.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Server.DSM.Service.Contracts.DataContracts;

namespace DSMSync.Processes.Data.Translations
{
    public static class ActivityLogTranslations
    {
        public static ActivityLog ToServiceEntity(this IActivityLog entity)
        {
            if (entity == null)
            {
                return null;
            }

            // ServiceTool is sent by name only, so it must be set. The timestamp is converted to
            // UTC, and an unspecified-kind time is treated as local.
            return new ActivityLog
            {
                AreaOccurred = entity.AreaOccurred,
                IsError = entity.IsError,
                Message = entity.Message,
                ServiceTool = entity.ServiceTool.Name,
                TimeStamp = entity.TimeStamp.ToUniversalTime(),
            };
        }
    }
}
