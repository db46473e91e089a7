using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// Defines required method signatures for reading and writing a TechnicianTask entity
    /// from/to persistent storage.
    /// </summary>
    internal interface ITechnicianTaskService
    {
        /// <summary>
        /// Adds the technician task.
        /// </summary>
        /// <param name="serverId">The server id.</param>
        /// <param name="filePath">The file path.</param>
        /// <param name="type">The type.</param>
        /// <param name="name">The name.</param>
        void AddTechnicianTask(long serverId, string filePath, string type, string name);

        /// <summary>
        /// Updates the technician task.
        /// </summary>
        /// <param name="task">The task.</param>
        void UpdateTechnicianTask(ITechnicianTask task);

        /// <summary>
        /// Gets the completed tasks.
        /// </summary>
        /// <returns>Returns the completed tasks.</returns>
        IList<ITechnicianTask> GetCompletedTasks();

        /// <summary>
        /// Deletes the technician task.
        /// </summary>
        /// <param name="task">The task.</param>
        void DeleteTask(ITechnicianTask task);

        /// <summary>
        /// Gets the incomplete tasks.
        /// </summary>
        /// <returns>Returns the incomplete tasks.</returns>
        IList<ITechnicianTask> GetIncompleteTasks();
    }
}
