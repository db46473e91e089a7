/*
 * Contract that ActivityLogService implements: list, clear, save, and check whether any log
 * entries exist.
 */
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    public interface IActivityLogService
    {
        #region Methods

        IList<IActivityLog> GetAllActivityLogs();
        void ClearActivityLog();
        IActivityLog SaveActivityLog(IActivityLog activityLog);
        bool GetActivityLogsExist();

        #endregion
    }
}
