/*
 * Stores technician tasks and tracks when they finish. AddTechnicianTask saves a new row keyed by
 * the server id. UpdateTechnicianTask copies the outcome fields onto the stored row. The two list
 * methods split rows by their Complete flag, so a task moves from the incomplete list to the
 * completed list once an update sets Complete. Each call uses its own session.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

using TechnicianTask = VALTEMEX.Client.BELDAVIK.Data.Entities.TechnicianTask;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    class TechnicianTaskService : ITechnicianTaskService
    {
        #region Private Members

        private readonly IDataAccessComponent _dac;

        #endregion

        #region Constructor

        public TechnicianTaskService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion

        #region Members

        public void AddTechnicianTask(long serverId, string filePath, string type, string name)
        {
            using (var session = _dac.Open())
            {
                // Id is set from serverId, so the local row reuses the key the caller supplies.
                var technicialTask = new TechnicianTask
                                         {
                                             Id = serverId, 
                                             FilePath = filePath, 
                                             Type = type, 
                                             Name = name
                                         };

                session.Save(technicialTask);
            }
        }

        public void UpdateTechnicianTask(ITechnicianTask task)
        {
            using (var session = _dac.Open())
            {
                // Looking the row up with a query yields null for an unknown id instead of
                // throwing.
                var techTask = (from al in session.Query<TechnicianTask>()
                               where al.Id == task.EntityId.Id
                               select al).FirstOrDefault();

                // An unknown id is ignored without error; only Result, ErrorOccurred and Complete
                // are overwritten, and every other stored field keeps its value.
                if (techTask != null)
                {
                    techTask.Result = task.Result;
                    techTask.ErrorOccurred = task.ErrorOccurred;
                    techTask.Complete = task.Complete;

                    session.Save(techTask);
                }
            }
        }

        public IList<ITechnicianTask> GetCompletedTasks()
        {
            using (var session = _dac.Open())
            {
                var results = from al in session.Query<TechnicianTask>()
                              where al.Complete
                              select al;

                return results.ToList().Cast<ITechnicianTask>().ToList();
            }
        }

        public void DeleteTask(ITechnicianTask task)
        {
            using (var session = _dac.Open())
            {
                // The stored entity is read by id because Delete is handed that entity, not the
                // caller's interface object.
                var techTask = session.Read<TechnicianTask>(task.EntityId.Id);
                session.Delete(techTask);
            }
        }

        public IList<ITechnicianTask> GetIncompleteTasks()
        {
            using (var session = _dac.Open())
            {
                // This is the inverse filter of GetCompletedTasks, so a task appears in this list
                // until an update sets Complete.
                var results = from al in session.Query<TechnicianTask>()
                              where al.Complete == false
                              select al;

                return results.ToList().Cast<ITechnicianTask>().ToList();
            }
        }
        #endregion
    }
}
