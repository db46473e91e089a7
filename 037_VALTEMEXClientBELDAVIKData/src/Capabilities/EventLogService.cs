/*
 * Stores event log entries and tracks which ones have been synced: GetNewLogs returns entries
 * whose Synced flag is false, and SetAsSynced sets the flag on the given entries and saves each
 * one. Each method opens and disposes its own data-access scope.
 */
using System.Collections.Generic;
using System.Linq;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;

    internal class EventLogService : IEventLogService
    {
        private readonly IDataAccessComponent _dac;

        public EventLogService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public IList<IEventLog> GetAllLogs()
        {
            using (var da = _dac.Open())
                return (from log in da.Query<Entities.EventLog>() select log).ToList().Cast<IEventLog>().ToList();
        }

        public IEventLog GetLog(VALTEMEX.Core.Identifier<IEventLog> id)
        {
            using (var da = _dac.Open())
                return da.Read<Entities.EventLog>(id.Id);
        }

        public void ClearLogs()
        {
            // Bypasses the query layer and runs raw SQL against the EventLog table; the cast
            // throws InvalidCastException if the opened scope does not implement IDataExecuter.
            using (var da = _dac.Open())
                ((IDataExecuter)da).ExecuteNonQueryable("delete from EventLog", null, false);
        }

        public IEventLog SaveLog(IEventLog log)
        {
            // The key returned by Save is written back into the log's EntityId, so the caller's
            // object carries its new id.
            using (var da = _dac.Open())
                log.EntityId.Id = da.Save(log);
            return log;
        }

        public void SetAsSynced(IList<IEventLog> logs)
        {
            using (var da = _dac.Open())
            {
                foreach (var log in logs)
                {
                    log.Synced = true;
                    da.Save(log);
                }
            }
        }


        public IList<IEventLog> GetNewLogs()
        {
            using(var da = _dac.Open())
            {
                return (from log in da.Query<Entities.EventLog>().Where(e=>!e.Synced).ToList() select log).Cast<IEventLog>().ToList();
            }
        }
    }
}
