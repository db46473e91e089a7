/*
 * Client-side access to technician tasks served by the technician task service. Each method opens
 * a session, creates a fresh proxy, makes one call and closes the session in a finally block, so
 * it closes even when the call or conversion throws. Tasks sent to the service go through
 * ToDataEntity; tasks read back are converted with ToBusinessEntity into new lists.
 */
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Technician tasks: each call opens a session, hands the work to the technician task service
    /// and closes the session; entities cross the boundary through TechnicianTaskTranslations.
    /// </summary>
    internal class TechnicianTaskProcess : ITechnicianTaskProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Both dependencies are kept as given and used by every method.
        /// </summary>
        public TechnicianTaskProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// The four raw values go to the service as they are, with no check here on the path, type
        /// or name.
        /// </summary>
        public void AddTechnicianTask(long serverId, string filePath, string type, string name)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ITechnicianTaskService>().Call(x => x.AddTechnicianTask(serverId, filePath, type, name));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The whole task is converted with ToDataEntity before the call, so the service receives a
        /// data entity rather than the caller's object.
        /// </summary>
        public void UpdateTechnicianTask(ITechnicianTask task)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ITechnicianTaskService>().Call(x => x.UpdateTechnicianTask(task.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ITechnicianTask> GetCompletedTasks()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList converts every task while the session is still open.
                return _proxyFactory.CreateProxy<ITechnicianTaskService>().Call(x => x.GetCompletedTasks())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The task is converted the same way as in UpdateTechnicianTask, so the service gets a
        /// data entity.
        /// </summary>
        public void DeleteTask(ITechnicianTask task)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<ITechnicianTaskService>().Call(x => x.DeleteTask(task.ToDataEntity()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// Mirrors GetCompletedTasks but asks the service for incomplete tasks.
        /// </summary>
        public IList<ITechnicianTask> GetIncompleteTasks()
        {
            try
            {
                _sessionProcess.OpenSession();
                // As in GetCompletedTasks, ToList builds the list before the finally closes the
                // session; returning the lazy Select instead would convert only after
                // CloseSession.
                return _proxyFactory.CreateProxy<ITechnicianTaskService>().Call(x => x.GetIncompleteTasks())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
