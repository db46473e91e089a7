/*
 * Business-layer customer operations that forward almost every call to a remote ICustomerService
 * proxy and convert results between data-layer and business entities with ToBusinessEntity and
 * ToDataEntity. A new proxy is requested from the factory inside each method rather than kept
 * between calls. The read methods, AddUpdateCustomer and the merge method wrap their call in
 * OpenSession and a finally-guarded CloseSession on the shared session process, so the session is
 * closed even when the remote call or a conversion throws. The remaining methods, such as deletes,
 * flag updates, existence checks and bulk loads, call the service without opening a session.
 * AddUpdateCustomer validates before saving and then removes pending proposed changes for the
 * saved customer, and GetAllCustomersOverridenWithChanges overlays proposed changes onto every
 * stored customer.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Translations;
using VALTEMEX.Core;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Capabilities;
using VALTEMEX.Service.Proxy;

using CustomerEntity = VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities.ICustomer;

namespace VALTEMEX.Client.BELDAVIK.Business.Processes
{
    /// <summary>
    /// Holds no data of its own beyond the two injected collaborators, so each method's result
    /// depends only on its arguments and what the remote services return.
    /// </summary>
    internal class CustomerProcess : ICustomerProcess
    {
		#region Private Member Variables

        /// <summary>
        /// Asked for a fresh typed proxy in every method, never cached in a field.
        /// </summary>
        private readonly IProxyFactory _proxyFactory;
        /// <summary>
        /// Shared by all methods; every OpenSession here is paired with a CloseSession in a finally
        /// block of the same method.
        /// </summary>
        private readonly IExtendedSessionProcess _sessionProcess;

		#endregion Private Member Variables

		#region Constructors

        public CustomerProcess(IProxyFactory proxyFactory, IExtendedSessionProcess sessionProcess)
        {
            _proxyFactory = proxyFactory;
            _sessionProcess = sessionProcess;
        }

		#endregion Constructors

		#region Public Methods

        public ICustomer InitializeCustomer()
        {
            // Builds an empty business Customer locally, with no service call and no session.
            return new Customer();
        }

		#region GetData

        public ICustomer GetCustomer(Identifier<ICustomer> customerId)
        {
            try
            {
                // Opening happens inside the try, so CloseSession in the finally runs even if
                // opening or the call fails.
                _sessionProcess.OpenSession();
                // The business identifier is retyped to the data-layer customer entity type for
                // the service, and the returned data entity is converted back before the session
                // closes.
                return _proxyFactory.CreateProxy<ICustomerService>().Call(
                    x => x.GetCustomer(customerId.ToType<CustomerEntity>()))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ICustomer GetCustomerByServerId(long serverId)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Same pattern as GetCustomer, but looks the customer up by its server-side
                // numeric id.
                return _proxyFactory.CreateProxy<ICustomerService>().Call(
                    x => x.GetCustomerByServerId(serverId))
                        .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ICustomer> GetAllCustomers()
        {
            try
            {
                _sessionProcess.OpenSession();
                // ToList forces the conversion of every returned entity while still inside the
                // try, so all conversions finish before CloseSession runs.
                return _proxyFactory.CreateProxy<ICustomerService>()
                    .Call(x => x.GetAllCustomers())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public ICustomer GetCustomerByLocationNumber(string locationNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ICustomerService>().Call(
                    x => x.GetCustomerByLocationNumber(locationNumber))
                    .ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public bool GetCustomerExistsByLocationNumber(string locationNumber)
        {
            // Unlike GetCustomerByLocationNumber, this call runs without an OpenSession and
            // CloseSession pair.
            return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetCustomerExistsByLocationNumber(locationNumber));
        }

        public IList<ICustomer> GetCustomersByName(string name, bool partialMatch)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Name and partialMatch are passed through unchanged; matching is done by the
                // service.
                return _proxyFactory.CreateProxy<ICustomerService>()
                    .Call(x => x.GetCustomersByName(name, partialMatch))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public IList<ICustomer> GetChangedCustomers()
        {
            try
            {
                _sessionProcess.OpenSession();
                // Returns the customers the service reports as changed; pair with
                // UpdateCustomerChangedFlag, which is called per location number.
                return _proxyFactory.CreateProxy<ICustomerService>()
                    .Call(x => x.GetChangedCustomers())
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void UpdateCustomerChangedFlag(string locationNumber)
        {
            // Runs with no session and returns nothing; the flag change is done entirely by the
            // service.
            _proxyFactory.CreateProxy<ICustomerService>().Call(x =>
                                                                           {
                                                                               x.UpdateChangedFlag(locationNumber);
                                                                           });
        }

		#endregion GetData
		#region Update

        public void AddTerritoryToCustomer(IList<Tuple<long, string, string>> territoryData)
        {
            // This overload sends the tuple list to the service as is, with no conversion of its
            // items.
            _proxyFactory.CreateProxy<ICustomerService>().Call(x =>
                                                               {
                                                                   x.AddTerritoryToCustomer(territoryData);
                                                               });
        }

        public void AddTerritoryToCustomer(string customerLocationNumber, ITerritory territory)
        {
            // Only the territory needs converting to a data entity here; the customer is
            // identified by its location number string.
            _proxyFactory.CreateProxy<ICustomerService>().Call(
                x => x.AddTerritoryToCustomer(customerLocationNumber, territory.ToDataEntity()));
        }

        public void AddTerritoryToCustomer(ICustomer customer, ITerritory territory)
        {
            // Both arguments are converted to data entities before the call.
            _proxyFactory.CreateProxy<ICustomerService>().Call(
                x => x.AddTerritoryToCustomer(customer.ToDataEntity(), territory.ToDataEntity()));
        }


        public void DeleteCustomer(Identifier<ICustomer> id)
        {
            // The identifier is retyped to the data-layer entity type, as in GetCustomer.
            _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.DeleteCustomer(id.ToType<CustomerEntity>()));
        }

        public void DeleteCustomerByServerId(long serverId)
        {
            _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.DeleteCustomerByServerId(serverId));
        }

        public bool ChangedCustomersExist()
        {
            // Reads a flag from the service without opening a session.
            return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.ChangedCustomersExist());
        }

        public ICustomer AddUpdateCustomer(ICustomer customer)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Validation happens after the session is opened, so a ValidationException still
                // closes it through the finally; an invalid customer is never sent to the service.
                var result = customer.Validate();

                if (!result.IsValid)
                {
                    throw new ValidationException(result);
                }

                var proxy = _proxyFactory.CreateProxy<ICustomerService>();
                // The service returns the saved data entity, whose EntityId is used next, so a
                // newly added customer's id is the one the service assigned.
                var dataCustomer = proxy.Call(x => x.AddUpdateCustomer(customer.ToDataEntity()));
                // remove from proposal changes database as we update the customer it won't need to be there anymore
                _proxyFactory.CreateProxy<IProposedCustomerChangeService>()
                    .Call(x => x.DeleteProposedCustomerChangeByCustomerId(dataCustomer.EntityId));
                // The returned object is built from what the service saved, not the customer that
                // was passed in.
                return dataCustomer.ToBusinessEntity();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public DataTable GetFastCustomerList()
        {
            // The DataTable is passed straight through with no entity conversion and no session.
            return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetFastCustomerList());
        }

        public DataTable GetFastCustomerList(int skip, int count)
        {
            // Skip and count are forwarded unchecked, so any paging rules are the service's.
            return _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.GetFastCustomerList(skip, count));
        }

		#endregion Update

        public IList<ICustomer> GetCustomersAssociatedWithDevice(string deviceSerialNumber)
        {
            try
            {
                _sessionProcess.OpenSession();
                return _proxyFactory.CreateProxy<ICustomerService>()
                    .Call(x => x.GetCustomersAssociatedWithDevice(deviceSerialNumber))
                    .Select(x => x.ToBusinessEntity()).ToList();
            }
            finally
            {
                _sessionProcess.CloseSession();
            }
        }

        public void BulkLoadCustomersFromFile(string path, int sequenceNumber, IList<ITerritory> territories)
        {
            // Territories are converted to data entities and materialised into a list inside the
            // lambda before being sent with the path and sequence number.
            _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.BulkLoadCustomersFromFile(path, sequenceNumber, territories.Select(y => y.ToDataEntity()).ToList()));
        }

        #region Changed customer synchronization logic

        /// <summary>
        /// Returns one merged customer per customer and proposed-change pair, or the customer alone
        /// when it has no proposed change; the stored customers are not modified.
        /// </summary>
        public IList<ICustomer> GetAllCustomersOverridenWithChanges(bool acceptProposedNullValues = false)
        {
            try
            {
                _sessionProcess.OpenSession();
                // Call runs immediately, but the Select conversion is deferred until the join
                // below is enumerated by ToList, which still happens inside the try.
                var originalcustomers =
                    _proxyFactory.CreateProxy<ICustomerService>()
                        .Call(x => x.GetAllCustomers()).Select(x => x.ToBusinessEntity());

                // Proposed changes are matched to customers by their CustomerId against the
                // customer's EntityId.Id.
                var proposedChanges =
                    _proxyFactory.CreateProxy<IProposedCustomerChangeService>()
                        .Call(x => x.GetAllProposedCustomerChanges()).Select(x => x.ToBusinessEntity());

                // GroupJoin plus SelectMany with DefaultIfEmpty is a left outer join, so a
                // customer without a proposal gives one row with p null, original values and a
                // null ProposedCustomerChangeId, while a customer with two proposals gives two
                // rows. When acceptProposedNullValues is true, a present proposal replaces every
                // field, nulls included; otherwise ?? keeps the original for null proposal fields.
                // For example, City "A" with a proposed null City gives null when true and "A"
                // when false. EntityId, CustomerLocationNumber, ServerId and AccountSiteId are
                // always kept from the original, and Address1 is taken from the proposal's
                // Address.
                return acceptProposedNullValues ? originalcustomers.GroupJoin(proposedChanges, c => c.EntityId.Id, p => p.CustomerId, (c, ps) => new {c, ps})
                                                                    .SelectMany(c => c.ps.DefaultIfEmpty(), (c, p) => new Customer()
                           {
                               EntityId = c.c.EntityId,
                               Address1 = p != null ? p.Address : c.c.Address1,
                               Address2 = p != null ? p.Address2 : c.c.Address2,
                               Address3 = p != null ? p.Address3 : c.c.Address3,
                               Address4 = p != null ? p.Address4 : c.c.Address4,
                               Address5 = p != null ? p.Address5 : c.c.Address5,
                               City = p != null ? p.City : c.c.City,
                               Contact = p != null ? p.Contact : c.c.Contact,
                               Country = p != null ? p.Country : c.c.Country,
                               CustomerLocationNumber = c.c.CustomerLocationNumber,
                               Email = p != null ? p.Email : c.c.Email,
                               Name = p != null ? p.Name : c.c.Name,
                               Name2 = p != null ? p.Name2 : c.c.Name2,
                               Name3 = p != null ? p.Name3 : c.c.Name3,
                               Name4 = p != null ? p.Name4 : c.c.Name4,
                               Phone = p != null ? p.Phone : c.c.Phone,
                               PostalCode = p != null ? p.PostalCode : c.c.PostalCode,
                               ProposedCustomerChangeId = p != null ? p.EntityId.Id : null,
                               ServerId = c.c.ServerId,
                               ServiceEmailAddress = p != null ? p.ServiceEmailAddress : c.c.ServiceEmailAddress,
                               StateProvince = p != null ? p.StateProvince : c.c.StateProvince,
                               AccountSiteId = c.c.AccountSiteId
                           }).ToList<ICustomer>() : originalcustomers.GroupJoin(proposedChanges, c => c.EntityId.Id, p => p.CustomerId, (c, ps) => new { c, ps })
                                                                    .SelectMany(c => c.ps.DefaultIfEmpty(), (c, p) => new Customer()
                                                                    {
                                                                        EntityId = c.c.EntityId,
                                                                        Address1 = p?.Address ?? c.c.Address1,
                                                                        Address2 = p?.Address2 ?? c.c.Address2,
                                                                        Address3 = p?.Address3 ?? c.c.Address3,
                                                                        Address4 = p?.Address4 ?? c.c.Address4,
                                                                        Address5 = p?.Address5 ?? c.c.Address5,
                                                                        City = p?.City ?? c.c.City,
                                                                        Contact = p?.Contact ?? c.c.Contact,
                                                                        Country = p?.Country ?? c.c.Country,
                                                                        CustomerLocationNumber = c.c.CustomerLocationNumber,
                                                                        Email = p?.Email ?? c.c.Email,
                                                                        Name = p?.Name ?? c.c.Name,
                                                                        Name2 = p?.Name2 ?? c.c.Name2,
                                                                        Name3 = p?.Name3 ?? c.c.Name3,
                                                                        Name4 = p?.Name4 ?? c.c.Name4,
                                                                        Phone = p?.Phone ?? c.c.Phone,
                                                                        PostalCode = p?.PostalCode ?? c.c.PostalCode,
                                                                        ProposedCustomerChangeId = p?.EntityId.Id,
                                                                        ServerId = c.c.ServerId,
                                                                        ServiceEmailAddress = p?.ServiceEmailAddress ?? c.c.ServiceEmailAddress,
                                                                        StateProvince = p?.StateProvince ?? c.c.StateProvince,
                                                                        AccountSiteId = c.c.AccountSiteId
                                                                    }).ToList<ICustomer>();
            }
            finally
            {
                // Runs after ToList has fully built the merged list, so no deferred work is left
                // to need the session.
                _sessionProcess.CloseSession();
            }
        }

        public void RemoveCustomersWithAllRelatedData()
        {
            // Forwarded to the service with no session.
            _proxyFactory.CreateProxy<ICustomerService>().Call(x => x.RemoveCustomersWithAllRelatedData());
        }
        #endregion

        #endregion Public Methods
    }
}
