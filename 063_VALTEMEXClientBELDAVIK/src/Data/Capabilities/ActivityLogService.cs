/*
 * Reads, saves, counts and clears activity log records. Each method opens its own accessor from
 * the shared data access component and disposes it before returning, so no state is kept between
 * calls. Clearing runs a named command rather than deleting the entries one at a time.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System.Transactions;
using VALTEMEX.Data.Core.Interfaces;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// This service provides all the necessary CRUD operations for a activity log
    /// and validations on the Entity Model objects based on domain restrictions.
    /// </summary>
    internal class ActivityLogService : IActivityLogService
    {
        private readonly IDataAccessComponent _dac;

        public ActivityLogService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public System.Collections.Generic.IList<IActivityLog> GetAllActivityLogs()
        {
            using (var da = _dac.Open())
            {
                // The query is turned into a list while the accessor is still open, and each row
                // is cast to the interface. An empty table gives an empty list.
                return da.Query<ActivityLog>().Select(al => al).ToList().ToList().Cast<IActivityLog>().ToList();
            }
        }

        /// <summary>
        /// Casts the accessor to IDataExecuter to run the ActivityLog_Clear command with no
        /// parameters. The cast throws if the opened accessor does not implement that interface.
        /// </summary>
        public void ClearActivityLog()
        {
            using (var da = _dac.Open())
            {
                ((IDataExecuter)da).ExecuteNonQueryable("ActivityLog_Clear", null, true);
            }

        }

        public IActivityLog SaveActivityLog(IActivityLog activityLog)
        {
            using (var da = _dac.Open())
            {
                // The id returned by Save is written back onto the caller's object, so the same
                // instance is returned carrying its stored id.
                activityLog.EntityId.Id = da.Save((IActivityLog)activityLog);
            }
            return activityLog;
        }

        public bool GetActivityLogsExist()
        {
            using (var da = _dac.Open())
            {
                // Any answers yes or no without building a list of the logs.
                return da.Query<ActivityLog>().Any();
            }
        }
    }
}
