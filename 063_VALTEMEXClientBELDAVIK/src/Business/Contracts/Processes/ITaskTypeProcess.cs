/*
 * Declares read-only access to task types: the full list, or a single type looked up by name.
 */
namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes
{
    using System.Collections.Generic;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    public interface ITaskTypeProcess
    {
        IList<ITaskType> GetAllTaskTypes();

        ITaskType GetTaskTypeByName(string name);
    }
}
