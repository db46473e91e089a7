/*
 * Acts as the view model for one serviced device inside the assignment wizard. It ties four child
 * view models (services, spare parts, break-fix detail and legal-for-trade) into one device-level
 * status, runs the contract-change flyout, and copies user edits into the ServicedDevice model and
 * the shared WorkConfirmation. The constructor does its steps in a fixed order: it creates the
 * device proxy, takes the confirmation from the parent DevicesStepViewModel, and refreshes the
 * device from the database unless the confirmation is out of territory. It then creates the
 * children with this instance, computes the first status, wires up Rx subscriptions and restores
 * saved contracts. The subscriptions run on the task pool and recompute the status whenever a
 * child or a service changes, and UI-only work is sent back through the dispatcher.
 */
using VALTEMEX.Data.Core;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Castle.Core.Logging;
using BELDAVIK.Core.Extensions;
using BELDAVIK.EVNOVIK.Core.MVVM;
using BELDAVIK.EVNOVIK.Core.Rx;
using BELDAVIK.EVNOVIK.Features.AssignmentWizard.Steps;
using BELDAVIK.EVNOVIK.Features.BreakFixDetails;
using BELDAVIK.EVNOVIK.Features.Contracts;
using BELDAVIK.EVNOVIK.Features.LegalVerification;
using BELDAVIK.EVNOVIK.Features.Services;
using BELDAVIK.EVNOVIK.Features.SpareParts;
using BELDAVIK.EVNOVIK.Mapping;
using BELDAVIK.EVNOVIK.Model;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using GalaSoft.MvvmLight.CommandWpf;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using Microsoft.Practices.ServiceLocation;

namespace BELDAVIK.EVNOVIK.Features.ServicedDevices
{
    /// <summary>
    /// Derives from ValidatedViewModel and overrides IsValid to mean only that the contract form is
    /// valid and some service is under contract. The separate Status property carries the broader
    /// device-level result.
    /// </summary>
    public class ServicedDeviceViewModel : ValidatedViewModel
    {
        #region Members

        private string lastSelectedPreviousStatus;
        private readonly IProxy<IDeviceProcess> _deviceProxy;
        private DevicesStepViewModel devicesVm;
        private ChangeContractViewModel contractVm;
        private AdditionalReasonsPopupViewModel additionalReasons;
        private ObservableCollection<ChangeContractViewModel> contractChanges;
        private bool isPopupOpened;
        private WorkConfirmation confirmation;
        private ServicedDevice servicedDevice;
        private ServicesViewModel servicesVm;
        private SparePartsViewModel sparePartsVm;
        private BreakFixDetailViewModel breakFixDetailVm;
        private LegalForTradeViewModel legalForTradeVm;
        private DeviceLevelStatus status;
        private IDevice device;
        private int tabSelectedIndex;

        #endregion

