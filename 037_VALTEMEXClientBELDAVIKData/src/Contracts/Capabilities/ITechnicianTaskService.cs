/*
 * Declares storage for technician tasks: adding, updating, deleting, and listing completed or
 * incomplete ones.
 */
using System.Collections.Generic;

using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Service object to work with TechnicianTask entity
    /// </summary>
    public interface ITechnicianTaskService
    {
        /// <summary>
        /// Adding takes separate field values, while update and delete take the task entity.
        /// </summary>
        void AddTechnicianTask(long serverId, string filePath, string type, string name);

        void UpdateTechnicianTask(ITechnicianTask task);

        /// <summary>
        /// Completed and incomplete tasks are read through two separate methods.
        /// </summary>
        IList<ITechnicianTask> GetCompletedTasks();

        void DeleteTask(ITechnicianTask task);

        IList<ITechnicianTask> GetIncompleteTasks();
    }
}
