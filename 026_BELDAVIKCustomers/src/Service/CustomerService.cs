/*
 * Keeps a live cache of customers keyed by location number and forwards reads and saves to the
 * customer and proposed-change processes through proxies. Refresh replaces the whole cache with
 * the server's list on a worker thread, while SaveCustomer and AddOrUpdateCustomerToCache write
 * single entries. Lookups by location number and proposed-change reads and saves go straight to
 * the server and leave the cache as it is. Dispose releases the read-only view and its source
 * together.
 */
using System;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using Castle.Core.Logging;
using DSMUtilities;
using DynamicData;
using Microsoft.Practices.ServiceLocation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;

namespace BELDAVIK.Customers.Service
{
    /// <summary>
    /// Customer reads and writes over the customer processes, with a live cache keyed by location
    /// number, in the manner of the device service.
    /// </summary>
    public class CustomerService : ICustomerService
    {
        protected readonly ILogger Logger;
        private readonly ISourceCache<ICustomer, string> _customersSource;
        private readonly CompositeDisposable _cleanup;
        private readonly IProxy<ICustomerProcess> _proxy;
        private readonly IProxy<IProposedCustomerChangeProcess> _changeProxy;

        public CustomerService()
        {
            Logger = ServiceLocator.Current.GetInstance<ILogger>();
            _proxy = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
            _changeProxy = Proxy.Current.Factory.CreateProxy<IProposedCustomerChangeProcess>();
            // Keyed by location number, so adding a customer with a number already in the cache
            // replaces the cached entry.
            _customersSource = new SourceCache<ICustomer, string>(customer => customer.CustomerLocationNumber);
            AllCustomers = _customersSource.AsObservableCache();
            // Disposes the read-only view and the source together when the service is disposed.
            _cleanup = new CompositeDisposable(AllCustomers, _customersSource);
        }

        public IObservableCache<ICustomer, string> AllCustomers { get; }

        public Task Refresh()
        {
            return Task.Run(() =>
            {
                try
                {
                    var customers = _proxy.Call(x => x.GetAllCustomers());
                    // Clear and refill happen in one Edit, so subscribers get a single change set
                    // instead of first seeing an empty cache.
                    _customersSource.Edit(innerCache =>
                    {
                        innerCache.Clear();
                        innerCache.AddOrUpdate(customers);
                    });
                }
                catch (Exception e)
                {
                    // Errors are logged and swallowed: the task completes normally and the cache
                    // keeps its earlier contents.
                    Logger.Error("Customer refresh failed", e);
                }
            });
        }

        public Task AddOrUpdateCustomerToCache(ICustomer customer)
        {
            return Task.Run(() => _customersSource.AddOrUpdate(customer));
        }

        public ICustomer GetByLocationNumber(string customerLocationNumber)
        {
            return _proxy.Call(x => x.GetCustomerByLocationNumber(customerLocationNumber));
        }

        public IProposedCustomerChange GetProposedCustomerChange(ICustomer customer)
        {
            return _changeProxy.Call(x => x.GetProposedCustomerChangeByCustomer(customer.EntityId));
        }

        public Task<ICustomer> SaveCustomer(ICustomer customer)
        {
            return Task.Run(() =>
            {
                // Exceptions are not caught here, so a failed save faults the returned task and
                // leaves the cache untouched.
                var saved = _proxy.Call(x => x.AddUpdateCustomer(customer));
                // Caches the customer the server returned, not the argument.
                _customersSource.AddOrUpdate(saved);
                return saved;
            });
        }

        public Task<IProposedCustomerChange> SaveProposedCustomerChange(IProposedCustomerChange change)
        {
            return Task.Run(() => _changeProxy.Call(x => x.AddUpdateProposedCustomerChange(change)));
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }
    }
}