        #region Properties
        /// <summary>
        /// The setter compares ordinally and returns early on an equal value, so rebinding the same
        /// text raises no PropertyChanged. The other plain setters in this class follow the same
        /// early-return pattern.
        /// </summary>
        public string LastSelectedPreviousStatus
        {
            get { return lastSelectedPreviousStatus; }
            set
            {
                if (string.Equals(lastSelectedPreviousStatus, value, StringComparison.Ordinal))
                    return;
                lastSelectedPreviousStatus = value;
                RaisePropertyChanged(nameof(LastSelectedPreviousStatus));
            }
        }
        /// <summary>
        /// The command properties are expression-bodied, so each read builds a new RelayCommand.
        /// Raising their names here makes bindings fetch a command whose closures read the new
        /// DevicesVm.
        /// </summary>
        public DevicesStepViewModel DevicesVm
        {
            get { return devicesVm; }
            set
            {
                if (devicesVm == value)
                    return;
                devicesVm = value;
                RaisePropertyChanged(() => SaveContract);
                RaisePropertyChanged(() => CancelSubmitContract);
                RaisePropertyChanged(() => EditContract);
                RaisePropertyChanged(() => ViewContracts);
                RaisePropertyChanged(() => CancelContract);
                RaisePropertyChanged(nameof(DevicesVm));
            }
        }
        /// <summary>
        /// IsContractValid and IsValid both read ContractVm.IsValid, so they are re-raised together
        /// with the commands and the popup flag that depend on the form.
        /// </summary>
        public ChangeContractViewModel ContractVm
        {
            get { return contractVm; }
            set
            {
                if (contractVm == value)
                    return;
                contractVm = value;
                RaisePropertyChanged(() => SaveContract);
                RaisePropertyChanged(() => DisplayContractChangePopup);
                RaisePropertyChanged(() => EditContract);
                RaisePropertyChanged(() => IsContractValid);
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged(nameof(ContractVm));
            }
        }
        /// <summary>
        /// Uses object.Equals instead of ==, so an Equals override on the popup view model decides
        /// whether the value counts as unchanged.
        /// </summary>
        public AdditionalReasonsPopupViewModel AdditionalReasons
        {
            get { return additionalReasons; }
            set
            {
                if (Equals(additionalReasons, value))
                    return;
                additionalReasons = value;
                RaisePropertyChanged(nameof(AdditionalReasons));
            }
        }
        public ObservableCollection<ChangeContractViewModel> ContractChanges
        {
            get { return contractChanges; }
            set
            {
                if (contractChanges == value)
                    return;
                contractChanges = value;
                RaisePropertyChanged(nameof(ContractChanges));
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// devicesVm must not be null, because the constructor reads its Confirmation right away.
        /// servicedDevice.Details must also be set, because its serial number is copied into the
        /// contract form.
        /// </summary>
        public ServicedDeviceViewModel(ServicedDevice servicedDevice, DevicesStepViewModel devicesVm)
        {
            // Each instance creates its own device proxy. The ExceptionOccurred handler attached
            // on the next line is detached again in Cleanup.
            _deviceProxy = Proxy.Current.Factory.CreateProxy<IDeviceProcess>();
            _deviceProxy.ExceptionOccurred += AsyncExceptionOccurred;

            DevicesVm = devicesVm;
            Confirmation = devicesVm.Confirmation;
            ContractVm = new ChangeContractViewModel();
            ContractChanges = new ObservableCollection<ChangeContractViewModel>();
            AdditionalReasons = new AdditionalReasonsPopupViewModel();
            // When a reason is chosen in the additional-reasons dialog, the handler writes one
            // combined note into every service's ExternalNotes. A description "X" with notes "Y"
            // gives "X - Y", and a null SelectedReason gives " - Y". ServicesVm is read when the
            // event fires, not when the handler is attached, so it must already be assigned by
            // then.
            AdditionalReasons.ReasonSelected += (sender, args) => 
            {
                var reason = args as ReasonSelectedEventArgs;

                // Event args of any other type fail the as-cast and are ignored.
                if (reason != null)
                    ServicesVm.Services.ForEach(
                        s => s.ExternalNotes = $"{reason.SelectedReason?.Description} - {reason.AdditionalNotes}");
            };

            // The serial number comes from the constructor argument, before
            // RefreshServicedDeviceFromDb may replace ServicedDevice.
            ContractVm.SerialNumber = servicedDevice.Details.SerialNumber;
            // ServicedDevice must be assigned before the refresh, because GetDeviceFromDb reads
            // its Details and ToServicedDevice receives it as the object to map onto.
            ServicedDevice = servicedDevice;

            // For out-of-territory confirmations no database lookup happens. Device stays null, so
            // IsLocalDbDevice is false, note edits are not saved through the proxy, and
            // CheckChangesInDbAsync returns false.
            if(!Confirmation.IsOutOfTerritory)
                RefreshServicedDeviceFromDb();

            // The children are created after the optional refresh and receive this instance, so
            // anything they read through it sees the refreshed ServicedDevice.
            ServicesVm = new ServicesViewModel(this);
            SparePartsVm = new SparePartsViewModel(this);
            BreakFixDetailVm = new BreakFixDetailViewModel(this);
            LegalForTradeVm = new LegalForTradeViewModel(this);

            // At this point, we can calculate the initial status
            UpdateDeviceLevelStatus();

            // Set initial status on the device model
            ServicedDevice.Status = Status;
            // The Status observer in SubscribeToChanges does not exist yet, so the constructor
            // copies the first status onto the model itself. Serviced is true only for Valid.
            ServicedDevice.Serviced = Status == DeviceLevelStatus.Valid;
            // With no counted services both totals are zero, so Completed starts as true.
            ServicedDevice.Completed = ServicesVm.CompletedServices == ServicesVm.TotalServices;

            // Subscriptions are attached only after all four children exist, because several
            // observables are built from their properties and collections.
            SubscribeToChanges();

            // Only saved contracts whose serial number matches this device's details are restored.
            ResumeSavedContracts(ServicedDevice.Contracts.Where(g => g.SerialNumber == ServicedDevice.Details.SerialNumber));

            // A device whose every service was already completed opens with all four child editors
            // locked.
            if (Status == DeviceLevelStatus.AlreadyCompleted)
            {
                // Set child VMs to read only
                ServicesVm.IsReadOnly = true;
                SparePartsVm.IsReadOnly = true;
                BreakFixDetailVm.IsReadOnly = true;
                LegalForTradeVm.IsReadOnly = true;
            }
        }

        #endregion
        /// <summary>
        /// Starts as an empty collection, so the Contracts.Any() check in SetContractFlyout works
        /// on the first flyout open and triggers the database load.
        /// </summary>
        private ObservableCollection<ContractViewModel> contracts = new ObservableCollection<ContractViewModel>();
        /// <summary>
        /// The parameter hides the contracts field, so inside this method contracts means the saved
        /// ContractData sequence. For each saved contract, the service with the same Code and
        /// LineItemId is locked against contract editing. SaveContract then skips it, and
        /// IsAnyServiceSelected no longer counts it.
        /// </summary>
        private void ResumeSavedContracts(IEnumerable<ContractData> contracts)
        {
            contracts.ForEach(c =>
            {
                // Rebuilds a change form from the saved values. The dropdown selections are
                // restored below by code lookup, not by reference.
                ChangeContractViewModel cnatract = new ChangeContractViewModel
                {
                    MarkedAsDeleted = false,
                    AlreadyEdited = true,
                    ContractChangeInterval = c.Frequency,
                    Service = c.Service,
                    SerialNumber = c.SerialNumber,
                    ContractChangeNotes = c.Notes
                };

                // A service matches only when both Code and LineItemId are equal. Two line items
                // with the same code count as different services.
                var existingService = ServicesVm.Services.FirstOrDefault(g => g.Code == c.Service.Code && g.LineItemId == c.Service.LineItemId);

                if (existingService != null)
                {
                    existingService.CanBeContractEdited = false;
                }

                // Each lookup gives null when no list entry has the saved code. c.Month,
                // c.PriorityOfChange and c.ChangeType must not be null, because their Code is read
                // directly.
                cnatract.SelectedMonth = cnatract.Months.FirstOrDefault(x => x.Code == c.Month.Code);
                cnatract.SelectedContractChangePriority = cnatract.ContractPriorities.FirstOrDefault(x => x.Code == c.PriorityOfChange.Code);
                cnatract.SelectedContractChangeType = cnatract.ContractTypes.FirstOrDefault(x => x.Code == c.ChangeType.Code);
            });
        }

        #region Commands
        /// <summary>
        ///     This device is Valid if the contract form is valid and any service is under contract.
        /// </summary>
        public override bool IsValid => IsContractValid;


        /// <summary>
        /// Can execute only while IsContractValid is true. For each service that is under contract
        /// and still editable, it locks the service and stores one ContractData built from the
        /// current form. No entry is added when one already exists for the same serial, code and
        /// line item. Example: A is under contract and editable, B is under contract but already
        /// locked; only A is locked and gets a new contract.
        /// </summary>
        public ICommand SaveContract
            =>
                new RelayCommand(() =>
                {
                    // The filter is materialized first, so it runs once before CanBeContractEdited
                    // is changed inside the loop.
                    ServicesVm.Services.Where(x => x.UnderContract && x.CanBeContractEdited).ToList()
                        .ForEach(x =>
                        {
                            x.CanBeContractEdited = false;

                            // Looks for a contract already stored on the device for this serial,
                            // code and line item, so saving twice does not add a duplicate.
                            var dupContracts = ServicedDevice.Contracts.FirstOrDefault(h => h.SerialNumber == ServicedDevice.Details.SerialNumber && h.Service.Code == x.Code && x.LineItemId == h.Service.LineItemId);
                            // Links the new entry to a database contract loaded into the flyout
                            // with the same SST code and line item. ContractId stays null when
                            // none was loaded. EditableContracts builds a new collection on every
                            // read, so this runs once per service.
                            var editedContract = EditableContracts.FirstOrDefault(y => y.SST == x.Code && y.LineItemId == x.LineItemId);

                            if (dupContracts == null)
                            {
                                ServicedDevice.Contracts.Add(new ContractData
                                {
                                    ChangeType = ContractVm.SelectedContractChangeType,
                                    Frequency = ContractVm.ContractChangeInterval,
                                    Notes = ContractVm.ContractChangeNotes,
                                    PriorityOfChange = ContractVm.SelectedContractChangePriority,
                                    Month = ContractVm.SelectedMonth,
                                    Service = x,
                                    SerialNumber = ServicedDevice.Details.SerialNumber,
                                    ContractId = editedContract?.ContractId
                                });
                            }

                        });

                    // Set Contract Flyout
                    DevicesVm.IsContractFlyoutVisible = false;

                    // Trigger UI property notification
                    UpdateDeviceLevelStatus();

                    // Clear Contract Form
                    ContractVm.ClearContractForm();

                    // Locking services above lowers the count behind IsAnyServiceSelected, so
                    // bindings are told to re-read it.
                    RaisePropertyChanged(() => IsAnyServiceSelected);

                }, () => IsContractValid);

        /// <summary>
        ///     Returns true if any item in the device services has been selected and is under contract
        /// </summary>
        public bool IsAnyServiceSelected => ServicesVm.Services.Count(x => x.UnderContract && x.CanBeContractEdited) > 0;

        /// <summary>
        /// True only when the device already has at least one stored contract for its serial number
        /// and the contract form is currently valid. The ContractVm.IsValid observer re-raises it.
        /// </summary>
        public bool DisplayContractChangePopup
            => ServicedDevice.Contracts.Any(x => x.SerialNumber == ServicedDevice.Details.SerialNumber)
               && ContractVm.IsValid;
               
        /// <summary>
        ///     Press the x on the contract popup and updates the device level status
        /// </summary>
        public ICommand CancelSubmitContract
            => new RelayCommand(() =>
            {
                // Set Contract Flyout
                DevicesVm.IsContractFlyoutVisible = false;

                // Trigger UI property notification
                UpdateDeviceLevelStatus();
            });

        /// <summary>
        /// Removes a contract from the serviced device contracts
        /// </summary>
        public ICommand RemoveContract
            =>
                new RelayCommand<ContractData>(contract =>
                {
                    // The contract to delete is found by serial, service code and line item. A
                    // stored entry with the same keys is removed even if it is a different
                    // instance from the argument. The argument and its Service must not be null.
                    var contractToDelete = ServicedDevice.Contracts.FirstOrDefault(h => h.SerialNumber == ServicedDevice.Details.SerialNumber && h.Service.Code == contract.Service.Code && h.Service.LineItemId == contract.Service.LineItemId);
                    var existingService = ServicesVm.Services.FirstOrDefault(t => t.Code == contract.Service.Code && t.LineItemId == contract.Service.LineItemId);

                    if (existingService != null)
                    {
                        // Unlocking the matching service lets a later SaveContract create a
                        // contract for it again.
                        existingService.CanBeContractEdited = true;
                    }

                    if (contractToDelete != null)
                    {
                        // When no stored entry matches, nothing is removed; the matching service
                        // is still unlocked above.
                        ServicedDevice.Contracts.Remove(contractToDelete);
                    }
                });
        #endregion

        #region Methods

        /// <summary>
        /// Sets the flyout mode on the parent view model and then shows the flyout. Database
        /// contracts are fetched only when the caller allows it and nothing is loaded yet. An empty
        /// result leaves Contracts empty, so the next open queries again.
        /// </summary>
        protected void SetContractFlyout(ContractFlyoutMode _mode, bool _loadDatabaseContracts = true)
        {
            DevicesVm.ContractMode = _mode;

            // Load contracts from database
            if (_loadDatabaseContracts && !Contracts.Any())
            {
                // LoadContracts makes a blocking proxy call, so the flyout opens only after the
                // query returns.
                LoadContracts();
            }

            DevicesVm.IsContractFlyoutVisible = true;
        }
        /// <summary>
        /// Clears the form and sets UnderContract to false on every service, so the user picks
        /// services anew. Each reset feeds the UnderContract observer, which re-raises
        /// IsAnyServiceSelected and ContractServices.
        /// </summary>
        public ICommand EditContract => new RelayCommand(() =>
        {
            // Clear form just in case the view was reused from previous interaction
            ContractVm.ClearContractForm();
            
            // Set all services to under contract property false, allow user to set unders in next step
            ServicesVm.Services.ForEach(x => { x.UnderContract = false; });

            SetContractFlyout(ContractFlyoutMode.Edit);
        });
        
        /// <summary>
        /// Opens the flyout in View mode and loads database contracts the same way Edit mode does.
        /// </summary>
        public ICommand ViewContracts
            =>
                new RelayCommand(
                    () =>
                    {
                        SetContractFlyout(ContractFlyoutMode.View);
                    });

        /// <summary>
        /// Load contracts of the assignment and device serial number
        /// </summary>
        private void LoadContracts()
        {
            // Creates a new contract proxy for each call and fetches, synchronously, the contract
            // details for this assignment and this device's serial number.
            var editableContracts =
                DSMUtilities.Proxy.Current.Factory.CreateProxy<IContractProcess>()
                    .Call(
                        g =>
                            g.GetContractDetailsForAssignmentAndSerialNumber(Confirmation.AssignmentId,
                                ServicedDevice.Details.SerialNumber));

            // Each ContractViewModel gets the (Code, LineItemId) pairs of the device's current
            // services. Services A/1 and B/2 give [("A","1"), ("B","2")]. AddRange adds to the
            // existing collection, so the Contracts setter does not run.
            Contracts.AddRange(editableContracts.Select(g => new ContractViewModel(g, ServicesVm.Services.Select(
                                                                                y => new Tuple<string, string> (y.Code, y.LineItemId)).ToList())));

            // The two filtered views are computed on each read and the setter did not run, so they
            // are raised here by hand.
            RaisePropertyChanged(() => EditableContracts);
            RaisePropertyChanged(() => NonEditableContracts);
        }

        /// <summary>
        /// Closes the contract flyout and updates the device level status
        /// </summary>
        public ICommand CancelContract
            =>
                new RelayCommand(() =>
                {
                    // Set Contract Flyout
                    DevicesVm.IsContractFlyoutVisible = false;

                    // Trigger UI property notification
                    UpdateDeviceLevelStatus();
                });

        /// <summary>
        /// Replacing the whole collection re-raises the commands and both filtered views. Adding to
        /// the existing collection does not, which is why LoadContracts raises the views itself.
        /// </summary>
        public ObservableCollection<ContractViewModel> Contracts
        {
            get { return contracts; }
            set
            {
                if (contracts == value)
                    return;
                contracts = value;
                RaisePropertyChanged(() => EditContract);
                RaisePropertyChanged(() => ViewContracts);
                RaisePropertyChanged(() => EditableContracts);
                RaisePropertyChanged(() => SaveContract);
                RaisePropertyChanged(() => NonEditableContracts);
                RaisePropertyChanged(nameof(Contracts));
            }
        }

        /// <summary>
        /// Returns a new sorted snapshot on each read: contracts with IsPartOfTheCSA, ordered by
        /// SSTDescription. Later changes to Contracts reach a binding only after this name is
        /// raised again. NonEditableContracts on the next line is its complement.
        /// </summary>
        public ObservableCollection<ContractViewModel> EditableContracts => new ObservableCollection<ContractViewModel>(Contracts.Where(x => x.IsPartOfTheCSA).OrderBy(h => h.SSTDescription));
        public ObservableCollection<ContractViewModel> NonEditableContracts => new ObservableCollection<ContractViewModel>(Contracts.Where(x => !x.IsPartOfTheCSA).OrderBy(h => h.SSTDescription));

        /// <summary>
        /// Leaves out services whose status code is DS0003. A service with a null Status or null
        /// code passes, because null is not equal to "DS0003". The UnderContract and Status
        /// observers re-raise this list.
        /// </summary>
        public ObservableCollection<Service> ContractServices => ServicesVm.Services.Where(x => x?.Status?.SAPZCode != "DS0003")
                                                        .ToObservableCollection();

        /// <summary>
        /// Valid only when the contract form is valid and at least one service is flagged
        /// UnderContract, whether or not it is still editable. It is the can-execute check of
        /// SaveContract.
        /// </summary>
        public bool IsContractValid
        {
            get
            {
                if (ContractVm.IsValid)
                {
                    return ServicesVm.Services.Any(x => x.UnderContract);
                }
                return false;
            }
        }
        #endregion

        #region Observations

        /// <summary>
        /// Every subscription is added to Observables and delivered on TaskPoolScheduler, so the
        /// handlers run off the UI thread. Work that needs the UI thread, such as showing the
        /// dialog or clearing spare parts, goes through Application.Current.Dispatcher.Invoke. Only
        /// the service-status subscription has an error callback.
        /// </summary>
        private void SubscribeToChanges()
        {
            // Take(1) means only the first property change on the device marks the confirmation as
            // changed, after which the subscription completes.
            Observables.Add(ServicedDevice.OnAnyPropertyChanges()
                .Take(1)
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    Confirmation.IsChanged = true;
                }));

            // Any change to a spare-part item marks the confirmation as changed.
            // DistinctUntilChanged drops repeated equal notifications.
            Observables.Add(SparePartsVm.SpareParts.OnAnyCollectionItemChange()
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    Confirmation.IsChanged = true;
                }));

