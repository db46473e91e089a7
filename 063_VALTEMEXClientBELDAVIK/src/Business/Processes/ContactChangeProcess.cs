/*
 * Exposes contact-change records to the business layer through the remote contact-change service.
 * Each call is wrapped in an open/close session pair, and entities are translated between their
 * data and business forms. Reads and the add/update go through a proxy created inside each method.
 * Marking records as synced instead runs a batched SQL update through the data access component.
 * Every public method calls OpenSession first and CloseSession in a finally block, so the session
 * is closed even when the service call or the update throws.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Data.Core;
using VALTEMEX.Service.Proxy;
using System.Collections.Generic;
using System.Linq;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    internal class ContactChangeProcess : IContactChangeProcess
    {
        private readonly IProxyFactory              _proxyFactory;
        private readonly IExtendedSessionProcess    _sessionProcess;
        /// <summary>
        /// Used only by MarkContactChangeAsSynced, which writes to the table directly instead of
        /// going through the service.
        /// </summary>
        private readonly IDataAccessComponent _dac;

        public ContactChangeProcess(
            IProxyFactory proxyFactory,
            IExtendedSessionProcess sessionProcess,
            IDataAccessComponent dac)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
            _dac = dac;
        }

        public IList<IContactChange> GetAllContactChanges()
        {
            try
            {
                _sessionProcess.OpenSession();

                // ToList forces the translation to run while the session is still open, because
                // the finally block runs only after the return value has been built.
                return _proxyFactory.CreateProxy<IContactChangeService>()
                    .Call(x => x.GetAllContactChanges())
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IContactChange GetContactChange(Identifier<IContactChange> id)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The business identifier is converted to the data-entity identifier type before
                // it reaches the service, and the returned data entity is translated back.
                return _proxyFactory.CreateProxy<IContactChangeService>()
                    .Call(x => x.GetContactChange(id.ToType<Data.Contracts.Entities.IContactChange>())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IContactChange AddUpdateContactChange(IContactChange change)
        {
            try
            {
                _sessionProcess.OpenSession();

                // The change is translated to a data entity and sent to the service's download
                // add/update operation. The service's returned entity comes back translated.
                return _proxyFactory.CreateProxy<IContactChangeService>()
                    .Call(x => x.AddUpdateContactChangeDownload(change.ToDataEntity())).ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IContactChange> GetNotSyncedContactChanges()
        {
            try
            {
                _sessionProcess.OpenSession();

                return _proxyFactory.CreateProxy<IContactChangeService>()
                    .Call(x => x.GetNotSyncedContactChanges())
                    .Select(x => x.ToBusinessEntity())
                    .ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void MarkContactChangeAsSynced(IList<string> assignmentNumbers)
        {

            // Each UPDATE carries at most 2000 assignment numbers in its IN list. The counter i
            // holds the number of batches already sent, so the next batch starts at batchSize * i.
            int batchSize = 2000;
            var i = 0;
            try
            {
                _sessionProcess.OpenSession();

                using (var dataAccess = _dac.Open())
                {
                    // For 4500 numbers the batches are 2000, 2000 and 500. Skip(6000) then yields
                    // an empty batch and the loop ends. An empty list sends no query at all.
                    var batch = assignmentNumbers.Take(batchSize).ToList();
                    while (batch.Any())
                    {
                        i++;
                        dataAccess.Session
                        .CreateSQLQuery("UPDATE EVNOVIK_ContactChange set IsUploaded=1 where AssignmentNumber IN (:assignmentNumbers)")
                        .SetParameterList("assignmentNumbers",
                        batch)
                        .ExecuteUpdate();

                        batch = assignmentNumbers.Skip(batchSize * i).Take(batchSize).ToList();
                    }
                }
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
