/*
 * Declares operations on technician tasks: adding one, updating or deleting an existing task, and
 * listing tasks split into completed and incomplete ones.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System.Collections.Generic;
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    public interface ITechnicianTaskProcess
    {
        void AddTechnicianTask(long serverId, string filePath, string type, string name);
        void UpdateTechnicianTask(ITechnicianTask task);
        IList<ITechnicianTask> GetCompletedTasks();
        void DeleteTask(ITechnicianTask task);
        IList<ITechnicianTask> GetIncompleteTasks();
    }
}
