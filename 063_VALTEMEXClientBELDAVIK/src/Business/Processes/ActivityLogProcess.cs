/*
 * Wraps the activity-log service proxy, translating between data-contract and business entities.
 * Reads and saves run between OpenSession and CloseSession on the shared session process, with the
 * close in a finally block so it runs even when the call or validation throws; clearing and the
 * existence check call the proxy without touching the session.
 */
#region

using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ActivityLogProcess : IActivityLogProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public ActivityLogProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IActivityLog InitializeActivityLog()
        {
            // Builds the entity locally with no service call, so nothing is stored until it is
            // passed to SaveActivityLog.
            return new Entities.ActivityLog();
        }

        public IList<IActivityLog> GetAllActivityLogs()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList materializes the translated list inside the try, so translation finishes
                // before the finally block closes the session.
                return _proxyFactory.CreateProxy<IActivityLogService>().Call<IList<Data.Contracts.Entities.IActivityLog>>(x => x.GetAllActivityLogs()).Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void ClearActivityLog()
        {
            _proxyFactory.CreateProxy<IActivityLogService>().Call(x => x.ClearActivityLog());
        }

        public IActivityLog SaveActivityLog(IActivityLog activityLog, bool loadAll)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Validation runs after the session opens, so an invalid entity throws
                // ValidationException without any service call and the finally block still closes
                // the session.
                var valid = activityLog.Validate();
                if (!valid.IsValid)
                {
                    throw new ValidationException(valid);
                }
                // loadAll is passed to the translation; the entity the service returns is
                // translated back and returned instead of the argument.
                return _proxyFactory.CreateProxy<IActivityLogService>().Call(x => x.SaveActivityLog(activityLog.ToDataEntity(loadAll))).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public bool ActivityLogsExist()
        {
            return _proxyFactory.CreateProxy<IActivityLogService>().Call(x => x.GetActivityLogsExist());
        }

    }
}
