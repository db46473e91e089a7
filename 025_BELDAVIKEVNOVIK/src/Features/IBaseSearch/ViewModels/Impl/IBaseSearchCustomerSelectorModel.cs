/*
 * Runs the paged customer or device search behind the IBase search window and reports the chosen
 * row as a selection event. Changes of page index or page size are caught in their BeforeChange
 * handlers, which run the query for the new value. If the query fails or is cancelled, the old
 * value is put back without raising events. LoadsData is true while a query runs and blocks any
 * further search. A cancellation token source lives only for the length of one query, and the
 * cancel command uses it. AssignEvents must be called once, after the filter's mode is set,
 * because it wires only the selection event for that mode.
 */
using Castle.Core.Logging;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl;
using BELDAVIK.WPF.Core.Prop;
using DSMUtilities;
using DSMUtilities.Localization;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace BELDAVIK.EVNOVIK.Features.IBaseSearch.ViewModels.Impl
{
    public class IBaseSearchCustomerSelectorModel : IIBaseSearchCustomerSelector, ViewModels.IIBaseSearchCustomerSelector
    {
        public ViewModelProperty<bool> LoadsData { get; } = new ViewModelProperty<bool>(false);

        public ViewModelProperty<IBaseCustomerDto> SelectedCustomer { get; } = new ViewModelProperty<IBaseCustomerDto>();
        public ObservableCollection<IBaseCustomerDto> Customers { get; } = new ObservableCollection<IBaseCustomerDto>();

        public ViewModelProperty<IBaseCustomerDeviceDto> SelectedDeviceCustomer { get; } = new ViewModelProperty<IBaseCustomerDeviceDto>();
        public ObservableCollection<IBaseCustomerDeviceDto> Devices { get; } = new ObservableCollection<IBaseCustomerDeviceDto>();

        public event EventHandler<CustomerSelectedEventArgs> CustomerSelected;
        public event EventHandler<CustomerSelectedEventArgs> DeviceCustomerSelected;

        public ILogger Logger { get; set; } = NullLogger.Instance;

        /// <summary>
        /// Also sets the filter's IsReadOnly, which locks every filter field.
        /// </summary>
        public bool IsReadonly
        {
            get
            {
                return _isReadOnly;
            }
            set
            {
                _isReadOnly = value;
                Filter.IsReadOnly.Value = value;
            }
        }

        public IBaseSearchFilterModel Filter { get; }

        public bool IsCustomerSearch => Filter.IsCustomerSearch;
        /// <summary>
        /// PagesCount starts at 1 so that the initial page index of 1 passes the range check set in
        /// the constructor.
        /// </summary>
        public ViewModelProperty<int> PagesCount { get; } = new ViewModelProperty<int>(1);

        public ViewModelProperty<int> TotalItemsCount { get; } = new ViewModelProperty<int>();

        public ViewModelProperty<int> CurrentPageIndex { get; } = new ViewModelProperty<int>(1);

        /// <summary>
        /// Defaults to 10 rows. A value of 0 or less fails validation, and CanSearch then refuses
        /// to search.
        /// </summary>
        public ViewModelProperty<int> ItemsPerPage { get; } = new ViewModelProperty<int>(10).GreaterThan(0, "Items per page must be greater than 0");

        public bool OverSearchSize { get; set; }

        /// <summary>
        /// Fills the page-total text with MaxResultNumber, which is 500.
        /// </summary>
        public string OverSizeText => string.Format(TranslationSupport.GetText("COMMON_PAGE_TOTAL_LIMIT"), MaxResultNumber);

        private const int MaxResultNumber = 500;

        public IBaseSearchCustomerSelectorModel(Impl.IIBaseQueryCustomerAssignment queryClient, IBaseSearchFilterModel filter)
        {
            // Keeps the page index between 1 and the current page count. Refresh lowers the index
            // itself when a new search returns fewer pages.
            CurrentPageIndex.Should(x => x >= 1 && x <= PagesCount, "Page index must be between 1 and total pages count");
            _queryClient = queryClient;
            Filter = filter;
        }

        /// <summary>
        /// Calling this more than once adds every handler again, so each change would start more
        /// than one search.
        /// </summary>
        public void AssignEvents()
        {
            Filter.FilterRequested += (s, e) =>
            {
                // Passes ValueChangeEvents.BeforeChange, so BeforeCurrentPageIndexChanged runs the
                // new filter's search for page 1.
                CurrentPageIndex.SetValue(1, ValueChangeEvents.BeforeChange);
            };

            if (IsCustomerSearch)
            {
                SelectedCustomer.AfterChange += (object sender, EventArgs args) =>
                {
                    // Customer rows carry no serial number, so an empty string is sent. A cleared
                    // selection sends a null location number, and the view model then keeps its
                    // download disabled.
                    CustomerSelected?.Invoke(this, new CustomerSelectedEventArgs(SelectedCustomer.Value?.CustomerLocationNo, SelectedCustomer.Value?.CustomerName, string.Empty));
                };
            }
            else
            {
                SelectedDeviceCustomer.AfterChange += (object sender, EventArgs args) =>
                {
                    DeviceCustomerSelected?.Invoke(this, new CustomerSelectedEventArgs(SelectedDeviceCustomer.Value?.CustomerLocationNumber, SelectedDeviceCustomer.Value?.CustomerName, SelectedDeviceCustomer.Value?.SerialNumber));
                };
            }

            // From here on, every page or page-size change goes through a search before it is
            // accepted.
            CurrentPageIndex.BeforeChange += BeforeCurrentPageIndexChanged;
            ItemsPerPage.BeforeChange += BeforeItemsPerPageChanged;
        }

        /// <summary>
        /// The next and previous commands only move the index. The search runs in the BeforeChange
        /// handler, and the commands are enabled only within the range 1 to PagesCount.
        /// </summary>
        public ICommand NextPageCommand => _nextPageCommand ?? (_nextPageCommand = new RelayCommand(() => CurrentPageIndex.Value++, () => CurrentPageIndex < PagesCount));
        public ICommand PrevPageCommand => _prevPageCommand ?? (_prevPageCommand = new RelayCommand(() => CurrentPageIndex.Value--, () => CurrentPageIndex > 1));
        /// <summary>
        /// Enabled only while a query runs, which is the only time the token source is not null.
        /// </summary>
        public ICommand CancelSearchCommand => _cancelSearchCommand ?? (_cancelSearchCommand = new RelayCommand(() => _cancellationTokenSource?.Cancel(), () => LoadsData)); 

        /// <summary>
        /// A search needs no query already running, a filter with at least one field filled in, and
        /// a valid page size. If any of these fails, the handlers start no search.
        /// </summary>
        private bool CanSearch()
        {
            return !LoadsData && Filter.IsValid && ItemsPerPage.IsValid;
        }

        /// <summary>
        /// The BeforeChange handler has to return void, so it is async void and cannot be awaited
        /// by its caller. For example, if a change from 10 to 25 rows fails or is cancelled,
        /// ItemsPerPage is put back to 10 without raising events.
        /// </summary>
        private async void BeforeItemsPerPageChanged(object sender, BeforeChangeEventArgs<int> args)
        {
            if (!CanSearch())
            {
                return;
            }

            var oldPageIndex = ItemsPerPage.Value;

            // During BeforeChange the property still holds the old value, so the new size is taken
            // from args.NewValue.
            if (!await Refresh(CurrentPageIndex, args.NewValue))
            {
                ItemsPerPage.SetValue(oldPageIndex, ValueChangeEvents.None);
            }
        }

        private async void BeforeCurrentPageIndexChanged(object sender, BeforeChangeEventArgs<int> args)
        {
            if (!CanSearch())
            {
                return;
            }

            var oldPageIndex = CurrentPageIndex.Value;

            // The same pattern as above: search with the requested page, and on failure put back
            // the old index without events.
            if (!await Refresh(args.NewValue, ItemsPerPage))
            {
                CurrentPageIndex.SetValue(oldPageIndex, ValueChangeEvents.None);
            }
        }

        private readonly Impl.IIBaseQueryCustomerAssignment _queryClient;
        private CancellationTokenSource _cancellationTokenSource;
        private bool _isReadOnly;
        private ICommand _nextPageCommand;
        private ICommand _prevPageCommand;
        private ICommand _cancelSearchCommand;

        /// <summary>
        /// Creates a fresh token source for each search so that CancelSearchCommand can reach it.
        /// It is disposed when the search ends and cleared in finally, so a later cancel finds
        /// null.
        /// </summary>
        private async Task<bool> Refresh(int pageIndex, int itemsPerPage)
        {
            try
            {
                using (_cancellationTokenSource = new CancellationTokenSource())
                {
                    return await Refresh(Filter.GetFilter(), pageIndex, itemsPerPage, _cancellationTokenSource.Token);
                }
            }
            finally
            {
                _cancellationTokenSource = null;
            }
        }

        /// <summary>
        /// Runs one query in the current mode and replaces the matching list and the paging values.
        /// It returns false on cancellation or on any error, which the error path logs, and true
        /// otherwise.
        /// </summary>
        private async Task<bool> Refresh(FilterDto filter, int pageIndex, int itemsPerPage, CancellationToken cancellationToken)
        {
            // While this is true, CanSearch fails, so value changes made inside this method start
            // no nested search.
            LoadsData.Value = true;

            try
            {
                if (IsCustomerSearch)
                {
                    var result = await _queryClient.QueryCustomerAssignmentsAsync(filter, pageIndex, itemsPerPage, MaxResultNumber, cancellationToken);

                    // A result is applied only if it is not null and no cancellation was asked
                    // for. Otherwise the list and paging values stay as they were.
                    if (!cancellationToken.IsCancellationRequested && result != null)
                    {
                        Customers.Clear();
                        foreach (var customer in result.Customers)
                        {
                            // Looks up the state by its Description and uses the localized text if
                            // one is found, falling back to the raw value. The row is only
                            // overwritten when the result is not blank.
                            var state = DSMUtilities.ReferenceData.Instance.StateProvinces.FirstOrDefault(x => x.Description == customer.StateProvince)?.LocalizedDescription ?? customer.StateProvince;
                            if (!string.IsNullOrWhiteSpace(state))
                            {
                                customer.StateProvince = state;
                            }
                            Customers.Add(customer);
                        }

                        PagesCount.Value = result.PagesCount;
                        // The total shown is capped at the limit. For example, 730 records give a
                        // total of 500 with OverSearchSize true, while 320 records give 320 with
                        // OverSearchSize false.
                        TotalItemsCount.Value = result.RecordsCount > MaxResultNumber ? MaxResultNumber : result.RecordsCount;
                        OverSearchSize = result.RecordsCount > MaxResultNumber ? true : false;
                    }
                }
                else
                {
                    var result = await _queryClient.QueryCustomerDevicesAssignmentsAsync(filter, pageIndex, itemsPerPage, MaxResultNumber, cancellationToken);

                    if (!cancellationToken.IsCancellationRequested && result != null)
                    {
                        Devices.Clear();
                        foreach (var device in result.Devices)
                        {
                            Devices.Add(device);
                        }

                        PagesCount.Value = result.PagesCount;
                        TotalItemsCount.Value = result.RecordsCount > MaxResultNumber ? MaxResultNumber : result.RecordsCount;
                        OverSearchSize = result.RecordsCount > MaxResultNumber ? true : false;

                    }
                }

                // Clamps the index when a new search gives fewer pages. The BeforeChange this set
                // raises searches nothing while this search still loads, so the last page is
                // searched here; with no pages there is nothing to search.
                if (CurrentPageIndex > PagesCount)
                {
                    CurrentPageIndex.Value = PagesCount;
                    if (PagesCount > 0)
                        return await Refresh(filter, PagesCount, itemsPerPage, cancellationToken);
                }
            }
            catch (TaskCanceledException)
            {
                return false;
            }
            catch (Exception ex)
            {
                Logger.Error("Error while searching IBase clients", ex);
                return false;
            }
            finally
            {
                // Cleared on every path, so later page changes can search again.
                LoadsData.Value = false;
            }

            return true;
        }
    }
}
