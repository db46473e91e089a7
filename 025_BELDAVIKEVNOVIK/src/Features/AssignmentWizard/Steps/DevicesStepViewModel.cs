/*
 * View model for the devices step of the assignment wizard. A background task turns the
 * confirmation's devices into per-device view models (DeviceVms). Each one is mirrored as a
 * lightweight row in ServicedDevices, and that collection backs the filtered, selectable grid view
 * VisibleDevices. Rx subscriptions kept in Observables keep the counts, the selection pair
 * (SelectedServicedDevice and SelectedDeviceVm) and the read-only flag in step. Commands open
 * dialogs for adding, editing, history, linked devices, service tools and service documents. Their
 * results are written back into DeviceVms, the rows and Confirmation.Devices, and
 * Confirmation.IsChanged is set.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using AutoMapper;
using DynamicData;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.EVNOVIK.Features.Contact;
using BELDAVIK.EVNOVIK.Features.Devices;
using BELDAVIK.EVNOVIK.Features.ServiceToolsLaunchBar;
using BELDAVIK.EVNOVIK.Features.ServicedDevices;
using BELDAVIK.EVNOVIK.Features.SparePartsOrder;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Messages;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Attributes;
using BELDAVIK.WPF.Core.Common;
using BELDAVIK.WPF.Theme.Mahapps;
using BELDAVIK.Devices;
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.Devices.Features.History;
using BELDAVIK.Devices.Features.LinkedDevices;
using BELDAVIK.Devices.Features.List;
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.Devices.Service;
using DSMServiceDocuments.View;
using DSMServiceDocuments.ViewModel;
using DSMUtilities;
using DSMUtilities.Localization;
using DSMUtilities.Models;
using DSMUtilities.ServiceTool;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using MahApps.Metro.Controls;
using MahApps.Metro.SimpleChildWindow;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps
{
    /// <summary>
    /// Passes itself to every ServicedDeviceViewModel it creates, so per-device views reach this
    /// step's commands and contract-flyout members through IHasDeviceActions. The constructor must
    /// create the collections before InitCommands and SubscribeToChanges, since the subscriptions
    /// attach to the DeviceVms instance present at that moment.
    /// </summary>
    public class DevicesStepViewModel : WizardStepViewModel, IHasDeviceActions
    {
        /// <summary>
        /// Registered with BindingOperations.EnableCollectionSynchronization for ServicedDevices,
        /// so WPF takes this lock when it reads that collection while rows are added from the
        /// loading task's thread.
        /// </summary>
        private readonly object _deviceVmsLock = new object();
        /// <summary>
        /// Always true; it is handed to AddDeviceViewModel when the add-device dialog is built.
        /// </summary>
        public bool IsSap { get; } = true;

        public DevicesStepViewModel(AssignmentWizardViewModel wizard)
        {
            // Set first so the permanent DeviceVms subscription, filtered on !IsLoadingAsync,
            // ignores the bulk load. The temporary subscription below handles those additions
            // instead.
            IsLoadingAsync = true;
            // Resolved once through the service locator and used by ExecAddDevice to filter
            // devices before the add dialog opens.
            _deviceService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IDeviceService>();
            Title = TranslationSupport.GetText("EVNOVIK_DEVICES");
            _wizard = wizard;

            // Taken from the wizard, so Confirmation.Devices and Confirmation.IsChanged, which
            // this step updates, are the ones the wizard sees.
            Confirmation = wizard.Confirmation;
            DeviceVms = new ObservableCollection<ServicedDeviceViewModel>();
            ServicedDevices = new ObservableCollection<LightServicedDevice>();
            InitCommands();
            SubscribeToChanges();
            // The view wraps the light rows, not DeviceVms, so FilterDevices receives
            // LightServicedDevice items and the grid selection is a LightServicedDevice.
            VisibleDevices = CollectionViewSource.GetDefaultView(ServicedDevices);
            VisibleDevices.Filter = FilterDevices;
            // Must follow creation of ServicedDevices, because rows are added to it from the
            // thread-pool task started below.
            BindingOperations.EnableCollectionSynchronization(ServicedDevices, _deviceVmsLock);
            {
                // Temporary subscription for the loading phase. Every Add to DeviceVms raises one
                // change, and the handler reads only NewItems[0], turning it into a new row. It
                // then recounts the devices that are not AlreadyCompleted.
                var tmpObs = DeviceVms.CollectionChanges().Subscribe(data =>
                {
                    ServicedDevices?.Add(new LightServicedDevice(data.NewItems[0].ServicedDevice));
                    // Example: with 5 device view models, 2 of them AlreadyCompleted,
                    // TotalDevicesCount becomes 3.
                    TotalDevicesCount = DeviceVms?.Count(d => d.Status != DeviceLevelStatus.AlreadyCompleted) ?? 0;
                });

                // Builds the device view models off the UI thread, in descending serial-number
                // order. A serial "B200" is therefore added, and shown, before "A100".
                Task.Run(() =>
                {
                    try
                    {
                        Confirmation.Devices.OrderByDescending(d => d.Details.SerialNumber)
                                    .ForEach(sd =>
                                                {
                                                    DeviceVms.Add(new ServicedDeviceViewModel(sd, this));
                                                });
                    }
                    catch (Exception ex)
                    {
                        // On a loading failure the error is logged, the busy flag cleared and a
                        // message shown. The continuation below still runs, so the loading state
                        // still ends.
                        Logger.Error(ex.ToString());
                        IsBusy = false;
                        WPFMessageManager.Instance.DisplayMessage(this
                            , "Unexpected error when loading the devices.");
                    }
                })
                    .ConfigureAwait(true) // come back onto the UI thread
                    .GetAwaiter()
                    .OnCompleted(() =>
                     {
                         // Scroll to the first line..
                         VisibleDevices.MoveCurrentToFirst();
                         // Setting IsReadOnly fires the IsReadOnly subscription, which pushes the
                         // flag into every device view model and its sub view models. A confirmed
                         // wizard therefore opens with all devices locked.
                         IsReadOnly = _wizard.IsConfirmed;
                         // Recounted after loading, because the temporary subscription may lag
                         // behind the final set. ServicedDevicesCount counts only devices whose
                         // status is Valid.
                         TotalDevicesCount = DeviceVms.Count(d => d.Status != DeviceLevelStatus.AlreadyCompleted);
                         ServicedDevicesCount = DeviceVms.Count(d => d.Status == DeviceLevelStatus.Valid
                                                                     && d.Status != DeviceLevelStatus.AlreadyCompleted);
                         // From here on the permanent DeviceVms subscription handles additions,
                         // for example those from ExecAddDevice.
                         IsLoadingAsync = false;
                         // Marks the freshly loaded confirmation as unchanged. ExecAddDevice and
                         // ExecEditDevice set the flag back to true after real edits.
                         Confirmation.IsChanged = false;
                         this.InitValidation();
                         // Disposed once loading is done, so later additions go only through the
                         // permanent subscription, which matches existing rows by serial number
                         // before adding.
                         tmpObs.Dispose();
                     });
            }
        }

        /// <summary>
        /// Wires the step's reactive rules. Every subscription is added to the Observables list so
        /// it lives as long as the step. Several handlers hop to the task pool or the dispatcher,
        /// so their effects arrive after the triggering change, not inside it.
        /// </summary>
        private void SubscribeToChanges()
        {
            // When the grid row changes, the contract flyout of the previously selected device is
            // closed, and the matching device view model is looked up on the task pool.
            Observables.Add(this.OnPropertyChanges(x => x.SelectedServicedDevice).ObserveOn(TaskPoolScheduler.Default).Subscribe(servicedDevice =>
            {
                if (SelectedDeviceVm != null)
                {
                    SelectedDeviceVm.DevicesVm.IsContractFlyoutVisible = false;
                }

                // Rows and view models are paired by serial number. If two devices shared a
                // serial, the first view model in DeviceVms would be chosen. An empty visible list
                // yields no selected view model.
                SelectedDeviceVm = !VisibleDevices.IsEmpty ? DeviceVms.FirstOrDefault(d => d.ServicedDevice.Details.SerialNumber == SelectedServicedDevice.Details.SerialNumber) : null;
            }));

            // Permanent add handler, active only after loading and run on the dispatcher. A device
            // whose serial has no row gets a new row. An existing row gets its status and details
            // replaced when the status differs or the details are a different object. This happens
            // even when the values are equal, because ReferenceEquals compares identity.
            Observables.Add(this.DeviceVms.CollectionChanges().Where(x => !IsLoadingAsync).ObserveOnDispatcher().Subscribe(data =>
            {
                try
                {
                    // Only the first new item is read, matching the single-item Add calls made by
                    // this class.
                    var servicedDeviceToAdd = data.NewItems[0].ServicedDevice;
                    var lightServicedDevice = ServicedDevices.FirstOrDefault(s => s.Details.SerialNumber == servicedDeviceToAdd.Details.SerialNumber);
                    if (lightServicedDevice == null)
                    {
                        // Reached, for example, when ExecAddDevice adds a device and
                        // AutoAddService found zero or several services, so no row was created
                        // yet.
                        ServicedDevices.Add(new LightServicedDevice(servicedDeviceToAdd));
                    }
                    else if (lightServicedDevice.Status != servicedDeviceToAdd.Status || !ReferenceEquals(lightServicedDevice.Details, servicedDeviceToAdd.Details))
                    {
                        // Reached when AutoAddService already created the row. The row is then
                        // brought up to date with the view model's serviced device.
                        lightServicedDevice.Status = servicedDeviceToAdd.Status;
                        lightServicedDevice.Details = servicedDeviceToAdd.Details;
                    }

                }
                catch (Exception ex)
                {
                    Logger.Error("Unexpected error when adding a new serviced device to the device tab.", ex);
                }
            }));
            // Reacts to a device view model's Status change. Only notifications whose Action is
            // Replace pass. The handler runs on the dispatcher and recounts valid devices, copies
            // the selected view model's status onto the selected row, and re-raises IsValid.
            Observables.Add(this.DeviceVms.OnCollectionItemPropertyChange(d => d.Status).ObserveOn(TaskPoolScheduler.Default).Where(p=> p.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
                                                               .DistinctUntilChanged()
                                                               .ObserveOnDispatcher()
                                                               .Subscribe(data =>
                                                                {
                                                                    // The null-conditional gives null only when
                                                                    // DeviceVms is null, in which case the previous
                                                                    // count is kept.
                                                                    var validCount = DeviceVms?.Count(d => d.Status == DeviceLevelStatus.Valid
                                                                                                           && d.Status != DeviceLevelStatus.AlreadyCompleted);
                                                                    if (validCount.HasValue)
                                                                    {
                                                                        ServicedDevicesCount = validCount.Value;
                                                                    }

                                                                    if (SelectedServicedDevice != null
                                                                        && SelectedDeviceVm != null)
                                                                    {
                                                                        // Keeps the grid row's status in step with the
                                                                        // edited device, because the rows are separate
                                                                        // objects from the view models.
                                                                        SelectedServicedDevice.Status = SelectedDeviceVm.Status;
                                                                    }
                                                                    RaisePropertyChanged(() => IsValid);
                                                                }));
            // Propagates read-only mode to each device view model and to its services, spare
            // parts, legal-for-trade and break-fix view models. DistinctUntilChanged skips
            // repeated values, so setting the same flag twice does no work.
            Observables.Add(this.OnPropertyChanges(d => d.IsReadOnly).ObserveOn(TaskPoolScheduler.Default).DistinctUntilChanged().Subscribe(value =>
            {
                DeviceVms.ForEach(vm =>
                {
                    vm.IsReadOnly = value;
                    vm.ServicesVm.IsReadOnly = value;
                    vm.SparePartsVm.IsReadOnly = value;
                    vm.LegalForTradeVm.IsReadOnly = value;
                    vm.BreakFixDetailVm.IsReadOnly = value;
                });
            }));
            // Every filter setter raises a change for IsFilteredByColumn. The throttle waits 500
            // ms after the last one, so typing "AB1" quickly gives one refresh instead of three.
            // The view then returns to the first row.
            Observables.Add(this.OnPropertyChanges(d => d.IsFilteredByColumn)
                                        .Throttle(TimeSpan.FromMilliseconds(500))
                                        .ObserveOnDispatcher()
                                        .Subscribe(value =>
                                        {
                                            VisibleDevices.Refresh();
                                            // Scroll to the first line..
                                            VisibleDevices.MoveCurrentToFirst();
                                        }));

            // When the selected device changes, its break-fix and legal-for-trade tabs are
            // disabled if the device lacks that data. The first service, in order of description,
            // is then preselected.
            Observables.Add(this.OnPropertyChanges(d => d.SelectedDeviceVm).DistinctUntilChanged().Subscribe(value =>
            {
                if (SelectedDeviceVm != null)
                {
                    SelectedDeviceVm.BreakFixDetailVm.IsDisabled = !SelectedDeviceVm.HasBreakFix;
                    SelectedDeviceVm.LegalForTradeVm.IsDisabled = !SelectedDeviceVm.HasLegalForTrade;
                    if (SelectedDeviceVm.BreakFixDetailVm.IsDisabled)
                    {
                        // Falls back to the first tab so a disabled tab is not left selected.
                        SelectedDeviceVm.TabSelectedIndex = 0;
                    }
                    if (SelectedDeviceVm.LegalForTradeVm.IsDisabled)
                    {
                        SelectedDeviceVm.TabSelectedIndex = 0;
                    }
                    if (SelectedDeviceVm?.ServicesVm?.Services != null & SelectedDeviceVm.ServicedDevice.Services.Count() > 0)
                    {
                        // Example: services described "Repair" and "Calibration" give
                        // "Calibration" as the preselected service.
                        SelectedDeviceVm.ServicesVm.SelectedService = SelectedDeviceVm?.ServicedDevice
                                                                                    ?.Services
                                                                                    ?.OrderBy(s => s.Description).FirstOrDefault();
                    }
                }
            }));
        }

        #region commands
        /// <summary>
        /// Each command property is assigned once by InitCommands. The setter raises a change only
        /// when the reference differs.
        /// </summary>
        public ICommand ShowDeviceHistory
        {
            get => _showDeviceHistory;
            private set
            {
                if (ReferenceEquals(_showDeviceHistory, value)) return;
                _showDeviceHistory = value;
                RaisePropertyChanged();
            }
        }

        public ICommand ShowLinkedDevices
        {
            get => _showLinkedDevices;
            private set
            {
                if (ReferenceEquals(_showLinkedDevices, value)) return;
                _showLinkedDevices = value;
                RaisePropertyChanged();
            }
        }

        // The wizard offers no worksheet printing (AllowPrintWorksheet stays false), so the
        // device actions get a command that is never enabled.
        public ICommand PrintCertificateWorksheet { get; } = new RelayCommand(() => { }, () => false);

        public ICommand ClearFilter
        {
            get => _clearFilter;
            private set
            {
                if (ReferenceEquals(_clearFilter, value)) return;
                _clearFilter = value;
                RaisePropertyChanged();
            }
        }
        public ICommand Refresh
        {
            get => _refresh;
            private set
            {
                if (ReferenceEquals(_refresh, value)) return;
                _refresh = value;
                RaisePropertyChanged();
            }
        }
        #endregion
        #region other props
        /// <summary>
        /// Calls GetUserInformation twice. The result is true only when user information exists and
        /// allows contract sync.
        /// </summary>
        public bool CanSubmitContracts => DSMUtilities.Utilities.GetUserInformation() != null && DSMUtilities.Utilities.GetUserInformation().AllowContractSync;
        #endregion


        /// <summary>
        /// RelayCommand from the WPF flavour of MvvmLight re-queries its can-execute delegate
        /// through CommandManager. Predicates such as CanEditDevice are therefore re-evaluated as
        /// selection and wizard state change.
        /// </summary>
        private void InitCommands()
        {
            ClearFilter = new RelayCommand(ExecClearFilter, CanExecClearFilter);
            ShowLinkedDevices = new RelayCommand(ExecShowLinkedDevices, CanExecShowLinkedDevices);
            ShowDeviceHistory = new RelayCommand(ExecShowDeviceHistory, CanExecShowDeviceHistory);
            LaunchServiceTool = new RelayCommand<ServiceToolsViewModel>(ExecLaunchServiceTool, CanLaunchServiceTool);
            LaunchServiceDocWizard = new RelayCommand(ExecLaunchServiceDocWizard, CanLaunchServiceDocWizard);
            // SearchDocs and Refresh have no can-execute delegate, so they are always enabled.
            SearchDocs = new RelayCommand(ExecSearchDocs);
            AddDevice = new RelayCommand(ExecAddDevice, CanAddDevice);
            EditDevice = new RelayCommand(ExecEditDevice, CanEditDevice);
            Refresh = new RelayCommand(ExecRefresh);
        }

        /// <summary>
        /// Builds the contact passed to the service-document wizard from the summary step's contact
        /// view model. A space goes between names only when a first name exists. "Ana" and "Lee"
        /// give "Ana Lee", while no first name and "Lee" give "Lee".
        /// </summary>
        private DSMUtilities.Models.AssignmentContactData GetAssignmentContactData()
        {
            var sb = new System.Text.StringBuilder(_wizard?.SummaryStep?.ContactViewModel?.ContactFirstName);
            if (!string.IsNullOrWhiteSpace(_wizard?.SummaryStep?.ContactViewModel?.ContactLastName))
            {
                if (sb.Length > 0) sb.Append(" ");
                sb.Append(_wizard?.SummaryStep?.ContactViewModel?.ContactLastName);
            }
            // Positions holds only the checked contact functions, each mapped to its code and
            // function description. Any null link in the wizard chain leaves the field null.
            return new AssignmentContactData
            {
                Email = _wizard?.SummaryStep?.ContactViewModel?.ContactEmail,
                Phone = _wizard?.SummaryStep?.ContactViewModel?.ContactPhone,
                Name = sb.ToString(),
                Positions = _wizard?.SummaryStep?.ContactViewModel?.ContactFunctionsVM
                    ?.Where(f => f.IsChecked)
                    .Select(p => new ContactPosition { Code = p.Code, Name = p?.ContactFunction.Description })
                    .ToList()
            };
        }

        /// <summary>
        /// Called for each device added through ExecAddDevice. With exactly one available service,
        /// the device gets it, its status is recomputed and a row is added and selected right away.
        /// With zero or two services nothing happens here, and the permanent subscription creates
        /// the row.
        /// </summary>
        private void AutoAddService(ServicedDeviceViewModel device)
        {
            //auto add the service if exactly one is available (for a blank assignment, taken from the reference data)
            var availableServices = Confirmation.IsBlank
                ? DSMUtilities.ReferenceData.Instance.ServiceSubTypes.Select(x => x.ToService("1"))
                : Confirmation.AvailableServices;
            if (availableServices.Count() == 1)
            {
                device.ServicesVm.AddServices(availableServices.ToList());
                // Status is recomputed before the row is built, so the new row carries the
                // post-service status.
                device.UpdateDeviceLevelStatus();
                var lightServicedDevice = new LightServicedDevice(device.ServicedDevice);
                ServicedDevices.Add(lightServicedDevice);
                // Selecting the row triggers the selection subscription, which resolves
                // SelectedDeviceVm by serial number.
                SelectedServicedDevice = lightServicedDevice;
            }
        }

        /// <summary>
        /// Returns the running task so callers can await it. Only devices flagged as local-database
        /// devices are reloaded, and the rest are left as they are.
        /// </summary>
        public Task RefreshedServicedDevicesFromDbAsync()
        {
            return Task.Run(() =>
            {
                foreach (var d in DeviceVms)
                {
                    if (d.IsLocalDbDevice)
                    {
                        d.RefreshServicedDeviceFromDb();
                    }
                }
            });
        }


        public bool AllowPrintWorksheet { get; }


        /// <summary>
        /// While true, the permanent DeviceVms add handler is suppressed.
        /// </summary>
        public bool IsLoadingAsync
        {
            get => _isLoadingAsync;
            set
            {
                if (Equals(_isLoadingAsync, value)) return;
                _isLoadingAsync = value;
                RaisePropertyChanged();
            }
        }
        public WorkConfirmation Confirmation { get; }
        /// <summary>
        /// Subscriptions in SubscribeToChanges and the loading code attach to the collection
        /// instance present when they run.
        /// </summary>
        public ObservableCollection<ServicedDeviceViewModel> DeviceVms
        {
            get => _deviceVms;
            set
            {
                if (ReferenceEquals(_deviceVms, value)) return;
                _deviceVms = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// IsValid reads this collection, so replacing it raises IsValid as well. VisibleDevices
        /// keeps wrapping the instance it was created over.
        /// </summary>
        public ObservableCollection<LightServicedDevice> ServicedDevices
        {
            get => _servicedDevices;
            set
            {
                if (ReferenceEquals(_servicedDevices, value)) return;
                _servicedDevices = value;
                RaisePropertyChanged("IsValid");
                RaisePropertyChanged();
            }
        }

        public LightServicedDevice SelectedServicedDevice
        {
            get => _selectedServicedDevice;
            set
            {
                if (ReferenceEquals(_selectedServicedDevice, value)) return;
                _selectedServicedDevice = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// CanUseServiceTools and CanLaunchServiceDoc depend on the selected view model, so both
        /// are re-raised with it.
        /// </summary>
        public ServicedDeviceViewModel SelectedDeviceVm
        {
            get => _selectedDeviceVm;
            set
            {
                if (ReferenceEquals(_selectedDeviceVm, value)) return;
                _selectedDeviceVm = value;
                RaisePropertyChanged("CanUseServiceTools");
                RaisePropertyChanged("CanLaunchServiceDoc");
                RaisePropertyChanged();
            }
        }

        public SparePartOrderFormViewModel SparePartOrderVm
        {
            get => _sparePartOrderVm;
            set
            {
                if (ReferenceEquals(_sparePartOrderVm, value)) return;
                _sparePartOrderVm = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Number of devices with status Valid, updated after loading and on every status change.
        /// </summary>
        public int ServicedDevicesCount
        {
            get => _servicedDevicesCount;
            set
            {
                if (Equals(_servicedDevicesCount, value)) return;
                _servicedDevicesCount = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Number of devices not AlreadyCompleted, updated during loading, after loading and after
        /// adding devices.
        /// </summary>
        public int TotalDevicesCount
        {
            get => _totalDevicesCount;
            set
            {
                if (Equals(_totalDevicesCount, value)) return;
                _totalDevicesCount = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Text sent with the file-distribution message when SearchDocs runs.
        /// </summary>
        public string SearchValue
        {
            get => _searchValue;
            set
            {
                if (String.Equals(_searchValue, value, StringComparison.Ordinal)) return;
                _searchValue = value;
                RaisePropertyChanged();
            }
        }

        public bool IsContractFlyoutVisible
        {
            get => _contractFlyoutVisible;
            set
            {
                if (Equals(_contractFlyoutVisible, value)) return;
                _contractFlyoutVisible = value;
                RaisePropertyChanged();

            }
        }

        #region Service tool stuff

        /// <summary>
        /// Rebuilt on every read. Only tools that are set up, enabled, standalone and not a tool
        /// manager are listed, each in a new ServiceToolsViewModel.
        /// </summary>
        public IList<ServiceToolsViewModel> ServiceToolsCollection
        {
            get
            {
                return DSMUtilities.ServiceTool.ServiceToolPaths.Instance
                                             .GetServiceTools()
                                             .Where(x => x.Setup && x.Enabled && !x.ToolManager && x.IsStandalone)
                                             .Select(x => new ServiceToolsViewModel(x))
                                             .ToList();
            }
        }

        /// <summary>
        /// Service tools need an in-territory confirmation and a selected device that comes from
        /// the local database.
        /// </summary>
        public bool CanUseServiceTools => !Confirmation.IsOutOfTerritory
                                               && SelectedDeviceVm != null
                                               && SelectedDeviceVm.IsLocalDbDevice;

        /// <summary>
        /// The chosen tool does not affect availability; only the selected device and territory do.
        /// </summary>
        private bool CanLaunchServiceTool(ServiceToolsViewModel serviceToolVm)
        {
            return CanUseServiceTools;
        }

        public bool CanLaunchServiceDoc => CanUseServiceTools;

        #endregion

        #region Collection

        /// <summary>
        /// Called by VisibleDevices for each row. Every active filter must pass, and empty filters
        /// are skipped. Items that are not light rows, or whose details are null, always pass.
        /// </summary>
        private bool FilterDevices(object item)
        {
            try
            {
                var servicedDevice = item as LightServicedDevice;
                var serviceDevice = servicedDevice?.Details;
                if (serviceDevice != null)
                {
                    // A null status or All lets every status through. Any other value must equal
                    // the row's status.
                    if (_filterStatus.HasValue && _filterStatus != DeviceLevelStatus.All && _filterStatus != servicedDevice.Status)
                    {
                        return false;
                    }

                    // Text filters are case-insensitive prefix matches. "ab" matches serial
                    // "AB123" but not "XAB1". A row with an empty field fails whenever that
                    // field's filter is set.
                    if (!string.IsNullOrEmpty(FilterSerialNumber))
                    {
                        if (string.IsNullOrEmpty(serviceDevice.SerialNumber)
                        || !serviceDevice.SerialNumber.StartsWith(FilterSerialNumber, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FilterModelName))
                    {
                        if (string.IsNullOrEmpty(serviceDevice.ModelName)
                        || !serviceDevice.ModelName.StartsWith(FilterModelName, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FilterAssetNumber))
                    {
                        if (string.IsNullOrEmpty(serviceDevice.AssetNumber)
                        || !serviceDevice.AssetNumber.StartsWith(FilterAssetNumber, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FilterAlternateAssetNumber))
                    {
                        if (
                            string.IsNullOrEmpty(serviceDevice.AlternateAssetId)
                            || !serviceDevice.AlternateAssetId.StartsWith(FilterAlternateAssetNumber, StringComparison.InvariantCultureIgnoreCase)
                           )
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FilterBuilding))
                    {
                        if (string.IsNullOrEmpty(serviceDevice.Building)
                        || !serviceDevice.Building.StartsWith(FilterBuilding, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FilterFloor))
                    {
                        if (string.IsNullOrEmpty(serviceDevice.Floor)
                        || !serviceDevice.Floor.StartsWith(FilterFloor, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FilterRoom))
                    {
                        if (string.IsNullOrEmpty(serviceDevice.Room)
                        || !serviceDevice.Room.StartsWith(FilterRoom, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FilterSystem))
                    {
                        if (string.IsNullOrEmpty(serviceDevice.SystemName)
                        || !serviceDevice.SystemName.StartsWith(FilterSystem, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }

                    if (!string.IsNullOrEmpty(FilterDepartment))
                    {
                        if (string.IsNullOrEmpty(serviceDevice.DepartmentName)
                        || !serviceDevice.DepartmentName.StartsWith(FilterDepartment, StringComparison.InvariantCultureIgnoreCase))
                        {
                            return false;
                        }
                    }

                    // Compares only day, month and year, so a last-maintenance time later on the
                    // same calendar day still matches. A row without a last-maintenance date is
                    // hidden.
                    if (FilterLastMaintenance != null)
                    {
                        if (
                            serviceDevice.LastMaintenanceDate == null
                            ||
                            (
                             serviceDevice.LastMaintenanceDate != null
                             && (serviceDevice.LastMaintenanceDate.Value.Day != FilterLastMaintenance.Value.Day
                                   || serviceDevice.LastMaintenanceDate.Value.Month != FilterLastMaintenance.Value.Month
                                   || serviceDevice.LastMaintenanceDate.Value.Year != FilterLastMaintenance.Value.Year)
                            )
                        )
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // On any filtering error the error is logged, the user told, and every filter
                // cleared through the command. The row is still shown, so the list does not go
                // blank.
                Logger.Error(ex.ToString());
                IsBusy = false;

                // Notify Client
                WPFMessageManager.Instance.DisplayMessage(this, "Unexpected error when filtering the devices list.");

                ClearFilter.Execute(null);

                return true;  // Show all so that user can fix the issue
            }
        }
        #endregion

        /// <summary>
        /// Whether or not the collection has been filtered in any way.
        /// </summary>
        public bool IsFilteredByColumn => (_filterStatus.HasValue && _filterStatus != DeviceLevelStatus.All) || !String.IsNullOrEmpty(FilterSerialNumber)
                                                 || !String.IsNullOrEmpty(FilterModelName)
                                                 || !String.IsNullOrEmpty(FilterAssetNumber)
                                                 || !String.IsNullOrEmpty(FilterAlternateAssetNumber)
                                                 || !String.IsNullOrEmpty(FilterBuilding)
                                                 || !String.IsNullOrEmpty(FilterFloor)
                                                 || !String.IsNullOrEmpty(FilterRoom)
                                                 || !string.IsNullOrEmpty(FilterSystem)
                                                 || !string.IsNullOrEmpty(FilterDepartment)
                                                 || FilterLastMaintenance != null;

        /// <summary>
        /// Filtered, current-item-aware view over ServicedDevices; its Filter is FilterDevices.
        /// </summary>
        public ICollectionView VisibleDevices { get; }
        private bool _isLoadingAsync;
        private ObservableCollection<ServicedDeviceViewModel> _deviceVms;
        private ObservableCollection<LightServicedDevice> _servicedDevices;
        private LightServicedDevice _selectedServicedDevice;
        private ServicedDeviceViewModel _selectedDeviceVm;
        private SparePartOrderFormViewModel _sparePartOrderVm;
        private int _servicedDevicesCount;
        private int _totalDevicesCount;
        private string _searchValue;
        private bool _contractFlyoutVisible;

        #region column filtering properties

        /// <summary>
        /// A null assignment is stored as DeviceLevelStatus.All, so the getter then returns All.
        /// Both this value and IsFilteredByColumn are raised, which feeds the throttled refresh.
        /// </summary>
        [FilterProperty]
        public DeviceLevelStatus? FilterStatus
        {
            get => _filterStatus;
            set
            {
                if (Equals(_filterStatus, value)) return;
                _filterStatus = value ?? DeviceLevelStatus.All;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Compared ordinally, so changing only the case ("ab" to "AB") counts as a change and
        /// refreshes the view, although FilterDevices matches case-insensitively and shows the same
        /// rows.
        /// </summary>
        [FilterProperty]
        public string FilterSerialNumber
        {
            get => _filterSerialNumber;
            set
            {
                if (String.Equals(_filterSerialNumber, value, StringComparison.Ordinal)) return;
                _filterSerialNumber = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        [FilterProperty]
        public string FilterAssetNumber
        {
            get => _filterAssetNumber;
            set
            {
                if (String.Equals(_filterAssetNumber, value, StringComparison.Ordinal)) return;
                _filterAssetNumber = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        [FilterProperty]
        public string FilterAlternateAssetNumber
        {
            get => _filterAlternateAssetNumber;
            set
            {
                if (String.Equals(_filterAlternateAssetNumber, value, StringComparison.Ordinal)) return;
                _filterAlternateAssetNumber = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        [FilterProperty]
        public string FilterModelName
        {
            get => _filterModelName;
            set
            {
                if (String.Equals(_filterModelName, value, StringComparison.Ordinal)) return;
                _filterModelName = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        [FilterProperty]
        public string FilterBuilding
        {
            get => _filterBuilding;
            set
            {
                if (String.Equals(_filterBuilding, value, StringComparison.Ordinal)) return;
                _filterBuilding = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        [FilterProperty]
        public string FilterFloor
        {
            get => _filterFloor;
            set
            {
                if (String.Equals(_filterFloor, value, StringComparison.Ordinal)) return;
                _filterFloor = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        [FilterProperty]
        public string FilterRoom
        {
            get => _filterRoom;
            set
            {
                if (String.Equals(_filterRoom, value, StringComparison.Ordinal)) return;
                _filterRoom = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        [FilterProperty]
        public string FilterSystem
        {
            get => _filterSystem;
            set
            {
                if (String.Equals(_filterSystem, value, StringComparison.Ordinal)) return;
                _filterSystem = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        [FilterProperty]
        public string FilterDepartment
        {
            get => _filterDepartment;
            set
            {
                if (String.Equals(_filterDepartment, value, StringComparison.Ordinal)) return;
                _filterDepartment = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Only the calendar date of this value matters to FilterDevices; its time of day is
        /// ignored.
        /// </summary>
        [FilterProperty]
        public DateTime? FilterLastMaintenance
        {
            get => _filterLastMaintenance;
            set
            {
                if (Equals(_filterLastMaintenance, value)) return;
                _filterLastMaintenance = value;
                RaisePropertyChanged("IsFilteredByColumn");
                RaisePropertyChanged();
            }
        }

        #endregion

        #region Devices Operations

        /// <summary>
        /// Backing fields for the [FilterProperty] properties. ExecClearFilter resets them through
        /// those properties, so each reset raises its change notifications.
        /// </summary>
        private DeviceLevelStatus? _filterStatus;
        private string _filterSerialNumber;
        private string _filterAssetNumber;
        private string _filterAlternateAssetNumber;
        private string _filterModelName;
        private string _filterBuilding;
        private string _filterFloor;
        private string _filterRoom;
        private string _filterSystem;
        private string _filterDepartment;
        private DateTime? _filterLastMaintenance;
        /// <summary>
        /// Owning wizard. It supplies the confirmed state, the assignment identifiers and the
        /// summary-step contact, and its busy flag is used while adding devices.
        /// </summary>
        private readonly AssignmentWizardViewModel _wizard;

        /// <summary>
        /// Relies on the [FilterProperty] marks on the filter properties to find what to reset.
        /// </summary>
        private void ExecClearFilter()
        {
            FilterPropertyAttribute.ClearAttachedAttributes(this);
        }

        /// <summary>
        /// Enabled only while some column filter is active, using the same checks as
        /// IsFilteredByColumn.
        /// </summary>
        private bool CanExecClearFilter()
        {
            return IsFilteredByColumn;
        }

        private readonly IDeviceService _deviceService;
        private ICommand _showDeviceHistory;
        private ICommand _showLinkedDevices;
        private ICommand _clearFilter;
        private ICommand _refresh;
        private ICommand _launchServiceTool;
        private ICommand _launchServiceDocWizard;
        private ICommand _searchDocs;
        private ICommand _addDevice;
        private ICommand _editDevice;

        /// <summary>
        /// Shows linked devices in a child window over the assignment wizard. The device comes from
        /// the selected view model's Device, or is converted from its serviced device. Nothing
        /// happens without a device or a wizard window.
        /// </summary>
        private async void ExecShowLinkedDevices()
        {
            try
            {
                var device = SelectedDeviceVm?.Device ?? SelectedDeviceVm?.ServicedDevice.ToDevice();
                var mainWindow = WPFWindowManager.Instance.GetCurrentWindowFromView(EVNOVIKViewList.AssignmentWizard);
                if (mainWindow == null || device == null)
                    return;
                {
                    LinkedDevicesViewModel linkedDevicesViewModel = null;
                    // Out of territory, the linked lists are built from this step's own rows: rows
                    // sharing a non-empty department name, and rows sharing a non-empty system
                    // name. The selected device's own row can appear in them.
                    if (Confirmation.IsOutOfTerritory)
                    {
                        device.Customer = Confirmation.ShipToCustomer.ToCustomer();
                        // AsParallel without AsOrdered does not keep row order, so the lists may
                        // come back in any order.
                        var sameLocationDevices = ServicedDevices.AsParallel().Where(x => !string.IsNullOrEmpty(x.Details.DepartmentName) && x.Details.DepartmentName == device.DepartmentName)
                                                                             .Select(x => x.Details.ToDevice()).ToList();
                        var sameSystemDevices = ServicedDevices.AsParallel().Where(x => !string.IsNullOrEmpty(x.Details.SystemName) && x.Details.SystemName == device.SystemName)
                                                                           .Select(x => x.Details.ToDevice()).ToList();

                        linkedDevicesViewModel = new LinkedDevicesViewModel(device, sameLocationDevices, sameSystemDevices);
                    }
                    else
                    {
                        // In territory, only the AutoMapper-mapped DeviceModel is handed over.
                        linkedDevicesViewModel = new LinkedDevicesViewModel(Mapper.Map<DeviceModel>(device));
                    }

                    TemplatedChildWindow childWindow = new TemplatedChildWindow(linkedDevicesViewModel, MaterialDesignThemes.Wpf.PackIconKind.FileTree, false);
                    // Awaiting the child window keeps the view model alive until the window
                    // closes. It is disposed only after that.
                    await ChildWindowManager.ShowChildWindowAsync(mainWindow, childWindow, mainWindow.FindChildren<Grid>(false).FirstOrDefault());

                    linkedDevicesViewModel.Dispose();
                    linkedDevicesViewModel = null;
                }
            }
            catch (Exception exc)
            {
                Logger.Error("Unexpected error when looking for linked devices", exc);
                IsBusy = false;
                // Notify Client
                WPFMessageManager.Instance.DisplayMessage(this, "Unexpected error when looking for for linked devices.");
            }
        }

        /// <summary>
        /// Enabled when the selected row has a department name or a system name. With no selection
        /// both checks see null and the command is disabled.
        /// </summary>
        private bool CanExecShowLinkedDevices()
        {
            return !string.IsNullOrEmpty(SelectedServicedDevice?.Details.DepartmentName) || !string.IsNullOrEmpty(SelectedServicedDevice?.Details.SystemName);
        }

        /// <summary>
        /// Shows the selected device's history in a child window over the wizard. A null device
        /// shows the translated empty-row message instead.
        /// </summary>
        private async void ExecShowDeviceHistory()
        {
            try
            {
                IsBusy = true;
                var device = SelectedDeviceVm.Device ?? SelectedDeviceVm?.ServicedDevice.ToDevice();
                if (device == null)
                {
                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_DEVICE_EMPTYROW"));
                    return;
                }

                var mainWindow = WPFWindowManager.Instance.GetCurrentWindowFromView(EVNOVIKViewList.AssignmentWizard);
                if (mainWindow != null)
                {
                    DeviceHistoryViewModel deviceHistoryViewModel = new DeviceHistoryViewModel(Mapper.Map<DeviceModel>(device));
                    TemplatedChildWindow childWindow = new TemplatedChildWindow(deviceHistoryViewModel, MaterialDesignThemes.Wpf.PackIconKind.Timetable, false);

                    await ChildWindowManager.ShowChildWindowAsync(mainWindow, childWindow, mainWindow.FindChildren<Grid>(false).FirstOrDefault());

                    // Disposed only after the awaited child window has closed.
                    deviceHistoryViewModel.Dispose();
                    deviceHistoryViewModel = null;
                }
            }
            catch (Exception exc)
            {
                Logger.Error("Unexpected error when looking for device history", exc);
                IsBusy = false;
                // Notify Client
                WPFMessageManager.Instance.DisplayMessage(this, "Unexpected error when looking for device history.");
            }
        }

        /// <summary>
        /// Shares the service-tool rule: in-territory confirmation and a local-database device
        /// selected.
        /// </summary>
        private bool CanExecShowDeviceHistory()
        {
            return CanUseServiceTools;
        }

        private void ExecLaunchServiceTool(ServiceToolsViewModel serviceToolVm)
        {
            // Uses the selected device's entity id and passes the wizard assignment's service
            // order number, or null when there is no assignment.
            ServiceToolUtilities.StartServiceTool(serviceToolVm.ServiceToolsName, SelectedDeviceVm.Device.EntityId.Id, ServiceToolUtilities.ServiceToolLaunchActions.New, string.Empty, 0, serviceOrderNumber: _wizard?.Assignment?.CSAServiceOrderIdentifier);
        }

        private void ExecLaunchServiceDocWizard()
        {
            try
            {
                // Requires the device to have a displayed customer location number. Without one a
                // translated message is shown and no wizard opens.
                VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities.IDevice device;
                device = SelectedDeviceVm.Device;
                // Proposed values are used whenever the device carries a proposed customer.
                bool useProposedValues = (device.ProposedCustomer != null);
                string locationid = device.DisplayedCustomerLocationNumber;
                string serialNumber = device.SerialNumber;
                if (!string.IsNullOrEmpty(locationid))
                {
                    try
                    {
                        // Failures while building or showing the document wizard get a translated
                        // message box. Failures earlier in the method fall to the outer handler
                        // and its generic message.
                        ServiceDocumentWizardViewModel viewModel = new ServiceDocumentWizardViewModel(DSMUtilities.Utilities.GetUserInformation().IsSapEnabled, new DeviceInputModeData { CustomerID = locationid, DeviceSerialNumber = serialNumber, UseProposedValues = useProposedValues, AssignmentContactData = DSMUtilities.StaticUtilities.AssignmentContactDataToString(GetAssignmentContactData()), AssignmentId = _wizard?.Assignment?.CSAAssignmentIdentifier, ServiceOrderNumber = _wizard?.Assignment?.CSAServiceOrderIdentifier });
                        WPFWindowManager.Instance.ShowDialogWindow(ServiceDocumentsViewList.ServiceDocumentWizard, viewModel, EVNOVIKViewList.AssignmentWizard);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICE_DOCUMENT_CREATION_WIZARD_UNKNOWN_ERROR"), "", MessageBoxButton.OK);
                        Logger.Error("Service Document wizard error", ex);
                    }
                }
                else
                {
                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MSGBOX_SERVICE_DOC_NO_CUSTOMER"));
                }
            }
            catch (Exception exc)
            {
                Logger.Error(exc.ToString());
                WPFMessageManager.Instance.DisplayMessage(this, "Doc Gen encountered an unexpected error and cannot continue with the selected device.");
            }
        }

        private bool CanLaunchServiceDocWizard()
        {
            return CanLaunchServiceDoc;
        }

        private void ExecSearchDocs()
        {
            // Broadcast over the MvvmLight default messenger; whichever view listens shows file
            // distribution for the current SearchValue.
            Messenger.Default.Send(new ShowFileDistributionMessage(SearchValue));
        }

        /// <summary>
        /// The wizard shows busy while the device service filters by the ship-to customer location.
        /// The flag is cleared before the add dialog opens. After a save, each chosen device is
        /// added to DeviceVms and to Confirmation.Devices, and may receive its single available
        /// service.
        /// </summary>
        private async void ExecAddDevice()
        {
            try
            {
                _wizard.IsBusy = true;

                // Awaited before AddDeviceViewModel is constructed, so the filter call has
                // completed when the dialog's view model is built.
                await _deviceService.FilterDevices(new DeviceFilter
                {
                    CustomerLocationNumber = Confirmation.ShipToCustomer.CustomerLocationNumber
                });

                AddDeviceViewModel addDeviceViewModel = new AddDeviceViewModel(this, IsSap);

                _wizard.IsBusy = false;

                // IsSaved and DevicesToAssign are read right after this call, so the code relies
                // on it returning only once the dialog has closed.
                WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.AddDevice, addDeviceViewModel, EVNOVIKViewList.AssignmentWizard);
                if (addDeviceViewModel.IsSaved && addDeviceViewModel.DevicesToAssign.Any())
                {
                    addDeviceViewModel.DevicesToAssign.ForEach(device =>
                    {
                        var servicedDevice = device.ToServicedDevice();
                        //so that the 'UpdateDevice' method message is not sent when the device is added
                        servicedDevice.Updated = false;
                        // Only confirmations whose type code equals "Z530" flag the device as
                        // newly added.
                        if (Confirmation.Type.Code == "Z530")
                        {
                            servicedDevice.AddedNewlyToCSA = true;
                        }
                        var servicedDeviceViewModel = new ServicedDeviceViewModel(servicedDevice, this);
                        // Adding to DeviceVms lets the permanent subscription create or update the
                        // row on the dispatcher. Adding to Confirmation.Devices keeps the
                        // confirmation in step with the grid.
                        DeviceVms.Add(servicedDeviceViewModel);
                        Confirmation.Devices.Add(servicedDeviceViewModel.ServicedDevice);
                        AutoAddService(servicedDeviceViewModel);
                    });
                    Confirmation.IsChanged = true;

                    // Recounted here because the loading-time subscription that kept this count is
                    // already disposed.
                    TotalDevicesCount = DeviceVms.Count(d => d.Status != DeviceLevelStatus.AlreadyCompleted);
                    VisibleDevices.Refresh();

                    // Scroll to the first line..
                    VisibleDevices.MoveCurrentToFirst();
                }

                // Sent whether or not devices were added, including when the dialog was cancelled.
                Messenger.Default.Send(new RefreshDeviceListMessage());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                IsBusy = false;
                WPFMessageManager.Instance.DisplayMessage(this, "Unexpected error when adding the device.");
            }
        }

        /// <summary>
        /// Adding is blocked once the wizard is confirmed.
        /// </summary>
        private bool CanAddDevice()
        {
            return !_wizard.IsConfirmed;
        }

        private void ExecEditDevice()
        {
            try
            {
                // The serial is captured before editing, so it can be stored as
                // PreviousSerialNumber if the edit changes it.
                var serialNumber = SelectedDeviceVm.ServicedDevice.Details.SerialNumber;
                if (!Confirmation.IsOutOfTerritory)
                {
                    // In territory, the device is reloaded from the database first, so the edit
                    // dialog starts from stored data.
                    SelectedDeviceVm.RefreshServicedDeviceFromDb();
                }

                var editViewModel = new DeviceViewModel(
                            SelectedDeviceVm.IsLocalDbDevice ? SelectedDeviceVm.Device : SelectedDeviceVm.ServicedDevice.ToDevice(),
                            Confirmation.ShipToCustomer.ToCustomer(),
                            Confirmation.IsOutOfTerritory,
                            SelectedDeviceVm.ServicedDevice.Details.ApplySystemChanges,
                            Confirmation.SalesOrg);
                WPFWindowManager.Instance.ShowDialogWindow(DevicesViewList.EditDevice, editViewModel, EVNOVIKViewList.AssignmentWizard);
                if (editViewModel.Saved)
                {
                    // The saved device is merged into the existing serviced device, and Updated is
                    // then set. If the serial changed from "A1" to "A2", PreviousSerialNumber
                    // becomes "A1".
                    SelectedDeviceVm.ServicedDevice = editViewModel.SavedDevice.ToServicedDevice(SelectedDeviceVm.ServicedDevice);
                    //so that the 'UpdateDevice' method message is sent when the flag for distribution list entry is true
                    SelectedDeviceVm.ServicedDevice.Updated = true;
                    SelectedDeviceVm.ServicedDevice.Details.ApplySystemChanges = editViewModel.ApplySystemChanges;
                    SelectedDeviceVm.ServicedDevice.Details.PreviousSerialNumber = serialNumber;
                    if (SelectedDeviceVm.IsLocalDbDevice)
                    {
                        SelectedDeviceVm.Device = editViewModel.SavedDevice;
                    }

                    // An empty property name tells WPF bindings that every property of the view
                    // model changed.
                    SelectedDeviceVm.TriggerPropertyChanged("");

                    // Narrows the grid to rows whose serial starts with the edited device's
                    // serial, through the throttled refresh. The same serial then finds the
                    // confirmation entry to replace.
                    FilterSerialNumber = SelectedDeviceVm.ServicedDevice.Details.SerialNumber;
                    var confirmationDevice = Confirmation.Devices.FirstOrDefault(d => d.Details.SerialNumber.Equals(FilterSerialNumber));
                    Confirmation.Devices.Replace(confirmationDevice, SelectedDeviceVm.ServicedDevice);
                    Confirmation.IsChanged = true;
                    RaisePropertyChanged(() => IsValid);
                }

                Messenger.Default.Send(new RefreshDeviceListMessage());
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                WPFMessageManager.Instance.DisplayMessage(this, "Unexpected error when editing the device.");
            }
        }

        /// <summary>
        /// Editing needs a selected device and an unconfirmed wizard.
        /// </summary>
        private bool CanEditDevice()
        {
            return SelectedDeviceVm != null && !_wizard.IsConfirmed;
        }

        private void ExecRefresh()
        {
            // Marks the step busy before asking the device service, resolved again from the
            // locator, to refresh.
            this.IsBusy = true;
            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IDeviceService>().Refresh();
        }

        #endregion
        /// <summary>
        /// Valid when the wizard is confirmed or base validation passes, and every row's details
        /// come from the local database. One row without local-database details makes the step
        /// invalid even when confirmed. An empty ServicedDevices passes that part.
        /// </summary>
        public override bool IsValid => (_wizard.IsConfirmed || base.IsValid) && ServicedDevices.All(x => x.Details.IsLocalDbDevice);

        /// <summary>
        /// On each view load, an existing selection re-raises all properties of its spare-parts
        /// view model so its bindings refresh. Without a selection, the first row is selected, or
        /// none if the list is empty.
        /// </summary>
        protected override void OnViewLoaded()
        {
            base.OnViewLoaded();

            if (SelectedDeviceVm != null)
            {
                SelectedDeviceVm.SparePartsVm.TriggerPropertyChanged("");
            }
            else
            {
                SelectedServicedDevice = ServicedDevices.FirstOrDefault();
            }
        }

        public override void Cleanup()
        {
            base.Cleanup();
            // Each device view model is cleaned up after the base cleanup.
            DeviceVms.ForEach(d => d.Cleanup());
        }

        /// <summary>
        /// On an asynchronous load error, the extended session's CloseSession is started without
        /// waiting for its result and the error is logged. SQL exceptions also show a translated
        /// message and clear the busy flag.
        /// </summary>
        protected override void AsyncExceptionOccurred(object sender, VALTEMEX.Core.EventArgs<Exception> e)
        {
            DSMUtilities.Proxy.Current.Factory.CreateProxy<VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes.IExtendedSessionProcess>().BeginCall(x =>
            {
                x.CloseSession();
            }, null);
            Logger.Error("Error loading device list view", e.Argument);
            if (e.Argument is System.Data.SqlClient.SqlException)
            {
                MessageBox.Show(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("WPF_MSGBOX_LOAD_DEVICES_EXCEPTION_OCCURED"));
                IsBusy = false;
            }
            if (e.Argument is System.Data.SqlClient.SqlException)
            {
                MessageBox.Show(BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("WPF_MSGBOX_LOAD_DEVICES_EXCEPTION_OCCURED"));
                IsBusy = false;
            }
        }
        #region IHasDeviceActions interface

        /// <summary>
        /// The flyout title depends on this mode, so ContractFlyoutTitle is re-raised with it.
        /// </summary>
        public ContractFlyoutMode ContractMode
        {
            get => _contractFlyoutMode;
            set
            {
                if (Equals(_contractFlyoutMode, value)) return;
                _contractFlyoutMode = value;
                RaisePropertyChanged(() => ContractFlyoutTitle);
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Edit mode shows the change-request title; every other mode shows the view title.
        /// </summary>
        public string ContractFlyoutTitle
        {
            get
            {
                if (ContractMode == ContractFlyoutMode.Edit)
                {
                    return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("EVNOVIK_CONTRACTCHANGE_REQUEST");
                }

                return BELDAVIK.WPF.Core.Common.TranslationDictionary.GetText("EVNOVIK_CONTRACTCHANGE_VIEW");
            }
        }

        #endregion

        /// <summary>
        /// Assigned in InitCommands with the selected tool as its parameter; availability follows
        /// CanUseServiceTools.
        /// </summary>
        public ICommand LaunchServiceTool
        {
            get => _launchServiceTool;
            private set
            {
                if (ReferenceEquals(_launchServiceTool, value)) return;
                _launchServiceTool = value;
                RaisePropertyChanged();
            }
        }
        public ICommand LaunchServiceDocWizard
        {
            get => _launchServiceDocWizard;
            private set
            {
                if (ReferenceEquals(_launchServiceDocWizard, value)) return;
                _launchServiceDocWizard = value;
                RaisePropertyChanged();
            }
        }
        public ICommand SearchDocs
        {
            get => _searchDocs;
            private set
            {
                if (ReferenceEquals(_searchDocs, value)) return;
                _searchDocs = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Assigned in InitCommands; disabled once the wizard is confirmed.
        /// </summary>
        public ICommand AddDevice
        {
            get => _addDevice;
            private set
            {
                if (ReferenceEquals(_addDevice, value)) return;
                _addDevice = value;
                RaisePropertyChanged();
            }
        }
        public ICommand EditDevice
        {
            get => _editDevice;
            private set
            {
                if (ReferenceEquals(_editDevice, value)) return;
                _editDevice = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Backing field for ContractMode; its default is the enum's zero value until set.
        /// </summary>
        private ContractFlyoutMode _contractFlyoutMode;
    }
}
