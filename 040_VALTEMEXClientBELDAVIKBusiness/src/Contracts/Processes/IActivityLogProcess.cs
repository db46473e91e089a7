/*
 * Activity log operations: create a new log object, save it, list all logs, check whether any
 * exist, and clear them.
 */
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    [ContractClass(typeof(ActivityLogProcessContracts))]
    public interface IActivityLogProcess
    {
        IActivityLog InitializeActivityLog();

        IList<IActivityLog> GetAllActivityLogs();
        void ClearActivityLog();
        /// <summary>
        /// loadAll defaults to true, so callers that omit it get that setting.
        /// </summary>
        IActivityLog SaveActivityLog(IActivityLog activityLog, bool loadAll = true);
        bool ActivityLogsExist();
    }
}
