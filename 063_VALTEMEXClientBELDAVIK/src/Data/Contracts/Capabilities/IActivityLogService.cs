/*
 * Declares the internal activity-log store: list all entries, save one, clear the log, or check
 * whether any entries exist.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    internal interface IActivityLogService
    {
        IList<IActivityLog> GetAllActivityLogs();

        void ClearActivityLog();

        IActivityLog SaveActivityLog(IActivityLog activityLog);

        bool GetActivityLogsExist();
    }
}
