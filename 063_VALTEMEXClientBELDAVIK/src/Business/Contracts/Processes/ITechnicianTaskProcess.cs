/*
 * Declares technician task tracking. Tasks are added from a server id, file path, type and name,
 * then updated or deleted, and listed as completed or incomplete.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public interface ITechnicianTaskProcess
    {
        void AddTechnicianTask(long serverId, string filePath, string type, string name);

        void UpdateTechnicianTask(ITechnicianTask task);

        IList<ITechnicianTask> GetCompletedTasks();

        void DeleteTask(ITechnicianTask task);

        IList<ITechnicianTask> GetIncompleteTasks();
    }
}