            // Runs when the service total changes. While the total is above zero, every spare part
            // gets the first service's code. With a serviced break-fix service, the break-fix
            // detail gets the first break-fix service's code. Repeating the same total, for
            // example 3 and then 3, emits nothing.
            Observables.Add(ServicesVm.OnPropertyChanges(x => x.TotalServices).DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(count =>
                {
                    if (count > 0)
                    {
                        SparePartsVm.SpareParts.ForEach(p => p.SstNumber = ServicesVm.Services.FirstOrDefault()?.Code);
                    }

                    if (HasBreakFix)
                    {
                        BreakFixDetailVm.BreakFixDetail.SstNumber = ServicesVm.Services.FirstOrDefault(s => s.IsBreakFix)?.Code;
                    }

                    UpdateDeviceLevelStatus();
                    RaisePropertyChanged(() => ServicedDevice);
                }));

            // On each UnderContract change, the contract selection flags are re-raised. The device
            // status is recomputed only for actions other than Update.
            Observables.Add(ServicesVm.Services.OnCollectionItemPropertyChange(x => x.UnderContract)
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(item =>
                {
                    if (item.Action != ChangeAction.Update)
                    {
                        UpdateDeviceLevelStatus();
                    }
                    RaisePropertyChanged(() => IsAnyServiceSelected);
                    RaisePropertyChanged(() => ContractServices);
                }));

