/*
 * Gives business code access to task types held by a remote service and translates service
 * entities into business entities. The full list is fetched fresh on every call. Single lookups by
 * name go through a shared cache and reach the service only on a miss. Each service call opens a
 * session first and closes it in a finally block.
 */
#region Bussines Contracts
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
#endregion
#region Business Entities
using VALTEMEX.Client.BELDAVIK.Business.Entities;
#endregion
#region Service Contracts
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
#endregion
#region Business Translation
using VALTEMEX.Client.BELDAVIK.Business.Translations;
#endregion
#region Proxy
using VALTEMEX.Service.Proxy;
#endregion
#region System
using System.Collections.Generic;
using System.Linq;
#endregion
#region Business Core
using VALTEMEX.Business.Core;
#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// TaskTypeProcess
    /// </summary>
    internal class TaskTypeProcess : ITaskTypeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;
        private readonly ICache _cache;

        public TaskTypeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess, ICache cache)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _cache = cache;
        }

        /// <summary>
        /// Returns a new TaskType without contacting the service.
        /// </summary>
        public ITaskType InitializeTaskType()
        {
            return new TaskType();
        }

        public IList<ITaskType> GetAllTaskTypes()
        {
            try
            {
                _sessionProcess.OpenSession();
                // The explicit type argument names the data-contract ITaskType, which is a
                // different type from the business ITaskType used in this class. Each item is
                // translated and copied into a new list, so an empty service result gives an empty
                // list.
                return _proxyFactory.CreateProxy<ITaskTypeService>().Call<IList<Data.Contracts.Entities.ITaskType>>(x => x.GetAllTaskTypes()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ITaskType GetTaskTypeByName(string taskTypeName)
        {
            IProxy<ITaskTypeService> proxy = _proxyFactory.CreateProxy<ITaskTypeService>();
            // Only a null cache result triggers the session and the service call below.
            ITaskType result = _cache.GetCachedItem<ITaskType>(taskTypeName);
            if (result == null)
            {
                try
                {
                    _sessionProcess.OpenSession();
                    result = proxy.Call(x => x.GetTaskTypeByName(taskTypeName)).ToBusinessEntity();
                    _cache.AddItemToCache<ITaskType>(result);
                }
                finally
                {
                    _sessionProcess.CloseSession();
                }
            }
            return result;
        }
    }
}
