/*
 * Passes change-history queries and saves to the data-change-history service, translating
 * data-contract entities to business entities and back. Only the query is wrapped in an open/close
 * session pair on the shared session process, with the close in a finally block. Saving calls the
 * proxy directly, and initializing builds a new unsaved entity locally.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

#endregion

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class DataChangeHistoryProcess : IDataChangeHistoryProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        public DataChangeHistoryProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        public IList<IDataChangeHistory> GetDataChangeHistories(string view, DateTime startDate, DateTime endDate,
            string filter)
        {
            try
            {
                _sessionProcess.OpenSession();
                // View, date range and filter go to the service unchanged; results are translated
                // and listed before the finally block closes the session.
                return _proxyFactory.CreateProxy<IDataChangeHistoryService>()
                    .Call(x => x.GetDataChangeHistories(view, startDate, endDate, filter))
                    .Select(x => x.ToBusinessEntity())
                    .ToList();

            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IDataChangeHistory SaveDataChangeHistory(IDataChangeHistory dataChangeHistory)
        {
            // Runs with no session opened: the argument is translated to a data entity for the
            // call, and the returned entity is translated back.
            return
                _proxyFactory.CreateProxy<IDataChangeHistoryService>()
                    .Call(x => x.SaveDataChangeHistory(dataChangeHistory.ToDataEntity()))
                    .ToBusinessEntity();
        }

        public IDataChangeHistory InitializeDataChangeHistory()
        {
            return new Entities.DataChangeHistory();
        }

    }
}
