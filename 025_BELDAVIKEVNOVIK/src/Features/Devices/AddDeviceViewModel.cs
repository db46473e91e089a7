/*
 * Runs a device-picking dialog for an assignment's ship-to customer, where the user moves devices
 * from a filtered, sorted and paged list into a selection that is handed back as DevicesToAssign.
 * The constructor wires the pipeline: filter edits call the device service, whose cached devices
 * flow through a DynamicData chain into AllDevices. That chain drops devices already in the
 * assignment, sorts by the clicked column and pages by PageParameters. Devices queued in
 * DevicesToAdd pass through AssignDevices, which checks customer ownership first and may ask to
 * move a device's iBase customer. SaveToAssignment then copies the selection out and closes the
 * view.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Customers.Dto;
using BELDAVIK.Devices;
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Extensions;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.Devices.Service;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.EVNOVIK.Core.WPF;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps;
using BELDAVIK.EVNOVIK.Features.IBaseSearch;
using BELDAVIK.EVNOVIK.Features.IBaseSearch.Domain;
using BELDAVIK.EVNOVIK.Features.ServicedDevices;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Helper;
using DSMUtilities;
using DynamicData;
using DynamicData.Binding;
using DynamicData.Operators;
using DynamicData.PLinq;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using MahApps.Metro.IconPacks;
using Microsoft.Practices.ServiceLocation;
using DSMUtilities.Localization;
using GalaSoft.MvvmLight.CommandWpf;
using ICustomer = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.ICustomer;
using ICustomerProcess = VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ICustomerProcess;
using IDevice = VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice;
using IDeviceProcess = VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IDeviceProcess;
using ISalesOrgProcess = VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.ISalesOrgProcess;

namespace BELDAVIK.EVNOVIK.Features.Devices
{
    /// <summary>
    /// Dialog state holds three working lists. DevicesToAdd holds the devices picked from the grid,
    /// SelectedDevices the accepted ones and DevicesToRemove the ones marked for removal from that
    /// selection.
    /// </summary>
    public class AddDeviceViewModel : ViewModel
    {
        #region Readonly vars

        /// <summary>
        /// Proxy kept for the whole dialog and used in AssignDevices to persist devices whose
        /// proposed customer was set.
        /// </summary>
        private readonly IProxy<IDeviceProcess> _deviceProxy;
        private bool _isSapUser;
        private readonly WorkConfirmation _confirmation;
        private readonly ICustomer _customer;
        private readonly IDeviceService _deviceService;
        private readonly ReadOnlyObservableCollection<IDevice> _allDevices;
        private readonly IObservable<IChangeSet<IDevice, long>> _deviceObs;
        private readonly IProxy<ISalesOrgProcess> _salesOrgProcess;
        private IList<string> _AvailableSalesOrgList;
        /// <summary>
        /// Localized "all" entry placed first in AvailableSalesOrgList so a sales-org filter can
        /// show no restriction.
        /// </summary>
        public readonly string FilterAll;

        #endregion

        public bool IsSapUser
        {
            get => _isSapUser;

            set
            {
                if (Equals(_isSapUser, value)) return;
                _isSapUser = value;
                RaisePropertyChanged(nameof(IsSapUser));
            }
        }

        public IList<string> AvailableSalesOrgList
        {
            get => _AvailableSalesOrgList;
            set
            {
                if (ReferenceEquals(_AvailableSalesOrgList, value)) return;
                _AvailableSalesOrgList = value;
                RaisePropertyChanged(nameof(AvailableSalesOrgList));
            }
        }

        private readonly IIBaseSearchModelService _baseSearchModelFactory;
        private readonly ICustomerDownloadService _searchService;
        private bool _isSaved;
        private string _oldCustomerNames;
        private DataGridColumn _sortedColumn;
        private ObservableCollection<IDevice> _devicesToAdd;
        private ObservableCollection<IDevice> _selectedDevices;
        private ObservableCollection<IDevice> _devicesToRemove;
        private IList<IDevice> _devicesToAssign;
        private ICommand _columnSort;
        private ICommand _clearFilter;
        private ICommand _assignDevices;
        private ICommand _removeDevices;
        private ICommand _createNewDevice;
        private ICommand _saveToAssignment;

        #region Properties

        public bool ShowPaging { get; } = true;

        public bool IsSapEnabled { get; } = true;

        public DeviceFilter Filter { get; } = new DeviceFilter();

        public PageParameterData PageParameters { get; } = new PageParameterData(1, 50);

        #endregion

        /// <summary>
        /// The order of steps matters here. The customer must be resolved before the filter gets
        /// its location number, and the working collections must exist before the collection-change
        /// subscription is built on DevicesToAdd.
        /// </summary>
        public AddDeviceViewModel(DevicesStepViewModel devicesVm, bool isSapUser = false)
        {
            Logger = ServiceLocator.Current.GetInstance<Castle.Core.Logging.ILogger>();
            _baseSearchModelFactory = ServiceLocator.Current.GetInstance<IIBaseSearchModelService>();
            _baseSearchModelFactory.IsCustomerSearch = false;
            _searchService = ServiceLocator.Current.GetInstance<ICustomerDownloadService>();

            // Existing download handlers are removed first, so a download success reaches this
            // dialog's handler and not one left by an earlier instance.
            _searchService.ClearDownloadSuccessEventHandlers();
            _searchService.DownloadSucceded += SearchServiceOnDownloadSucceded;

            Title = TranslationSupport.GetText("EVNOVIK_DEVICES_ASSIGN");
            FilterAll = TranslationSupport.GetText("FD_FILTER_ALL_OPTION");

            _deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            _deviceService = ServiceLocator.Current.GetInstance<IDeviceService>();
            _salesOrgProcess = Proxy.Current.Factory.CreateProxy<ISalesOrgProcess>();

            IsSapUser = isSapUser;

            if (IsSapUser)
            {
                // For SAP users the list is built as the FilterAll option followed by the names
                // the service returns for the user's default service provider; non-SAP users keep
                // a null list.
                IList<string> allowedSalesOrgs =
                    _salesOrgProcess.Call(p => p.GetAvailableSalesOrgNamesWithFirstDefault(Utilities.GetUserInformation().DefaultServiceProvider));

                AvailableSalesOrgList = new List<string>(new[] { FilterAll });
                AvailableSalesOrgList.AddRange(allowedSalesOrgs);
            }
      
            _confirmation = devicesVm.Confirmation;

            // The customer is looked up by the ship-to location number. If the lookup yields null,
            // the ship-to data is converted with ToCustomer instead.
            _customer = Proxy.Current.Factory.CreateProxy<ICustomerProcess>()
                .Call(x => x.GetCustomerByLocationNumber(_confirmation.ShipToCustomer.CustomerLocationNumber))
                       ?? _confirmation.ShipToCustomer.ToCustomer();

            // This is a deferred LINQ query, so the device filter below re-reads
            // devicesVm.DeviceVms each time it evaluates a device.
            IEnumerable<IDevice> assignmentDevices = devicesVm.DeviceVms.Where(vm => vm.Device != null).Select(vm => vm.Device);

            SelectedDevices = new ObservableCollection<IDevice>();
            DevicesToAdd = new ObservableCollection<IDevice>();
            DevicesToRemove = new ObservableCollection<IDevice>();
            DevicesToAssign = new List<IDevice>();

            // Set before the filter subscription exists, so this assignment does not start a
            // filter run itself; the explicit FilterDevices call at the end of the constructor
            // loads the first result.
            Filter.CustomerLocationNumber = _customer.CustomerLocationNumber;

            // Filter edits are throttled by 500 ms, so typing several characters causes one
            // service call after the user pauses. IsBusy is cleared in finally, and errors are
            // only logged.
            var filterSubscriber = Filter.WhenAnyPropertyChanged().Throttle(TimeSpan.FromMilliseconds(500))
                                         .Subscribe(async deviceFilter =>
                                         {
                                             IsBusy = true;
                                             try
                                             {
                                                 await _deviceService.FilterDevices(deviceFilter);
                                             }
                                             catch (Exception e)
                                             {
                                                 Logger.Error("Problem when filtering devices", e);
                                             }
                                             finally
                                             {
                                                 IsBusy = false;
                                             }
                                         });


            // Null columns are skipped, so ColumnSort can reset SortedColumn to null without
            // producing a comparer.
            var sortComparer = this.WhenValueChanged(x => x.SortedColumn)
                                   .Where(x => x != null)
                                   .Select(value => new DataGridSortComparer<IDevice>(value.SortDirection, value.SortMemberPath));

            // Each change to CurrentPage or PageSize yields a PageRequest with the latest values
            // of both.
            var pages =
                PageParameters.WhenValueChanged(p => p.CurrentPage)
                              .CombineLatest(
                                  PageParameters.WhenValueChanged(p => p.PageSize),
                                  (page, size) => new PageRequest(page, size));

            // StartWith gives the first page (1, 50) before any property changes.
            // DistinctUntilChanged drops repeated requests, and Sample passes at most the latest
            // request per 200 ms.
            var pager =
                pages.StartWith(new PageRequest(1, 50))
                     .DistinctUntilChanged()
                     .Sample(TimeSpan.FromMilliseconds(200));

            // Cache changes are filtered to devices whose serial number matches none in the
            // assignment, then sorted, paged and marshalled to the dispatcher. PageParameters
            // takes the page response back, and the result is bound into _allDevices, which
            // AllDevices exposes. IsBusy is cleared after each bound change set.
            _deviceObs = _deviceService.All.Connect()
                                       .Catch<IChangeSet<IDevice, long>, Exception>(ExHandler)
                                       .Filter(d => assignmentDevices.All(ad => ad.SerialNumber != d.SerialNumber),
                                               new ParallelisationOptions(ParallelType.Ordered, 5))
                                       .Sort(sortComparer, SortOptimisations.ComparesImmutableValuesOnly, -1)
                                       .Page(pager)
                                       .ObserveOnDispatcher()
                                       .Do(changes => PageParameters.Update(changes.Response))
                                       .Bind(out _allDevices, 25)
                                       .Do(set => IsBusy = false)
                                       .DisposeMany();

            // The pipeline stays idle until something subscribes; this subscription makes it run.
            var obsSubscriber = _deviceObs.Subscribe();

            // Recomputes OldCustomerNames 250 ms after DevicesToAdd stops changing, and only while
            // it holds devices.
            var subscribe =
                DevicesToAdd.CollectionChanges()
                            .Throttle(TimeSpan.FromMilliseconds(250))
                            .Subscribe(count =>
                            {
                                if (DevicesToAdd != null && DevicesToAdd.Any())
                                {
                                    // The comparison ignores case. For customer "Acme" and devices
                                    // owned by "ACME", "Beta" and "Gamma", the result is "Beta,
                                    // Gamma".
                                    OldCustomerNames = string.Join(", ", DevicesToAdd.Where(x => !x.Customer.Name.ToLowerInvariant().Equals(_customer.Name.ToLowerInvariant()))
                                                                                     .Select(x => x.Customer.Name));
                                }
                            });
            

            // Subscriptions are kept in the base Observables collection, which holds them
            // alongside the view model.
            Observables.AddRange(new[] { obsSubscriber, subscribe, filterSubscriber });

            // Initial load with the customer's location number, since the filter subscription only
            // reacts to later property changes.
            _deviceService.FilterDevices(Filter);
        }

        /// <summary>
        /// Handles a finished download by fetching the device for the downloaded customer and
        /// serial number and passing it straight to AssignDevices; nothing happens if the lookup
        /// returns null.
        /// </summary>
        private void SearchServiceOnDownloadSucceded(object sender, DownloadEventArgs downloadEventArgs)
        {
            IDevice device = Proxy.Current.Factory.CreateProxy<IDeviceProcess>().Call(g => g.GetDeviceByCustomerAndAnySerialNumber(downloadEventArgs.CustomerLo, downloadEventArgs.SerialNumber));

            if (device == null)
                return;

            // The serial number is set and the customer location cleared, so the throttled filter
            // run shows the device regardless of its owner.
            Filter.SerialNumber = device.SerialNumber;
            Filter.CustomerLocationNumber = string.Empty;
            DevicesToAdd.Add(device);
            // Runs the same checks as a manual assignment, so an iBase prompt or error message can
            // appear for the downloaded device.
            AssignDevices.Execute(null);
        }

        #region Properties     

        public bool IsSaved
        {
            get => _isSaved;
            set
            {
                if (Equals(_isSaved, value)) return;
                _isSaved = value;
                RaisePropertyChanged(nameof(IsSaved));
            }
        }

        public string CustomerName => _customer.Name;

        public string OldCustomerNames
        {
            get => _oldCustomerNames;
            set
            {
                if (string.Equals(_oldCustomerNames, value)) return;
                _oldCustomerNames = value;
                RaisePropertyChanged(nameof(OldCustomerNames));
            }
        }
        /// <summary>
        /// True when any queued device shows a location number other than the dialog customer's.
        /// </summary>
        public bool IsCustomerDifferent => DevicesToAdd != null && DevicesToAdd.Any(d => d.DisplayedCustomerLocationNumber != _customer.CustomerLocationNumber);

        public bool HasProposedCustomer => DevicesToAdd?.Any(d => d.ProposedCustomer != null) ?? false;

        public bool HasProposedSerialNumber => DevicesToAdd?.Any(d => !string.IsNullOrEmpty(d.ProposedSerialNumber)) ?? false;

        /// <summary>
        /// Fetches the customer's devices and compares their serial numbers with the queued devices
        /// through a PropertyComparer on "SerialNumber"; val is set inside the ContinueWith
        /// callback.
        /// </summary>
        public bool IsSerialNumberTaken
        {
            get
            {
                bool val = false;

                if (DevicesToAdd != null && DevicesToAdd.Any())
                    _deviceService.GetDevicesByCustomer(_customer.CustomerLocationNumber).ContinueWith(
                        t =>
                        {
                            IList<IDevice> allDevs = t.Result;
                            val = allDevs.AsParallel().Any(x => DevicesToAdd.Contains(x, new PropertyComparer<IDevice>("SerialNumber")));
                        });
                return val;
            }
        }

        /// <summary>
        /// Change the device's iBase customer id only, if:
        /// - The selected device belongs to a different customer
        /// - The selected device has no proposed customer
        /// - The selected device has no proposed serial number
        /// - The desired serial number is not currently in use by someone else
        /// - The selected device is not an OOT device (as the device has its own customer location number)
        /// </summary>
        /// <returns>true, if all conditions are meet</returns>
        public bool RequiresIBaseChange => IsCustomerDifferent && !HasProposedCustomer && !IsSerialNumberTaken && !HasProposedSerialNumber && !_confirmation.IsOutOfTerritory;

        /// <summary>
        /// Uses the default equality of IDevice, so a device counts as already selected only if it
        /// equals an item in SelectedDevices.
        /// </summary>
        public bool IsDeviceAlreadySelected => SelectedDevices != null && DevicesToAdd != null &&
                                               SelectedDevices.Intersect(DevicesToAdd).Any();

        /// <summary>
        /// Bound to the grid's sorted column. Each new value feeds the sort comparer in the
        /// constructor's pipeline.
        /// </summary>
        public DataGridColumn SortedColumn
        {
            get => _sortedColumn;
            set
            {
                if (Equals(_sortedColumn, value)) return;
                _sortedColumn = value;
                RaisePropertyChanged(nameof(SortedColumn));
            }
        }

        /// <summary>
        /// Read-only view of the current page produced by the device pipeline.
        /// </summary>
        public ReadOnlyObservableCollection<IDevice> AllDevices => _allDevices;

        /// <summary>
        /// The listed derived properties are re-announced only when the collection instance is
        /// replaced; adding or removing items does not raise them from here.
        /// </summary>
        public ObservableCollection<IDevice> DevicesToAdd
        {
            get => _devicesToAdd;
            set
            {
                if (Equals(_devicesToAdd, value)) return;
                _devicesToAdd = value;
                RaisePropertyChanged(nameof(IsCustomerDifferent));
                RaisePropertyChanged(nameof(RequiresIBaseChange));
                RaisePropertyChanged(nameof(HasProposedCustomer));
                RaisePropertyChanged(nameof(HasProposedSerialNumber));
                RaisePropertyChanged(nameof(IsSerialNumberTaken));
                RaisePropertyChanged(nameof(IsDeviceAlreadySelected));
                RaisePropertyChanged(nameof(AssignDevices));
                RaisePropertyChanged(nameof(DevicesToAdd));
            }
        }
        public ObservableCollection<IDevice> SelectedDevices
        {
            get => _selectedDevices;
            set
            {
                if (Equals(_selectedDevices, value)) return;
                _selectedDevices = value;
                RaisePropertyChanged(nameof(IsDeviceAlreadySelected));
                RaisePropertyChanged(nameof(RemoveDevices));
                RaisePropertyChanged(nameof(CreateNewDevice));
                RaisePropertyChanged(nameof(SaveToAssignment));
                RaisePropertyChanged(nameof(SelectedDevices));
            }
        }
        public ObservableCollection<IDevice> DevicesToRemove
        {
            get => _devicesToRemove;
            set
            {
                if (Equals(_devicesToRemove, value)) return;
                _devicesToRemove = value;
                RaisePropertyChanged(nameof(RemoveDevices));
                RaisePropertyChanged(nameof(DevicesToRemove));
            }
        }
        public IList<IDevice> DevicesToAssign
        {
            get => _devicesToAssign;
            set
            {
                if (Equals(_devicesToAssign, value)) return;
                _devicesToAssign = value;
                RaisePropertyChanged(nameof(SaveToAssignment));
                RaisePropertyChanged(nameof(DevicesToAssign));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Setting null before the clicked column makes WhenValueChanged fire even when the same
        /// column is clicked again, so a changed sort direction still produces a new comparer.
        /// </summary>
        public ICommand ColumnSort => _columnSort ?? (_columnSort = new RelayCommand<DataGridSortingEventArgs>(args =>
        {
            SortedColumn = null;
            SortedColumn = args.Column;
        }));

        /// <summary>
        /// Resetting the filter raises its property changes, which trigger the throttled
        /// FilterDevices call.
        /// </summary>
        public ICommand ClearFilter => _clearFilter ?? (_clearFilter = new RelayCommand(() => { Filter.Reset(); }));

        /// <summary>
        /// Checks run in a fixed order and the first match decides. Already-selected devices give
        /// an error, out-of-territory devices are accepted as they are, and an iBase change asks
        /// for confirmation. Other customer mismatches show the first blocking reason, and all
        /// remaining cases are accepted. The command is enabled only while DevicesToAdd has items.
        /// </summary>
        public ICommand AssignDevices =>
            _assignDevices ?? (_assignDevices = new RelayCommand(
                async () =>
                {
                    if (IsDeviceAlreadySelected)
                    {
                        await AlertManager.Instance.DisplayErrorMessage(TranslationDictionary.GetText("EVNOVIK_DEVICES_ALREADY_SELECTED"),
                            TranslationDictionary.GetText("MSGBOX_HEADER_ERROR"), AlertAction.OK, "AddDeviceDialog", rootDialogKey: "RootDialog");
                    }
                    else if (_confirmation.IsOutOfTerritory)
                    {
                        // For out-of-territory confirmations no ownership checks apply; every
                        // queued device goes straight into the selection.
                        DevicesToAdd.ForEach(d => SelectedDevices.Add(d));
                    }
                    else if (RequiresIBaseChange)
                    {
                        // If the user answers No, no device is added, and the queue is still
                        // cleared below.
                        if (await AlertManager.Instance.DisplayTemplate(this, "DeviceWarningTemplate", Colors.Orange, PackIconFontAwesomeKind.ExclamationTriangleSolid,
                                TranslationDictionary.GetText("EVNOVIK_DEVICES_IBASE_CHANGE_TITLE"), AlertAction.YesNo, "AddDeviceDialog"))
                        {
                            // Change the devices' iBase customer id in EVNOVIK DB
                            DevicesToAdd.Where(d => d.DisplayedCustomerLocationNumber != _customer.CustomerLocationNumber).ForEach(d =>
                            {
                                // Only devices whose displayed location differs from the dialog
                                // customer are handled in this branch. Each gets the customer as
                                // its proposed customer, is saved through the proxy and is then
                                // added to the selection.
                                d.ProposedCustomer = _customer;
                                _deviceProxy.Call(x => x.AddUpdateDevice(d, true));
                                SelectedDevices.Add(d);
                            });
                        }
                    }
                    else if (IsCustomerDifferent)
                    {
                        // Only one message is shown, chosen in this order: proposed customer,
                        // proposed serial number, serial number taken. If none applies, the
                        // devices are neither added nor reported.
                        if (HasProposedCustomer)
                            await AlertManager.Instance.DisplayErrorMessage(
                                TranslationDictionary.GetText("EVNOVIK_DEVICES_PROPOSED_CUSTOMER"), TranslationDictionary.GetText("MSGBOX_HEADER_ERROR"),
                                AlertAction.OK, "AddDeviceDialog", rootDialogKey: "RootDialog");
                        else if (HasProposedSerialNumber)
                            await AlertManager.Instance.DisplayErrorMessage(
                                TranslationDictionary.GetText("EVNOVIK_DEVICES_PROPOSED_SERIAL"), TranslationDictionary.GetText("MSGBOX_HEADER_ERROR"), AlertAction.OK,
                                "AddDeviceDialog", rootDialogKey: "RootDialog");
                        else if (IsSerialNumberTaken)
                            await AlertManager.Instance.DisplayErrorMessage(
                                TranslationDictionary.GetText("EVNOVIK_DEVICES_DUPLICATE_SERIAL"), TranslationDictionary.GetText("MSGBOX_HEADER_ERROR"),
                                AlertAction.OK, "AddDeviceDialog", rootDialogKey: "RootDialog");
                    }
                    else
                    {
                        DevicesToAdd.ForEach(d => SelectedDevices.Add(d));
                    }

                    // The queue is emptied after every branch, including the error and declined
                    // ones, so the user must pick the devices again.
                    DevicesToAdd.Clear();
                }, () => DevicesToAdd != null && DevicesToAdd.Any()));
        public ICommand RemoveDevices =>
            _removeDevices ?? (_removeDevices = new RelayCommand(() =>
            {
                // Iterates over a copy, so removing items from SelectedDevices cannot invalidate
                // the enumeration if DevicesToRemove shares or tracks those items.
                DevicesToRemove.ToList().ForEach(d => { SelectedDevices.Remove(d); });
                RaisePropertyChanged(() => DevicesToRemove);
                RaisePropertyChanged(() => SelectedDevices);
            }, () => DevicesToRemove != null && DevicesToRemove.Any()));

        /// <summary>
        /// Opens the edit-device dialog for the current customer, passing its out-of-territory flag
        /// and sales org. ShowDialogWindow is followed directly by the Saved check, and a saved
        /// device is cached and added to the selection.
        /// </summary>
        public ICommand CreateNewDevice =>
            _createNewDevice ?? (_createNewDevice = new RelayCommand(() =>
            {
                DeviceViewModel vm = new DeviceViewModel(_customer, _confirmation.IsOutOfTerritory, _confirmation.SalesOrg);
                WPFWindowManager.Instance.ShowDialogWindow(DevicesViewList.EditDevice, vm, this);
                if (vm.Saved)
                {
                    // Putting the device into the service cache makes it flow through the device
                    // pipeline like any loaded device.
                    _deviceService.AddOrUpdateDeviceToCache(vm.SavedDevice);
                    SelectedDevices.Add(vm.SavedDevice);
                    RaisePropertyChanged(() => SelectedDevices);
                    vm.Dispose();
                }
            }));

        /// <summary>
        /// Appends the selection to DevicesToAssign rather than replacing it, and sets IsSaved so
        /// the caller can tell a save from a plain close. It is enabled only when the selection is
        /// non-empty.
        /// </summary>
        public ICommand SaveToAssignment =>
            _saveToAssignment ?? (_saveToAssignment = new RelayCommand(() =>
            {
                SelectedDevices.ForEach(d => DevicesToAssign.Add(d));
                IsSaved = true;
                CloseView.Execute(null);
            }, () => SelectedDevices.Any()));

        #endregion
        #region Helpers

        /// <summary>
        /// When the pipeline fails, the error is logged and the device source is connected again, so
        /// the existing filter, sort, paging and binding stages keep receiving changes.
        /// </summary>
        private IObservable<IChangeSet<IDevice, long>> ExHandler(Exception e)
        {
            Logger.Error("Error on filtering/paging devices", e);
            // The reconnected source carries the same Catch, so each later failure is handled
            // again in the same way.
            return _deviceService.All.Connect()
                                 .Catch<IChangeSet<IDevice, long>, Exception>(ExHandler);
        }


        #endregion

        #region IBase

        /// <summary>
        /// Visibility of the iBase search button comes from the shared search model service, which
        /// the constructor set to device search mode.
        /// </summary>
        public bool ShowIBaseSearchButton => _baseSearchModelFactory.CanSearchIBase();

        public ICommand IBaseSearchCommand => _baseSearchModelFactory.ShowIBaseSearchCommand;
        #endregion
        /// <summary>
        /// Cleanup runs after the base unload handling once the view leaves the visual tree.
        /// </summary>
        protected override void OnViewUnloaded()
        {
            base.OnViewUnloaded();
            Cleanup();
        }
    }
}
