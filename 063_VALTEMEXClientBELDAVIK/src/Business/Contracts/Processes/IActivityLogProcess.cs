/*
 * Operations for the activity log: create a new entry, list all entries, save one, clear all, and
 * check whether any exist.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    #region Using Directives

    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using System.Collections.Generic;

    #endregion

    public interface IActivityLogProcess
    {
        #region ActivityLog...

        IActivityLog InitializeActivityLog();

        IList<IActivityLog> GetAllActivityLogs();

        void ClearActivityLog();

        /// <summary>
        /// loadAll is true when callers omit it.
        /// </summary>
        IActivityLog SaveActivityLog(IActivityLog activityLog, bool loadAll = true);

        bool ActivityLogsExist();

        #endregion ActivityLog...
    }
}
