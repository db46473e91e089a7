using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using System.Transactions;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    /// <summary>
    /// This service provides all the necessary CRUD operations for a task type 
    /// and validations on the Entity Model objects based on domain restrictions.
    /// </summary>
    internal class TaskTypeService : ITaskTypeService
    {
        private readonly IDataAccessComponent _dac;

        public TaskTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        public System.Collections.Generic.IList<ITaskType> GetAllTaskTypes()
        {
            using (var da = _dac.Open())
            {
                // The list is built before the access scope is disposed, so callers never read
                // through a closed scope.
                return da.Query<TaskType>().Select(m => m).ToList().ToList().Cast<ITaskType>().ToList();
            }
        }

        public ITaskType GetTaskTypeByName(string taskTypeName)
        {
            using (var da = _dac.Open())
            {
                // Returns null when no task type matches; name comparison follows the database
                // collation.
                return da.Query<TaskType>().Where(m => m.Name == taskTypeName).FirstOrDefault();
            }
        }
    }
}
