using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using System.Collections.Generic;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities
{
    /// <summary>
    /// TaskType Service.
    /// </summary>
    internal interface ITaskTypeService
    {
        /// <summary>
        /// Gets all TaskTypes.
        /// </summary>
        /// <returns>Return all TaskType on success.</returns>
        IList<ITaskType> GetAllTaskTypes();

        /// <summary>
        /// Gets the TaskType by Name.
        /// </summary>
        /// <param name="name">The TaskType Name.</param>
        /// <returns>Return TaskType on success.</returns>
        ITaskType GetTaskTypeByName(string name);
    }
}
