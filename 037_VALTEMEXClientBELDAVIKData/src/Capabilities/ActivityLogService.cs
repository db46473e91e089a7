/*
 * Reads, appends and clears activity log rows through the injected data access component. Every
 * method opens its own session and disposes it before returning, so no session is shared between
 * calls. Query results are copied into lists inside the using block, so they are loaded before the
 * session closes.
 */
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

using ActivityLog = VALTEMEX.Client.BELDAVIK.Data.Entities.ActivityLog;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class ActivityLogService : IActivityLogService
    {
        #region Private Members

        /// <summary>
        /// Source of the short-lived sessions that every method opens.
        /// </summary>
        private readonly IDataAccessComponent _dac;
       
        #endregion

        #region Constructor

        public ActivityLogService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion
        
        #region Members

        public IList<IActivityLog> GetAllActivityLogs()
        {
            using (var session = _dac.Open())
            {
                var results = from al in session.Query<ActivityLog>()
                              select al;

                // ToList runs the query while the session is still open; the second ToList builds
                // the interface-typed list that callers receive.
                return results.ToList().Cast<IActivityLog>().ToList();
            }
        }

        public void ClearActivityLog()
        {
            // The session is cast to IDataExecuter to run the named ActivityLog_Clear command; the
            // cast throws InvalidCastException if the session does not implement that interface.
            using (var session = _dac.Open())
            {
                ((IDataExecuter)session).ExecuteNonQueryable("ActivityLog_Clear", null, true);
            }
        }

        public IActivityLog SaveActivityLog(IActivityLog activityLog)
        {
            using (var session = _dac.Open())
            {
                // Save returns the stored key, which is written back onto the caller's object, so
                // the returned instance carries its id.
                activityLog.EntityId.Id = session.Save(activityLog);
            }
            return activityLog;
        }

        public bool GetActivityLogsExist()
        {
            using (var session = _dac.Open())
            {
                // Any only asks whether at least one row exists, without loading the rows.
                return session.Query<ActivityLog>().Any();
            }
        }

        #endregion
    }
}
