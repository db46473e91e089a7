/*
 * Stores technician tasks under a server-supplied id, records their outcome, lists them by
 * completion state and deletes them. Each method opens a fresh accessor and disposes it before
 * returning. Tasks are added with only a path, type and name. They are later updated with a
 * result, an error flag and completion, so a caller can fetch the completed ones and delete them.
 */
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{

    internal class TechnicianTaskService : ITechnicianTaskService
    {
        private readonly IDataAccessComponent _dac;

        public TechnicianTaskService(IDataAccessComponent dac)
        {
            _dac = dac;
        }
        
        // This method inserts a new row in the Technician_Tasks table
        public void AddTechnicianTask(long serverId, string filePath, string type, string name)
        {
            using (var da = _dac.Open())
            {
                var tTask = new TechnicianTask();
                {
                    // The id is the caller's server value, not one generated on save, and the
                    // value returned by Save is not read back.
                    tTask.Id = serverId;
                    tTask.FilePath = filePath;
                    tTask.Type = type;
                    tTask.Name = name;
                    da.Save(tTask);
                }
            }
        }
        
        // Update a single task in the Technician_Tasks Table with new results
        public void UpdateTechnicianTask(ITechnicianTask task)
        {
            using (var da = _dac.Open())
            {
                // Matches on the entity id of the passed task. When no stored row has that id,
                // nothing is saved and no error is raised.
                var technicianTask = da.Query<TechnicianTask>().Where(al => al.Id == task.EntityId.Id).FirstOrDefault();
                if (technicianTask != null)
                {
                    // Only result, error flag and completion are copied, so the stored path, type
                    // and name stay as they were.
                    technicianTask.Result = task.Result;
                    technicianTask.ErrorOccurred = task.ErrorOccurred;
                    technicianTask.Complete = task.Complete;
                    da.Save(technicianTask);
                }
            }
        }

        public IList<ITechnicianTask> GetCompletedTasks()
        {
            IList<ITechnicianTask> completeList;
            using (var da = _dac.Open())
            {
                // ToList runs the filter while the accessor is open, so the returned list already
                // holds the loaded rows when the accessor is disposed.
                completeList = da.Query<TechnicianTask>().Where(al => al.Complete == true).ToList().Cast<ITechnicianTask>().ToList();
            }
            
            return completeList;
        }

        public void DeleteTask(ITechnicianTask task)
        {
            using (var da = _dac.Open())
            {
                // Reads the stored row by id and passes that instance to Delete, so the caller's
                // object only needs to carry the right id.
                da.Delete(da.Read<TechnicianTask>(task.EntityId.Id));
            }
        }

        public IList<ITechnicianTask> GetIncompleteTasks()
        {
            IList<ITechnicianTask> incompleteList;
            using (var da = _dac.Open())
            {
                incompleteList = da.Query<TechnicianTask>().Where(al => al.Complete == false).ToList().Cast<ITechnicianTask>().ToList();
            }

            return incompleteList;
        }
    }
}
