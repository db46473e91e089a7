/*
 * Loads the full fast customer list from the customer process as a data table, wraps each row in a
 * LightCustomer and keeps only the rows that match a set of case-insensitive prefix filters, so a
 * user can pick a customer in a window. The constructor calls Initialize, which creates the
 * customer proxy and then starts the first load. When that load finishes, a customer passed in
 * becomes the id filter and is preselected. Once the list has been read, each filter change
 * restarts an 800 ms one-shot timer whose tick reloads the whole list and refilters it on the UI
 * thread. Choosing a customer other than the one passed in fetches its full ICustomer into
 * SelectedICustomer before the window closes, and any proxy error ends the session and closes the
 * window.
 */
namespace BELDAVIK.Customers.Legacy.Features.List
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;

    using BELDAVIK.Customers.Legacy.Dto;
    using BELDAVIK.WPF.Core;
    using BELDAVIK.WPF.Core.Common;
    using BELDAVIK.WPF.Core.Controls;

    using DSMUtilities;
    
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
    using VALTEMEX.Core;
    using VALTEMEX.Service.Proxy;
    using VALTEMEX.WPF.Core;
    
    using ICustomer = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ICustomer;

    #endregion

    /// <summary>
    /// Customer search view-model.
    /// </summary>
    public class CustomerListViewModel : DsmBasePageableViewModel<LightCustomer>
    {
        #region Fields

        /// <summary>
        /// Static, so fetches from every instance of this view model are serialized in
        /// ResetCustomersAction, not just those of one window.
        /// </summary>
        private static readonly object LockObject = new object();

        /// <summary>
        /// One-shot debounce timer for filter changes; null when no reload is pending.
        /// StartResetTimer replaces it and FilterTimerTick clears it.
        /// </summary>
        private Timer _timer;

        // This flag is used to startup initialization. Note that it is not part of IsFiltered
        private bool _loaded;

        // Original customer of the device, currently assigned to it. 
        private readonly ICustomer _customer;

        private bool _isSapUser;

        // Could be null !
        private LightCustomer _selectedCustomer;

        // Filters:
        private string _filterCustomerId;
        private string _filterCustomerName;
        private string _filterCustomerName2;
        private string _filterCustomerName3;
        private string _filterStreetAddress;
        private string _filterStreetAddress2;
        private string _filterCity;
        private string _filterStateProvince;
        private string _filterPostalCode;
        private string _filterCountry;

        // We need the proxy so we can perform async calls.
        private IProxy<ICustomerProcess> _customerProxy;

        /// <summary>
        /// Unlike the other filters, a value starting with a space also matches rows whose
        /// ChangesExist is null or empty; see GetFilterConditions.
        /// </summary>
        private string _filterChangesExist;

        /// <summary>
        /// Created once in the constructor; FilterCustomers clears and refills this same instance,
        /// so views bound to it see each change.
        /// </summary>
        private ObservableCollection<LightCustomer> _customers;

        #endregion

        #region ViewModel

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomerListViewModel"/> class.
        /// </summary>
        /// <param name="customer">
        /// The customer.
        /// </param>
        /// <param name="isWriteable">
        /// if enable writing changes (true)
        /// </param>
        /// <param name="customerSelectedCommand">
        /// The customer selected command.
        /// </param>
        public CustomerListViewModel(ICustomer customer, bool isWriteable, ICommand customerSelectedCommand = null)
        {
            // Until the first read of Customers, StartResetTimer schedules no reload, so filter
            // changes made before then do not refetch.
            _loaded = false;
            // A null user information counts as a non-SAP user, and SelectEnabled then allows
            // selection whatever IsWriteable is.
            IsSapUser = Utilities.GetUserInformation() != null && Utilities.GetUserInformation().IsSap;

            Customers = new ObservableCollection<LightCustomer>();
            // A single page size of Int32.MaxValue puts every filtered customer on one page, which
            // lets CurrentPage simply return Customers.
            PagingSizes = new List<PageSizeItem>() { new PageSizeItem(Int32.MaxValue), }; // show all available customers in one page in customer legacy import

            _customer = customer;
            IsWriteable = isWriteable;

            SelectCustomerCommand = new DelegateCommand(
                () =>
                    {
                        // Extract the ICustomer
                        if (SelectedCustomer != null)
                        {
                            // Only a customer other than the one passed in needs its full
                            // ICustomer fetched; LoadICustomer then closes the window through the
                            // callback once SelectedICustomer is set.
                            if (_customer == null || SelectedCustomer.CustomerId != _customer.CustomerLocationNumber)
                            {
                                LoadICustomer(CloseWindow);
                                return;
                            }
                        }

                        // Reached with no selection or with the customer already assigned: the
                        // window closes and no ICustomer is loaded.
                        CloseWindow();
                    },
                () => SelectEnabled && SelectedCustomer != null && (_customer == null || SelectedCustomer.CustomerId != _customer.CustomerLocationNumber));

            ExitCommand = new DelegateCommand(CloseWindow);

            // Callers can supply their own command; otherwise selecting a customer runs the
            // select-and-close logic above.
            CustomerSelectedCommand = customerSelectedCommand ?? SelectCustomerCommand;
            // Initialize must run first because LoadICustomer uses the customer proxy it creates;
            // its callback then starts the first list load.
            Initialize(
                () =>
                    {
                        LoadFastCustomers(
                            () =>
                                {
                                    // Runs after the first list has been filtered. Setting
                                    // FilterCustomerId schedules a reload that narrows the list to
                                    // ids starting with the assigned number, and the exact match
                                    // is preselected from the current rows; if none matches,
                                    // SelectedCustomer ignores the null and keeps its value.
                                    if (_customer != null)
                                    {
                                        FilterCustomerId = _customer.CustomerLocationNumber;
                                        SelectedCustomer = this.Customers.FirstOrDefault(x => x.CustomerId == _customer.CustomerLocationNumber);
                                    }
                                });
                    });

            
            
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether changes may be written.
        /// </summary>
        public bool IsWriteable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the current user is a SAP user.
        /// </summary>
        public bool IsSapUser
        {
            get
            {
                return _isSapUser;
            }

            set
            {
                _isSapUser = value;
                RaisePropertyChanged(() => IsSapUser);
            }
        }

        /// <summary>
        /// Gets a value indicating whether a customer may be selected.
        /// </summary>
        public bool SelectEnabled
        {
            get
            {
                // For example, a SAP user in a window opened without write access cannot select;
                // every other combination can.
                return IsWriteable || !IsSapUser;
            }
        }

        /// <summary>
        /// Gets the customer list
        /// </summary>
        public ObservableCollection<LightCustomer> Customers
        {
            get
            {
                // Any first read, whether by a binding, TotalRecords or FilterCustomers, starts an
                // extra ResetCustomers before the current collection is returned, and from then on
                // filter changes schedule reloads.
                if (!_loaded)
                {
                    ResetCustomers();
                    _loaded = true;
                }

                return _customers;
            }

            private set
            {
                _customers = value;
            }
        }

        public override ObservableCollection<LightCustomer> CurrentPage
        {
            get
            {
                // The whole filtered list is the single page; see the page size set in the
                // constructor.
                return this.Customers;
            }
        }

        public override int TotalRecords
        {
            get
            {
                // Counts the filtered rows, since all of them form the one page.
                return this.Customers?.Count ?? 0;
            }
        }


        /// <summary>
        /// When true, filter changes still update IsFiltered and bindings but schedule no reload of
        /// the list.
        /// </summary>
        protected bool FilterResetDisabled { get; set; }

        #region Public Methods
        /// <summary>
        /// Each changed filter restarts the debounce timer, and FilterChangesExist always does, so
        /// a full clear leads to one reload 800 ms after the last setter, not one per filter.
        /// </summary>
        public void ClearFilters()
        {
            FilterCity = null;
            FilterCountry = null;
            FilterCustomerId = null;
            FilterCustomerName = null;
            FilterCustomerName2 = null;
            FilterCustomerName3 = null;
            FilterPostalCode = null;
            FilterStateProvince = null;
            FilterStreetAddress = null;
            FilterStreetAddress2 = null;
            FilterChangesExist = null;
        }

        #endregion
                
        /// <summary>
        /// Builds one predicate per non-empty filter, and FilterCustomers keeps a row only if all
        /// of them hold. Matching is a prefix test after lowercasing both sides, so a city filter
        /// "ber" matches "Berlin" but not "Oberhausen".
        /// </summary>
        protected virtual List<Func<LightCustomer, bool>> GetFilterConditions()
        {
            var conditions = new List<Func<LightCustomer, bool>>();

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterCustomerId))
            {
                // The lambdas read the filter fields when they are evaluated, not when they are
                // added; FilterCustomers evaluates them right away.
                conditions.Add((x) => x.CustomerId.ToLower().StartsWith(_filterCustomerId.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterCustomerName))
            {
                conditions.Add((x) => x.DisplayedName != null && x.DisplayedName.ToLower().StartsWith(_filterCustomerName.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterCustomerName2))
            {
                conditions.Add((x) => x.DisplayedName2 != null && x.DisplayedName2.ToLower().StartsWith(_filterCustomerName2.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterCustomerName3))
            {
                conditions.Add((x) => x.DisplayedName3 != null && x.DisplayedName3.ToLower().StartsWith(_filterCustomerName3.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterStreetAddress))
            {
                conditions.Add((x) => x.DisplayedStreetAddress != null && x.DisplayedStreetAddress.ToLower().StartsWith(_filterStreetAddress.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterStreetAddress2))
            {
                conditions.Add((x) => x.DisplayedStreetAddress2 != null && x.DisplayedStreetAddress2.ToLower().StartsWith(_filterStreetAddress2.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterCity))
            {
                conditions.Add((x) => x.DisplayedCity != null && x.DisplayedCity.ToLower().StartsWith(_filterCity.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterStateProvince))
            {
                conditions.Add((x) => x.DisplayedStateProvince != null && x.DisplayedStateProvince.ToLower().StartsWith(_filterStateProvince.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterPostalCode))
            {
                conditions.Add((x) => x.DisplayedPostalCode != null && x.DisplayedPostalCode.ToLower().StartsWith(_filterPostalCode.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterCountry))
            {
                conditions.Add((x) => x.DisplayedCountry != null && x.DisplayedCountry.ToLower().StartsWith(_filterCountry.ToLower()));
            }

            // Filter criteria is entered and not empty
            if (!string.IsNullOrEmpty(_filterChangesExist))
            {
                // && binds tighter than ||, so a row matches if its ChangesExist starts with the
                // filter, or if the filter starts with a space and the row has no ChangesExist.
                // For example, filter " " keeps rows with null or empty ChangesExist, and filter
                // "y" keeps values starting with y or Y.
                conditions.Add((x) => x.ChangesExist != null && x.ChangesExist.ToLowerInvariant().StartsWith(_filterChangesExist.ToLowerInvariant()) || _filterChangesExist.StartsWith(" ") && string.IsNullOrEmpty(x.ChangesExist));
            }

            return conditions;
        }

        protected void FilterCustomers(IList<LightCustomer> customers)
        {
            var conditions = GetFilterConditions();

            // Refills in place instead of assigning a new collection, and each Add raises a
            // collection change for bound views.
            Customers.Clear();
            // All over an empty condition list is true, so with no filters every fetched customer
            // is copied.
            foreach (var customer in customers.Where(x => conditions.All(c => c(x))))
            {
                Customers.Add(customer);
            }

            RaisePropertyChanged(() => Customers);
            RaisePagedDataChanged();
        }

        private void RaiseCustomersChanged()
        {
            RaisePropertyChanged(() => Customers);
            RaisePropertyChanged(() => SelectedCustomer);
            // IsFiltered depends on the filter fields, so it is re-announced on every filter
            // change.
            RaisePropertyChanged(() => IsFiltered);
            StartResetTimer();
        }

        private void StartResetTimer()
        {
            // Disposing the old timer cancels a pending reload; a tick already queued is dropped
            // by the reference check in FilterTimerTick.
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            // No reload is scheduled before the list has been read once, or while
            // FilterResetDisabled is set.
            if (_loaded && !FilterResetDisabled)
            {
                // This Timer constructor passes the timer itself as the callback state, and
                // FilterTimerTick compares that state with _timer.
                _timer = new Timer(FilterTimerTick);
                // Fires once after 800 ms with no repeat, because -1 is an infinite period. For
                // example, typing "Be" then "Ber" 300 ms apart disposes the first timer, so one
                // reload runs, 800 ms after "Ber".
                _timer.Change(800, -1);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; Invoke moves the work to the UI thread, where _timer is
        /// read and the bound collection is changed.
        /// </summary>
        private void FilterTimerTick(object state)
        {
            Application.Current.Dispatcher.Invoke(() =>
                {
                    // A tick from a timer that has already been replaced no longer equals _timer
                    // and is ignored, so only the latest filter change reloads.
                    if (!ReferenceEquals(state, _timer))
                    {
                        return;
                    }

                    _timer.Dispose();
                    _timer = null;
                    // Refetches the whole list from the server, and the current filters are
                    // applied in its callback.
                    ResetCustomers();
                });
        }

        #endregion

        #region Filter Data

        /// <summary>
        /// Property SelectedCustomer.
        /// </summary>
        public LightCustomer SelectedCustomer
        {
            get
            {
                return _selectedCustomer;
            }

            set
            {
                // A null assignment, such as an unmatched FirstOrDefault, keeps the previous
                // selection but still raises both notifications.
                if (value != null)
                {
                    _selectedCustomer = value;
                }

                RaisePropertyChanged(() => SelectedCustomer);
                // Re-announces the command property because the command's can-execute rule depends
                // on SelectedCustomer.
                RaisePropertyChanged(() => SelectCustomerCommand);
            }
        }

        /// <summary>
        /// Property FilterCustomerId.
        /// </summary>
        public string FilterCustomerId
        {
            get
            {
                return _filterCustomerId;
            }

            set
            {
                // Only a real change reloads; assigning the same value again does nothing.
                if (_filterCustomerId != value)
                {
                    _filterCustomerId = value;

                    RaisePropertyChanged(() => FilterCustomerId);
                    RaiseCustomersChanged();
                }
            }
        }

        /// <summary>
        /// Property FilterCustomerName.
        /// </summary>
        public string FilterCustomerName
        {
            get
            {
                return _filterCustomerName;
            }

            set
            {
                if (_filterCustomerName != value)
                {
                    _filterCustomerName = value;

                    RaisePropertyChanged(() => FilterCustomerName);
                    RaiseCustomersChanged();
                }
            }
        }

        /// <summary>
        /// Property FilterCustomerName2.
        /// </summary>
        public string FilterCustomerName2
        {
            get
            {
                return _filterCustomerName2;
            }

            set
            {
                if (_filterCustomerName2 != value)
                {
                    _filterCustomerName2 = value;

                    RaisePropertyChanged(() => FilterCustomerName2);
                    RaiseCustomersChanged();
                }
            }
        }

        /// <summary>
        /// Property FilterCustomerName3.
        /// </summary>
        public string FilterCustomerName3
        {
            get
            {
                return _filterCustomerName3;
            }

            set
            {
                if (_filterCustomerName3 != value)
                {
                    _filterCustomerName3 = value;

                    RaisePropertyChanged(() => FilterCustomerName3);
                    RaiseCustomersChanged();
                }
            }
        }

        /// <summary>
        /// Property FilterStreetAddress.
        /// </summary>
        public string FilterStreetAddress
        {
            get
            {
                return _filterStreetAddress;
            }

            set
            {
                if (_filterStreetAddress != value)
                {
                    _filterStreetAddress = value;

                    RaisePropertyChanged(() => FilterStreetAddress);
                    RaiseCustomersChanged();
                }
            }
        }

        public string FilterStreetAddress2
        {
            get
            {
                return _filterStreetAddress2;
            }
            set
            {
                if (_filterStreetAddress2 != value)
                {
                    _filterStreetAddress2 = value;

                    RaisePropertyChanged(() => FilterStreetAddress2);
                    RaiseCustomersChanged();
                }
            }
        }

        /// <summary>
        /// Property FilterCity.
        /// </summary>
        public string FilterCity
        {
            get
            {
                return _filterCity;
            }

            set
            {
                if (_filterCity != value)
                {
                    _filterCity = value;

                    RaisePropertyChanged(() => FilterCity);
                    RaiseCustomersChanged();
                }
            }
        }

        /// <summary>
        /// Property FilterStateProvince.
        /// </summary>
        public string FilterStateProvince
        {
            get
            {
                return _filterStateProvince;
            }

            set
            {
                if (_filterStateProvince != value)
                {
                    _filterStateProvince = value;

                    RaisePropertyChanged(() => FilterStateProvince);
                    RaiseCustomersChanged();
                }
            }
        }

        /// <summary>
        /// Property FilterPostalCode.
        /// </summary>
        public string FilterPostalCode
        {
            get
            {
                return _filterPostalCode;
            }

            set
            {
                if (_filterPostalCode != value)
                {
                    _filterPostalCode = value;

                    RaisePropertyChanged(() => FilterPostalCode);
                    RaiseCustomersChanged();
                }
            }
        }

        /// <summary>
        /// Property FilterCountry.
        /// </summary>
        public string FilterCountry
        {
            get
            {
                return _filterCountry;
            }

            set
            {
                if (_filterCountry != value)
                {
                    _filterCountry = value;

                    RaisePropertyChanged(() => FilterCountry);
                    RaiseCustomersChanged();
                }
            }
        }

        
        /// <summary>
        /// Property FilterChangesExist.
        /// </summary>
        public string FilterChangesExist
        {
            get
            {
                return _filterChangesExist;
            }

            set
            {
                // No equality check here: assigning the current value again still raises
                // notifications and restarts the reload timer.
                _filterChangesExist = value;

                RaisePropertyChanged(() => FilterChangesExist);
                RaiseCustomersChanged();
            }
        }

        public bool IsFiltered
        {
            get
            {
                // Any non-empty filter counts, and _loaded plays no part.
                return !string.IsNullOrEmpty(_filterCity) ||
                    !string.IsNullOrEmpty(_filterCountry) ||
                    !string.IsNullOrEmpty(_filterCustomerId) ||
                    !string.IsNullOrEmpty(_filterCustomerName) ||
                    !string.IsNullOrEmpty(_filterCustomerName2) ||
                    !string.IsNullOrEmpty(_filterCustomerName3) ||
                    !string.IsNullOrEmpty(_filterPostalCode) ||
                    !string.IsNullOrEmpty(_filterStateProvince) ||
                    !string.IsNullOrEmpty(_filterStreetAddress) ||
                    !string.IsNullOrEmpty(_filterStreetAddress2) ||
                    !string.IsNullOrEmpty(_filterCountry) ||
                    !string.IsNullOrEmpty(_filterChangesExist);
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the select customer command.
        /// </summary>
        public ICommand SelectCustomerCommand { get; }

        /// <summary>
        /// Gets the exit command.
        /// </summary>
        public ICommand ExitCommand { get; }

        /// <summary>
        /// Gets or sets the customer selected command.
        /// </summary>
        public ICommand CustomerSelectedCommand { get; set; }

        #endregion

        #region ICustomer Area

        /// <summary>
        /// Gets/Sets the <see cref="ICustomer"/> associated to the <see cref="SelectedCustomer"/>
        /// </summary>
        public ICustomer SelectedICustomer { get; set; }

        /// <summary>
        /// Public entry for a reload; the optional callback runs after the list has been filtered
        /// and the view is idle again.
        /// </summary>
        public void LoadFastCustomers(Action callback = null)
        {
            ResetCustomers(callback);
        }

        protected void ResetCustomers(Action callback = null)
        {
            // Paired with SetIdle in ResetCustomersCallback; on a proxy exception the handler
            // closes the window instead, which also calls SetIdle.
            SetBusy();
            // Each load gets a new async proxy over this view model with its own exception
            // handler. BeginCall runs ResetCustomersAction and passes its list, together with the
            // caller's callback, to ResetCustomersCallback.
            var asyncProxy = Proxy.Current.Factory.CreateProxy(this);
            asyncProxy.ExceptionOccurred += AsyncExceptionOccurred;
            asyncProxy.BeginCall(x => x.ResetCustomersAction(), x => ResetCustomersCallback(x, callback));
        }

        private IList<LightCustomer> ResetCustomersAction()
        {
            // Serializes fetches that overlap, such as a timer reload and the initial load, across
            // all instances.
            lock (LockObject)
            {
                var proxy = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
                var customerTable = proxy.Call(x => x.GetFastCustomerList());
                // ToList runs inside the lock, so the table is fully converted before the next
                // fetch starts.
                return customerTable.Rows.Cast<DataRow>().Select(row => new LightCustomer(row)).ToList();
            }
        }

        private void ResetCustomersCallback(IList<LightCustomer> customers, Action callback)
        {
            // Filters are applied locally to the freshly fetched list, not sent to the server.
            FilterCustomers(customers);
            SetIdle();
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Gets an <see cref="ICustomer"/> from the DB, where the CustomerID equals the <see cref="SelectedCustomer"/>.
        /// </summary>
        /// <param name="callback">Callback check that <see cref="ICustomer"/> was retrieved successfully.</param>
        public void LoadICustomer(Action callback)
        {
            // Uses _customerProxy from Initialize; SetIdle comes later, in CloseWindow, when the
            // callback is CloseWindow.
            SetBusy(TranslationDictionary.GetText("WPF_ASSIGNINGCUSTOMERTODEVICE"));
            _customerProxy.BeginCall(
                x => x.GetCustomerByLocationNumber(this.SelectedCustomer.CustomerId),
                customer =>
                {
                    // Stored before the callback, so code that reads SelectedICustomer after the
                    // window closes sees the fetched customer.
                    SelectedICustomer = customer;
                    callback();
                });
        }
        #endregion

        private void CloseWindow()
        {
            // Clears the busy state left by ResetCustomers or LoadICustomer before the window goes
            // away.
            SetIdle();
            WPFWindowManager.Instance.CloseWindow(this);
        }

        #region Event handlers

        private void AsyncExceptionOccurred(object sender, EventArgs<Exception> e)
        {
            // Starts an asynchronous session close without waiting, then logs the error and closes
            // the window; this handles errors from every proxy this class creates.
            Proxy.Current.Factory.CreateProxy<IExtendedSessionProcess>().BeginCall(x => x.CloseSession());
            Logger.Error("Error loading customer list view", e.Argument);
            CloseWindow();
        }

        #endregion

        protected void Initialize(Action callback = null)
        {
            // Create the proxy. This viewmodel is dependent on the 
            // customer process to specify the selection criteria.
            _customerProxy = Proxy.Current.Factory.CreateProxy<ICustomerProcess>();
            // Attached once here; the per-load proxies attach their own handler in ResetCustomers.
            _customerProxy.ExceptionOccurred += AsyncExceptionOccurred;
            // Stays busy until the first load's callback calls SetIdle.
            SetBusy();

            if (callback != null)
            {
                // The constructor passes a callback that starts the first load.
                callback();
            }
        }
    }
}
