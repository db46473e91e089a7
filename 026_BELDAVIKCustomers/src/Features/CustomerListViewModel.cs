/*
 * Changes to Filter are throttled, turned into a predicate and fed to the cache's Filter operator.
 * The operator reapplies the predicate whenever either the criteria or the cached customers
 * change. Results are sorted, moved to the creating thread's context and bound into Customers.
 * RefreshService sets IsBusy, and each change set that reaches the list clears it. The
 * subscription and the service are both added to Disposables, so they are released together.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using System.Threading;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Customers.Dto;
using BELDAVIK.Customers.Service;
using DynamicData;
using DynamicData.Binding;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace BELDAVIK.Customers.Features
{
    /// <summary>
    /// Customer list over the customer service's cache, narrowed by Filter (prefix match, ignoring
    /// case, on each criterion that is set) and sorted by location number.
    /// </summary>
    public class CustomerListViewModel : ViewModel
    {
        private readonly ICustomerService _customerService;
        private readonly ReadOnlyObservableCollection<ICustomer> _customers;
        private ICustomer _selectedCustomer;

        public CustomerListViewModel(string customerLocationNumber = null)
        {
            _customerService = new CustomerService();
            // Filter is created by its initializer before this body runs, so the location number
            // is in place before StartWith emits the first predicate.
            if (!string.IsNullOrEmpty(customerLocationNumber))
                Filter.LocationNumber = customerLocationNumber;

            // Typing several characters within 500 ms produces one predicate. StartWith supplies a
            // predicate at once, so the list fills without waiting for a first edit.
            var filterChanged = Filter.WhenAnyPropertyChanged()
                .Throttle(TimeSpan.FromMilliseconds(500))
                .StartWith(Filter)
                .Select(BuildFilter);

            // When the constructor runs with no synchronization context, the fallback posts
            // updates to the thread pool rather than a UI thread.
            Disposables.Add(_customerService.AllCustomers.Connect()
                .Filter(filterChanged)
                .Sort(SortExpressionComparer<ICustomer>.Ascending(c => c.CustomerLocationNumber))
                .ObserveOn(SynchronizationContext.Current ?? new SynchronizationContext())
                .Bind(out _customers)
                .Subscribe(_ => IsBusy = false));
            Disposables.Add(_customerService);

            // Runs after the pipeline is subscribed, so the refreshed customers pass through the
            // filter and sort.
            RefreshService();
        }

        public CustomerFilter Filter { get; } = new CustomerFilter();

        public ReadOnlyObservableCollection<ICustomer> Customers => _customers;

        public ICustomer SelectedCustomer
        {
            get { return _selectedCustomer; }
            set
            {
                if (ReferenceEquals(_selectedCustomer, value)) return;
                _selectedCustomer = value;
                OnPropertyChanged();
            }
        }

        public void RefreshService()
        {
            IsBusy = true;
            _customerService.Refresh();
        }

        public static Func<ICustomer, bool> BuildFilter(CustomerFilter filter)
        {
            // All criteria must match. The lambda reads filter's properties when it runs, not when
            // it is built, so it sees the current values.
            return c => Matches(c.CustomerLocationNumber, filter.LocationNumber)
                        && Matches(c.Name, filter.Name)
                        && Matches(c.Name2, filter.Name2)
                        && Matches(c.Name3, filter.Name3)
                        && Matches(c.Address1, filter.Address1)
                        && Matches(c.Address2, filter.Address2)
                        && Matches(c.City, filter.City)
                        && Matches(c.StateProvince, filter.StateProvince)
                        && Matches(c.PostalCode, filter.PostalCode)
                        && Matches(c.Country, filter.Country);
        }

        private static bool Matches(string value, string criterion)
        {
            // An empty criterion matches everything. "ber" matches "Berlin" or "BERN" but not
            // "Oberhausen", and a null value never matches a non-empty criterion.
            return string.IsNullOrEmpty(criterion)
                   || (value != null && value.StartsWith(criterion, StringComparison.OrdinalIgnoreCase));
        }
    }
}