            // ExternalNotes feeds validation, so each note change recomputes the status. The
            // ReasonSelected handler writes the notes of every service, which can fire this once
            // per service.
            Observables.Add(ServicesVm.Services.OnCollectionItemPropertyChange(x => x.ExternalNotes)
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(item => { UpdateDeviceLevelStatus(); }));

            // After 100 ms without further changes, the last changed RequestedAccountingChange
            // value is copied to every service with the same Code on every device in the step,
            // this one included. The match uses Code only, not LineItemId.
            Observables.Add(ServicesVm.Services.OnCollectionItemPropertyChange(x => x.RequestedAccountingChange)
                .DistinctUntilChanged()
                .Throttle(TimeSpan.FromMilliseconds(100))
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    var itemChanged = data?.NewItems.FirstOrDefault();

                    if (itemChanged != null)
                    {
                        foreach (var device in DevicesVm.DeviceVms)
                        {
                            var serviceChanged = device.ServicesVm.Services.FirstOrDefault(x => x.Code == itemChanged.Code);

                            if (serviceChanged != null)
                                serviceChanged.RequestedAccountingChange = itemChanged.RequestedAccountingChange;
                        }
                    }
                }));

            // Throttled by 100 ms, this observer reacts to service status changes. It recounts the
            // totals, shows or hides the break-fix and legal-for-trade parts, cascades the DS0003
            // code, and then recomputes the status and contract validation.
            Observables.Add(ServicesVm.Services.OnCollectionItemPropertyChange(x => x.Status)
                .DistinctUntilChanged()
                .Throttle(TimeSpan.FromMilliseconds(100))
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    // Services already completed are left out of both counts. With four services,
                    // one already completed and two of the other three completed, the totals are 3
                    // and 2 and Completed is false.
                    ServicesVm.TotalServices = ServicesVm.Services.Count(s => !s.IsAlreadyCompleted);
                    ServicesVm.CompletedServices =
                        ServicesVm.Services.Where(s => !s.IsAlreadyCompleted).Count(s => s.Status.IsCompleted);
                    ServicedDevice.Completed = ServicesVm.CompletedServices == ServicesVm.TotalServices;

                    // Without a serviced break-fix service, the break-fix data is dropped from the
                    // model, the detail is cleared, its tab is disabled and tab 0 is selected.
                    // Otherwise the tab is enabled, tab 2 is selected, and the detail is stamped
                    // with the device serial and the first break-fix service code.
                    if (!HasBreakFix)
                    {
                        ServicedDevice.BreakFixDetail = null;
                        BreakFixDetailVm.BreakFixDetail.Clear();
                        BreakFixDetailVm.IsDisabled = true;
                        TabSelectedIndex = 0;
                    }
                    else
                    {
                        BreakFixDetailVm.IsDisabled = false;
                        TabSelectedIndex = 2;
                        BreakFixDetailVm.BreakFixDetail.DeviceSerialNumber = ServicedDevice.Details.SerialNumber;
                        BreakFixDetailVm.BreakFixDetail.SstNumber =
                            ServicesVm.Services.FirstOrDefault(s => s.IsBreakFix)
                                ?.Code;
                    }

                    BreakFixDetailVm.TriggerPropertyChanged("");

                    // Legal-for-trade is enabled while any service has a serviced status. When it
                    // is disabled, the device's legal-for-trade data is cleared.
                    LegalForTradeVm.IsDisabled = !HasLegalForTrade;
                    LegalForTradeVm.TriggerPropertyChanged(vm => vm.IsValid);

                    if (LegalForTradeVm.IsDisabled)
                    {
                        ServicedDevice.ClearLegalForTrade();
                        LegalForTradeVm.TriggerPropertyChanged("");
                    }

                    // Only the first item in NewItems is examined, to decide whether the DS0003
                    // code cascades to other services.
                    var changedItem = data?.NewItems?.FirstOrDefault();
                    if (changedItem != null)
                    {
                        // When a service moves to DS0003, every other service that is not already
                        // completed and not already at DS0003 is un-serviced and given the DS0003
                        // entry from its own AvailableStatuses. The result is null when that entry
                        // is not offered.
                        if (changedItem?.Status?.SAPZCode == "DS0003")
                        {
                            ServicesVm.Services.Where(
                            g =>
                            g.Code != changedItem.Code &&
                            g?.Status?.SAPZCode != "DS0003" && !g.IsAlreadyCompleted)
                            .ForEach(x =>
                            {
                                if (x.Serviced)
                                    x.Serviced = false;

                                x.Status = x.AvailableStatuses.FirstOrDefault(y => y.SAPZCode == "DS0003");
                            });

                            // isPopupOpened makes sure the additional-reasons dialog opens at most
                            // once until some service leaves DS0003 again. The dialog is shown
                            // through the dispatcher because this handler runs on the task pool.
                            if (isPopupOpened == false)
                                Application.Current.Dispatcher.Invoke(() =>
                                {
                                    isPopupOpened = true;
                                    WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.DeviceNoLongerPopup,
                                                                                AdditionalReasons, EVNOVIKViewList.AssignmentWizard);
                                });
                        }
                        else if (changedItem?.LastSelectedPreviousStatus == "DS0003")
                        {
                            // When a service leaves DS0003, the flag is reset. If every other
                            // service that is not already completed is still at DS0003, all of
                            // them are un-serviced and set to the DS0012 sub-status from reference
                            // data. Example: with A, B and C at DS0003 and A changed, B and C both
                            // go to DS0012. If B is at another code, 1 of 2 does not match and
                            // nothing changes.
                            isPopupOpened = false;

                            // The query is deferred, so the two counts and the ForEach below each
                            // re-enumerate it against the current statuses.
                            var filteredServices = ServicesVm.Services.Where(g => g.Code != changedItem?.Code && !g.IsAlreadyCompleted);
                            var filteredServicesCount = filteredServices.Count();
                            var noLongerRequiredStatusCount = filteredServices.Where(s => s?.Status?.SAPZCode == "DS0003").Count();

                            if (filteredServicesCount == noLongerRequiredStatusCount)
                            {
                                filteredServices.ForEach(x =>
                                {
                                    x.Serviced = false;
                                    x.Status = DSMUtilities.ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(y => y.SAPZCode == "DS0012");
                                });
                            }
                        }
                    }

                    // Runs after any cascade, so the status and contract validation reflect the
                    // final statuses.
                    UpdateDeviceLevelStatus();
                    ContractVm.RefreshValidation();
                    RaisePropertyChanged(() => ContractServices);
                    RaisePropertyChanged(() => ServicedDevice);
                }, exception => ServiceLocator.Current.GetInstance<ILogger>().Error("Error on service status change observable ", exception)));

            // Once spare-part validity has settled for 100 ms, the view model's spare-part
            // collection is assigned to the device and the status is recomputed.
            Observables.Add(SparePartsVm.OnPropertyChanges(vm => vm.IsValid)
                .Throttle(TimeSpan.FromMilliseconds(100))
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    ServicedDevice.SpareParts = SparePartsVm.SpareParts;
                    UpdateDeviceLevelStatus();
                }));

            // Waits for 200 ms without edits to the break-fix detail, then assigns it back to the
            // device. This puts it back after the Status observer has set the model's
            // BreakFixDetail to null.
            Observables.Add(BreakFixDetailVm.BreakFixDetail.OnAnyPropertyChanges()
                .Throttle(TimeSpan.FromMilliseconds(200))
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(value =>
                {
                    ServicedDevice.BreakFixDetail = BreakFixDetailVm.BreakFixDetail;

                    UpdateDeviceLevelStatus();
                }));

            // Any legal-for-trade property change recomputes the status after 200 ms without
            // further changes.
            Observables.Add(LegalForTradeVm.OnAnyPropertyChanges()
                .Throttle(TimeSpan.FromMilliseconds(200))
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(vm =>
                {
                    UpdateDeviceLevelStatus();
                }));

            // Copies each new Status onto the model, and sets Serviced to true only for Valid.
            // This runs on the task pool, so the model is updated just after the property changes.
            Observables.Add(this.OnPropertyChanges(vm => vm.Status)
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(status =>
                {
                    ServicedDevice.Status = status;
                    ServicedDevice.Serviced = status == DeviceLevelStatus.Valid;
                }));

            // When the Serviced flags settle, every spare part gets the code of the first serviced
            // service, or an empty string when none is serviced. With no serviced service, the
            // spare parts are cleared on the UI thread.
            Observables.Add(ServicesVm.Services.OnCollectionItemPropertyChange(s => s.Serviced)
                            .DistinctUntilChanged()
                            .Throttle(TimeSpan.FromMilliseconds(100))
                            .ObserveOn(TaskPoolScheduler.Default)
                            .Subscribe(data =>
                            {
                                SparePartsVm.SpareParts.ForEach(
                                    v =>
                                        v.SstNumber = ServicesVm.Services.Any(x => x.Serviced)
                                            ? ServicesVm.Services.FirstOrDefault(x => x.Serviced)?.Code
                                            : "");

                                if (ServicesVm.Services.All(x => !x.Serviced))
                                {
                                    if (SparePartsVm?.SpareParts != null)
                                    {
                                        Application.Current.Dispatcher.Invoke(() => { SparePartsVm.SpareParts.Clear(); });
                                    }
                                }

                                // For confirmation type Z530, when the device was newly added to
                                // the CSA and any of its services is serviced, a customer
                                // signature becomes required and any stored reason for skipping it
                                // is cleared.
                                if (Confirmation.Type.Code == "Z530")
                                {
                                    if (ServicedDevice.AddedNewlyToCSA)
                                    {
                                        if (ServicedDevice.Services.Any(s => s.Serviced))
                                        {
                                            Confirmation.CustomerSignatureReason = null;
                                            Confirmation.IsCustomerSignatureRequired = true;
                                        }
                                    }
                                }
                            }));

            // The popup flag depends on ContractVm.IsValid, so a settled validity change re-raises
            // it.
            Observables.Add(ContractVm.OnPropertyChanges(h => h.IsValid)
                .Throttle(TimeSpan.FromMilliseconds(100))
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(data =>
                {
                    RaisePropertyChanged(() => DisplayContractChangePopup);
                }));

            // Each distinct HazardFound value, set or cleared, makes a customer signature required
            // and clears the stored reason.
            Observables.Add(this.OnPropertyChanges(vm => vm.HazardFound)
                .DistinctUntilChanged()
                .ObserveOn(TaskPoolScheduler.Default)
                .Subscribe(status =>
                {
                    Confirmation.CustomerSignatureReason = null; 
                    Confirmation.IsCustomerSignatureRequired = true;
                }));
        }

        #endregion

        #region Properties

        /// <summary>
        /// The confirmation is shared with the parent step. Handlers in this class set its
        /// IsChanged flag and its signature fields.
        /// </summary>
        public WorkConfirmation Confirmation
        {
            get { return confirmation; }
            set
            {
                if (confirmation == value)
                    return;
                confirmation = value;
                RaisePropertyChanged(() => EditContract);
                RaisePropertyChanged(() => ViewContracts);
                RaisePropertyChanged(nameof(Confirmation));
            }
        }
        /// <summary>
        /// HazardFound and the three service notes read through ServicedDevice.Details, so
        /// replacing the device re-raises them together with the contract commands.
        /// </summary>
        public ServicedDevice ServicedDevice
        {
            get { return servicedDevice; }
            set
            {
                if (servicedDevice == value)
                    return;
                servicedDevice = value;
                RaisePropertyChanged(() => SaveContract);
                RaisePropertyChanged(() => DisplayContractChangePopup);
                RaisePropertyChanged(() => RemoveContract);
                RaisePropertyChanged(() => EditContract);
                RaisePropertyChanged(() => ViewContracts);
                RaisePropertyChanged(() => HazardFound);
                RaisePropertyChanged(() => ServiceNote1);
                RaisePropertyChanged(() => ServiceNote2);
                RaisePropertyChanged(() => ServiceNote3);
                RaisePropertyChanged(nameof(ServicedDevice));
            }
        }
        /// <summary>
        /// Raises every member that reads ServicesVm, including IsValid, HasBreakFix and
        /// HasLegalForTrade.
        /// </summary>
        public ServicesViewModel ServicesVm
        {
            get { return servicesVm; }
            set
            {
                if (servicesVm == value)
                    return;
                servicesVm = value;
                RaisePropertyChanged(() => SaveContract);
                RaisePropertyChanged(() => IsAnyServiceSelected);
                RaisePropertyChanged(() => CancelSubmitContract);
                RaisePropertyChanged(() => RemoveContract);
                RaisePropertyChanged(() => EditContract);
                RaisePropertyChanged(() => ViewContracts);
                RaisePropertyChanged(() => CancelContract);
                RaisePropertyChanged(() => ContractServices);
                RaisePropertyChanged(() => IsContractValid);
                RaisePropertyChanged(() => IsValid);
                RaisePropertyChanged(() => HasBreakFix);
                RaisePropertyChanged(() => HasLegalForTrade);
                RaisePropertyChanged(nameof(ServicesVm));
            }
        }
        /// <summary>
        /// The spare-parts, break-fix and legal-for-trade setters re-raise only the contract
        /// commands and their own name.
        /// </summary>
        public SparePartsViewModel SparePartsVm
        {
            get { return sparePartsVm; }
            set
            {
                if (sparePartsVm == value)
                    return;
                sparePartsVm = value;
                RaisePropertyChanged(() => SaveContract);
                RaisePropertyChanged(() => CancelSubmitContract);
                RaisePropertyChanged(() => CancelContract);
                RaisePropertyChanged(nameof(SparePartsVm));
            }
        }
        public BreakFixDetailViewModel BreakFixDetailVm
        {
            get { return breakFixDetailVm; }
            set
            {
                if (breakFixDetailVm == value)
                    return;
                breakFixDetailVm = value;
                RaisePropertyChanged(() => SaveContract);
                RaisePropertyChanged(() => CancelSubmitContract);
                RaisePropertyChanged(() => CancelContract);
                RaisePropertyChanged(nameof(BreakFixDetailVm));
            }
        }
        public LegalForTradeViewModel LegalForTradeVm
        {
            get { return legalForTradeVm; }
            set
            {
                if (legalForTradeVm == value)
                    return;
                legalForTradeVm = value;
                RaisePropertyChanged(() => SaveContract);
                RaisePropertyChanged(() => CancelSubmitContract);
                RaisePropertyChanged(() => CancelContract);
                RaisePropertyChanged(nameof(LegalForTradeVm));
            }
        }

        /// <summary>
        /// Equals skips unchanged values, so the Status observer sees only real transitions.
        /// </summary>
        public DeviceLevelStatus Status
        {
            get { return status; }
            set
            {
                if (Equals(status, value))
                    return;
                status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }
        /// <summary>
        /// Holds the database record found by GetDeviceFromDb. When it is null, the device has no
        /// local record and note edits are not saved through the proxy.
        /// </summary>
        public IDevice Device
        {
            get { return device; }
            set
            {
                if (device == value)
                    return;
                device = value;
                RaisePropertyChanged(() => IsLocalDbDevice);
                RaisePropertyChanged(nameof(Device));
            }
        }
        public bool IsLocalDbDevice => Device != null;
        /// <summary>
        /// Needs a serviced break-fix service. Every service must have a non-null Status, because
        /// Status.IsServiced is read directly.
        /// </summary>
        public bool HasBreakFix => ServicesVm.Services.Any(s => s.IsBreakFix && s.Status.IsServiced);
        /// <summary>
        /// True when any service has a serviced status, whatever its kind. It drives
        /// LegalForTradeVm.IsDisabled in the status observer.
        /// </summary>
        public bool HasLegalForTrade => ServicesVm.Services.Any(s => s.Status.IsServiced);
        /// <summary>
        /// Stored on the device details. A new value marks the confirmation as changed and triggers
        /// the HazardFound observer, which requires a signature.
        /// </summary>
        public bool HazardFound
        {
            get { return ServicedDevice.Details.HazardFound; }
            set
            {
                if (Equals(HazardFound, value))
                    return;
                ServicedDevice.Details.HazardFound = value;
                Confirmation.IsChanged = true;
                RaisePropertyChanged(nameof(HazardFound));
            }
        }
        /// <summary>
        /// A new note is written to the device details, and both the device and the confirmation
        /// are flagged as changed. For a device with a local record it is also written to Device
        /// and saved with a non-blocking BeginCall. The ServicedDevice notification is raised when
        /// that call completes. ServiceNote2 and ServiceNote3 follow the same steps with their own
        /// fields.
        /// </summary>
        public string ServiceNote1
        {
            get { return ServicedDevice.Details.ServiceNote1; }
            set
            {
                if (string.Equals(ServiceNote1, value, StringComparison.Ordinal))
                    return;
                ServicedDevice.Details.ServiceNote1 = value;
                ServicedDevice.Updated = true;
                Confirmation.IsChanged = true;

                if (IsLocalDbDevice)
                {
                    Device.iObjectNote1 = value;
                    // BeginCall returns before the save finishes, and each distinct note value
                    // starts one save.
                    _deviceProxy.BeginCall(x => x.AddUpdateDevice(Device, true), () => RaisePropertyChanged(() => ServicedDevice));
                }

                RaisePropertyChanged(nameof(ServiceNote1));
            }
        }
        public string ServiceNote2
        {
            get { return ServicedDevice.Details.ServiceNote2; }
            set
            {
                if (string.Equals(ServiceNote2, value, StringComparison.Ordinal))
                    return;
                ServicedDevice.Details.ServiceNote2 = value;
                ServicedDevice.Updated = true;
                Confirmation.IsChanged = true;

                if (IsLocalDbDevice)
                {
                    Device.iObjectNote2 = value;
                    _deviceProxy.BeginCall(x => x.AddUpdateDevice(Device, true), () => RaisePropertyChanged(() => ServicedDevice));
                }

                RaisePropertyChanged(nameof(ServiceNote2));
            }
        }
        public string ServiceNote3
        {
            get { return ServicedDevice.Details.ServiceNote3; }
            set
            {
                if (string.Equals(ServiceNote3, value, StringComparison.Ordinal))
                    return;
                ServicedDevice.Details.ServiceNote3 = value;
                ServicedDevice.Updated = true;
                Confirmation.IsChanged = true;

                if (IsLocalDbDevice)
                {
                    Device.iObjectNote3 = value;
                    _deviceProxy.BeginCall(x => x.AddUpdateDevice(Device, true), () => RaisePropertyChanged(() => ServicedDevice));
                }


                RaisePropertyChanged(nameof(ServiceNote3));
            }
        }

        /// <summary>
        /// Selects the tab shown in the device view. The status observer switches to 0 or 2
        /// depending on break-fix.
        /// </summary>
        public int TabSelectedIndex
        {
            get { return tabSelectedIndex; }
            set
            {
                if (Equals(tabSelectedIndex, value))
                    return;
                tabSelectedIndex = value;
                RaisePropertyChanged(nameof(TabSelectedIndex));
            }
        }

        #endregion

        #region Custom functions
        /// <summary>
        /// Updates the device level status bar in the dashboard
        /// </summary>
        public void UpdateDeviceLevelStatus()
        {
            // Default status of invalidness
            if (!ServicesVm.IsValid || !SparePartsVm.IsValid || !BreakFixDetailVm.IsValid || !LegalForTradeVm.IsValid || !ServicesVm.Services.All(x => x.IsValid))
            {
                // The checks run in a fixed order, and the first match wins. A failing child or
                // any invalid service makes the device Invalid, before completion is looked at.
                Status = DeviceLevelStatus.Invalid;
                return;
            }

            // User left this screen at least once
            if (ServicesVm.Services.All(s => s.IsAlreadyCompleted))
            {
                // All over an empty list is true, so a device with no services that passes
                // validation is reported as AlreadyCompleted.
                Status = DeviceLevelStatus.AlreadyCompleted;
                return;
            }

            // User is leaving this screen not all completed
            if (ServicesVm.Services.Where(s => !s.IsAlreadyCompleted).Any(s => s.HasPreviousStatus && !s.Status.IsCompleted))
            {
                // Incomplete means some pending service had an earlier status and is still not
                // completed. A pending service without a previous status does not count here.
                Status = DeviceLevelStatus.Incomplete;
                return;
            }

            // User is leaving this screen and all are completed
            if (ServicesVm.Services.Where(s => !s.IsAlreadyCompleted).All(s => s.Status.IsCompleted))
            {
                // Valid needs every pending service to be completed. Example: A is already
                // completed, B is completed and C is open with no previous status. Then neither
                // Incomplete nor Valid matches, and the status falls through to Ellipsis.
                Status = DeviceLevelStatus.Valid;
                return;
            }

            // Set as is
            Status = DeviceLevelStatus.Ellipsis;
        }

        /// <summary>
        /// Returns false without any call when the device has no local record. Otherwise the
        /// blocking compare call runs on a pool thread and its answer is returned.
        /// </summary>
        public async Task<bool> CheckChangesInDbAsync()
        {
            var changesInDb = false;

            if (IsLocalDbDevice)
            {
                changesInDb = await Task.Run(() => _deviceProxy.Call(x => x.CompareCSADeviceToBELDAVIKDevice(ServicedDevice.ToDevice(), ServicedDevice.Details.SAPIObjectId, Confirmation.ShipToCustomer.CustomerLocationNumber, ServicedDevice.Details.SerialNumber)));
            }

            return changesInDb;
        }

        private IDevice GetDeviceFromDb()
        {
            // The customer location comes from the device details, or from the ship-to customer
            // when the details have none.
            var customerLocationNumber = ServicedDevice.Details.CustomerLocationNumber ??
                                         Confirmation.ShipToCustomer.CustomerLocationNumber;

            // Looks up the record by SAP object id first, using the loaded Device's id when there
            // is one. If that returns null, it falls back to customer location and serial number,
            // including proposed changes. Both lookups may return null.
            return _deviceProxy.Call(x => x.GetDeviceBySAPObjectId(Device != null ? Device.SapiObjectId : ServicedDevice.Details.SAPIObjectId))
                    ?? _deviceProxy.Call(x => x.GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(customerLocationNumber, ServicedDevice.Details.SerialNumber));
        }

        public void RefreshServicedDeviceFromDb()
        {
            // A failed lookup leaves Device null and ServicedDevice unchanged.
            Device = GetDeviceFromDb();

            if (Device != null)
                ServicedDevice = Device.ToServicedDevice(ServicedDevice);
        }

        /// <summary>
        /// Calls the base cleanup first, then each child's cleanup, and finally detaches the
        /// exception handler attached in the constructor.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            ServicesVm.Cleanup();
            SparePartsVm.Cleanup();
            BreakFixDetailVm.Cleanup();
            LegalForTradeVm.Cleanup();

            _deviceProxy.ExceptionOccurred -= AsyncExceptionOccurred;
        }
        #endregion
    }
}
