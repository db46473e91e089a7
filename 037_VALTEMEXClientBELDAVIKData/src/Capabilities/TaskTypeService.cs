/*
 * Looks up task types, either the whole list or one by exact name, opening and disposing a
 * separate session for each call.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Data.Entities;
using VALTEMEX.Data.Core;
using VALTEMEX.Data.Core.Interfaces;

namespace VALTEMEX.Client.BELDAVIK.Data.Capabilities
{
    internal class TaskTypeService : ITaskTypeService
    {
        #region Private Members

        private readonly IDataAccessComponent _dac;

        #endregion

        #region Constructor

        public TaskTypeService(IDataAccessComponent dac)
        {
            _dac = dac;
        }

        #endregion

        #region Members

        public IList<ITaskType> GetAllTaskTypes()
        {
            using (var session = _dac.Open())
            {
                var results = from m in session.Query<TaskType>()
                              select m;

                // The query is materialized inside the session and then cast to the interface
                // type, so the list stays usable after the session is disposed.
                return results.ToList().Cast<ITaskType>().ToList();
            }
        }

        public ITaskType GetTaskTypeByName(string taskTypeName)
        {
            using (var session = _dac.Open())
            {
                // FirstOrDefault returns null when no task type has this name; with no ordering,
                // which of several same-named rows is returned is not fixed.
                return (from m in session.Query<TaskType>()
                        where m.Name == taskTypeName
                        select m).FirstOrDefault();
            }
        }

        #endregion
    }
}
