/*
 * Client-side access to proposed customer changes, all served remotely by the proposed customer
 * change service. Each method except InitializeProposedCustomerChange opens a session, creates a
 * fresh proxy, makes one call and closes the session in a finally block, so the session is closed
 * even when the call, validation or conversion throws. Business identifiers are carried over to
 * the data-contract entity types by ToType, which keeps the same Id. Entities go out through
 * ToDataEntity and come back through ToBusinessEntity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Proposed changes to a customer, kept beside the customer until the server takes them. Each
    /// call opens a session, calls the proposed customer change service and closes the session.
    /// </summary>
    internal class ProposedCustomerChangeProcess : IProposedCustomerChangeProcess
    {
        private readonly IProxyFactory _proxyFactory;
        private readonly IExtendedSessionProcess _sessionProcess;

        /// <summary>
        /// Both dependencies are kept as given; every method below uses them, so both must be
        /// supplied.
        /// </summary>
        public ProposedCustomerChangeProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

        /// <summary>
        /// Builds an empty entity locally; no session is opened and the server is not called.
        /// </summary>
        public IProposedCustomerChange InitializeProposedCustomerChange()
        {
            return new ProposedCustomerChange();
        }

        /// <summary>
        /// The Id is copied unchanged into an identifier of the data entity type; for example Id 42
        /// stays 42.
        /// </summary>
        public IProposedCustomerChange GetProposedCustomerChange(Identifier<IProposedCustomerChange> proposedCustomerChangeId)
        {
            try
            {
                // OpenSession sits inside the try, so CloseSession in the finally runs even if
                // opening fails.
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IProposedCustomerChangeService>()
                    .Call(x => x.GetProposedCustomerChange(proposedCustomerChangeId.ToType<Data.Contracts.Entities.IProposedCustomerChange>()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IProposedCustomerChange GetProposedCustomerChangeByCustomer(Identifier<ICustomer> customerId)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IProposedCustomerChangeService>()
                    .Call(x => x.GetProposedCustomerChangeByCustomer(customerId.ToType<Data.Contracts.Entities.ICustomer>()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The caller gets back the entity converted from the service result, not the object passed
        /// in, so values the server sets are only seen on the returned one.
        /// </summary>
        public IProposedCustomerChange AddUpdateProposedCustomerChange(IProposedCustomerChange proposedCustomerChange)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Validation runs before the service call, as in the customer process.
                var result = proposedCustomerChange.Validate();

                // An invalid change throws ValidationException with the full result and the
                // service is never called; the finally still closes the session.
                if (!result.IsValid)
                {
                    throw new ValidationException(result);
                }

                return _proxyFactory.CreateProxy<IProposedCustomerChangeService>()
                    .Call(x => x.AddUpdateProposedCustomerChange(proposedCustomerChange.ToDataEntity()))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The identifier is carried over by ToType with the same Id; nothing comes back to the
        /// caller.
        /// </summary>
        public void UpdateProposedCustomerChangeChangedFlag(Identifier<IProposedCustomerChange> proposedCustomerChange)
        {
            try
            {
                _sessionProcess.OpenSession();
                _proxyFactory.CreateProxy<IProposedCustomerChangeService>()
                    .Call(x => x.UpdateProposedCustomerChangeChangedFlag(proposedCustomerChange.ToType<Data.Contracts.Entities.IProposedCustomerChange>()));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<IProposedCustomerChange> GetChangedProposedCustomerChanges()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList converts every change while the session is still open.
                return _proxyFactory.CreateProxy<IProposedCustomerChangeService>()
                    .Call(x => x.GetChangedProposedCustomerChanges())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// A bare yes or no from the service, with nothing converted.
        /// </summary>
        public bool ChangedProposedCustomerChangesExist()
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IProposedCustomerChangeService>().Call(x => x.ChangedProposedCustomerChangesExist());
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        /// <summary>
        /// The server ids and the returned tuples pass through unchanged; each tuple pairs a long
        /// with a string exactly as the service sends them.
        /// </summary>
        public IList<Tuple<long, string>> GetCustomerLocationNumbersForCustomers(IList<long> customerServerIds)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<IProposedCustomerChangeService>().Call(x => x.GetCustomerLocationNumbersForCustomers(customerServerIds));
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }
    }
}
