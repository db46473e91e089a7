using VALTEMEX.Data.Core;
namespace BELDAVIK.EVNOVIK.Features.Services
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Windows.Input;
    using Core;
    using Core.MVVM;
    using Core.Rx;
    using BELDAVIK.Core.Extensions;
    using BELDAVIK.EVNOVIK.Features.ServicedDevices;
    using BELDAVIK.EVNOVIK.Model;
    using BELDAVIK.WPF.Core;
    using DSMUtilities;
    using GalaSoft.MvvmLight.CommandWpf;
    using Mapping;
    using System.Reactive.Concurrency;
    using VALTEMEX.WPF.Core;
    using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

    /// <summary>
    /// Services view model
    /// </summary>
    /// <seealso cref="DSM.EVNOVIK.Core.MVVM.ViewModel" />
    public class ServicesViewModel : ViewModel
    {
        private ICommand _assignService;
        private ICommand _setAllServiced;
        private ServicedDeviceViewModel _servicedDeviceVm;
        private ObservableCollection<Service> _services;
        private Service _selectedService;
        private bool _isValid;
        private int _totalServices;
        private int _completedServices;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServicesViewModel" /> class.
        /// </summary>
        /// <param name="servicedDeviceVm">The serviced device vm.</param>
        public ServicesViewModel(ServicedDeviceViewModel servicedDeviceVm)
        {
            ServicedDeviceVm = servicedDeviceVm;

            var vmServices = servicedDeviceVm.ServicedDevice.Services;

            if (vmServices != null && vmServices.Any())
            {
                Services = vmServices.OrderBy(s => s.Description).ToObservableCollection();
                SelectedService = Services.FirstOrDefault();
                IsValid = true;
                // Only services not already completed count. For example, 5 services with 2
                // already completed gives a total of 3; if 1 of those 3 has a completed status,
                // CompletedServices is 1.
                TotalServices = Services.Count(s => !s.IsAlreadyCompleted);
                CompletedServices = Services.Where(s => !s.IsAlreadyCompleted).Count(s => s.Status != null && s.Status.IsCompleted);
            }
            else
            {
                // Starts with an empty collection rather than null so that HasBreakFix,
                // AddServices and the change subscription can use Services without null checks.
                Services = new ObservableCollection<Service>();
                SelectedService = null;
                TotalServices = 0;
                CompletedServices = 0;
            }

            // Commands and the subscription are created after Services is set, because the
            // subscription watches this specific collection instance; replacing Services later
            // would leave it watching the old one.
            InitCommands();
            SubscribeToChanges();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the assign service.
        /// </summary>
        /// <value>
        /// The assign service.
        /// </value>
        public ICommand AssignService
        {
            get
            {
                return _assignService;
            }

            private set
            {
                if (_assignService == value)
                {
                    return;
                }

                _assignService = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the set all serviced.
        /// </summary>
        /// <value>
        /// The set all serviced.
        /// </value>
        public ICommand SetAllServiced
        {
            get
            {
                return _setAllServiced;
            }

            private set
            {
                if (_setAllServiced == value)
                {
                    return;
                }

                _setAllServiced = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the serviced device vm.
        /// </summary>
        /// <value>
        /// The serviced device vm.
        /// </value>
        public ServicedDeviceViewModel ServicedDeviceVm
        {
            get
            {
                return _servicedDeviceVm;
            }

            set
            {
                if (_servicedDeviceVm == value)
                {
                    return;
                }

                _servicedDeviceVm = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the services.
        /// </summary>
        /// <value>
        /// The services.
        /// </value>
        public ObservableCollection<Service> Services
        {
            get
            {
                return _services;
            }

            set
            {
                if (_services == value)
                {
                    return;
                }

                _services = value;
                RaisePropertyChanged("HasBreakFix");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the selected service.
        /// </summary>
        /// <value>
        /// The selected service.
        /// </value>
        public Service SelectedService
        {
            get
            {
                return _selectedService;
            }

            set
            {
                if (_selectedService == value)
                {
                    return;
                }

                _selectedService = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is valid.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is valid; otherwise, <c>false</c>.
        /// </value>
        public bool IsValid
        {
            get
            {
                return _isValid;
            }

            set
            {
                if (Equals(_isValid, value))
                {
                    return;
                }

                _isValid = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the total services.
        /// </summary>
        /// <value>
        /// The total services.
        /// </value>
        public int TotalServices
        {
            get
            {
                return _totalServices;
            }

            set
            {
                if (Equals(_totalServices, value))
                {
                    return;
                }

                _totalServices = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the completed services.
        /// </summary>
        /// <value>
        /// The completed services.
        /// </value>
        public int CompletedServices
        {
            get
            {
                return _completedServices;
            }

            set
            {
                if (Equals(_completedServices, value))
                {
                    return;
                }

                _completedServices = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance has break fix.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has break fix; otherwise, <c>false</c>.
        /// </value>
        public bool HasBreakFix
        {
            get
            {
                return Services.Any(s => s.IsBreakFix);
            }
        }
        #endregion
        #region Methods

        private void SubscribeToChanges()
        {
            #region Observables

            // Take(1) marks the device's confirmation as changed on the first item change only;
            // later changes do not re-run the handler, so the flag must be cleared elsewhere if a
            // re-arm is ever needed.
            Observables.Add(
                Services.OnAnyCollectionItemChange()
                    .Take(1)
                    .ObserveOn(TaskPoolScheduler.Default)
                    .Subscribe(data => {
                        ServicedDeviceVm.Confirmation.IsChanged = true;
                    }));

            #endregion
        }

        /// <summary>
        /// Adds the services.
        /// </summary>
        /// <param name="deviceServices">The device services.</param>
        public void AddServices(List<Service> deviceServices)
        {
            // Clears before re-adding because the selection dialog returns the full list of
            // services for the device, not just the new picks.
            Services.Clear();

            deviceServices.Where(s => s.Status == null).ForEach(s => {
                // Services returned without a status get the reference sub-status with SAP Z code
                // "DS0012"; if reference data has no such entry, the status stays null.
                s.Status = DSMUtilities.ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(sss => sss.SAPZCode == "DS0012");
                // Previous status starts equal to the assigned status, so a newly added service
                // does not look changed.
                s.PreviousStatus = s.Status;
            });

            //Loop through again to see if we are adding
            //a Requested Accounting Change SST
            deviceServices.ForEach(s => {
                //If any SST of the same Code in the Request has
                //Requested Accounting Change = true, mark this one as well
                if(this.ServicedDeviceVm.DevicesVm.DeviceVms.Any(dvm => 
                    dvm.ServicesVm.Services.Any(svc => 
                        svc.Code == s.Code && svc.RequestedAccountingChange))) {
                    
                    // Carries the accounting-change flag across devices: if any device in the
                    // request already has a service of the same code flagged, the new service is
                    // flagged too. This also scans this device's own Services, which was cleared
                    // above, so only other devices count here.
                    s.RequestedAccountingChange = true;
                }
            }
            );
                     
            Services.AddRange(deviceServices);
            
            // The device model shares this collection instance, so later edits through Services
            // also reach the model.
            ServicedDeviceVm.ServicedDevice.Services = Services;
            // Selects the last service, which is the last entry returned by the dialog.
            SelectedService = Services.LastOrDefault();

            //Add Breakfix Detail or remove if needed
            if (Services.Any(s => s.IsBreakFix) && ServicedDeviceVm.BreakFixDetailVm.IsDisabled)
            {
                // A fresh break-fix detail view model replaces the disabled one once any break-fix
                // service exists; raising IsDisabled lets bindings on the new instance refresh.
                ServicedDeviceVm.BreakFixDetailVm = new BELDAVIK.EVNOVIK.Features.BreakFixDetails.BreakFixDetailViewModel(ServicedDeviceVm);
                ServicedDeviceVm.BreakFixDetailVm.TriggerPropertyChanged(vm => vm.IsDisabled);
            }

            // This runs after the block above and replaces an enabled detail view model only
            // when no break-fix service remains.
            if (!Services.Any(s => s.IsBreakFix) && !ServicedDeviceVm.BreakFixDetailVm.IsDisabled)
            {
                ServicedDeviceVm.BreakFixDetailVm = new BELDAVIK.EVNOVIK.Features.BreakFixDetails.BreakFixDetailViewModel(ServicedDeviceVm);
                ServicedDeviceVm.BreakFixDetailVm.TriggerPropertyChanged(vm => vm.IsDisabled);
            }

            // A post-paid service is recorded only if its code is neither among the confirmation's
            // available services nor already in the added post-paid list, so repeated saves do not
            // add duplicates by code.
            deviceServices.Where(x => x.AddedAsPostPaid).ForEach(y =>{
                if(ServicedDeviceVm.Confirmation.AvailableServices.FirstOrDefault(g => g.Code == y.Code) == null &&
                    ServicedDeviceVm.Confirmation.AddedPostPaidServices.FirstOrDefault(g => g.Code == y.Code) == null) {
                        ServicedDeviceVm.Confirmation.AddedPostPaidServices.Add(y);
                    }
            });

            // IsValid only goes from false to true here; once valid it stays valid even if the
            // list becomes empty.
            if (!IsValid){
                IsValid = Services.Any();
            }
        }

        /// <summary>
        /// Inits the commands.
        /// </summary>
        private void InitCommands()
        {
            AssignService = new DelegateCommand(inputRequired => {
                // A null command parameter is treated as false, so the cast to bool below does not
                // throw; a non-bool parameter still would.
                if (inputRequired == null)
                    inputRequired = false;
                    
            // A blank confirmation offers every service sub type from reference data; otherwise
            // only the confirmation's available services are offered.
            var datasetToFilterAhainst = ServicedDeviceVm.Confirmation.IsBlank 
                ? DSMUtilities.ReferenceData.Instance.ServiceSubTypes.Select(x => x.ToService()) 
                : ServicedDeviceVm.Confirmation.AvailableServices;

                    var sstVM = new ServiceSelectionViewModel(Services, datasetToFilterAhainst, ServicedDeviceVm.Confirmation, (bool)inputRequired, ServicedDeviceVm.Confirmation.AddedPostPaidServices);


                    WPFWindowManager.Instance.ShowDialogWindow(EVNOVIKViewList.SstSelection, sstVM, EVNOVIKViewList.AssignmentWizard);

                    // The dialog is modal, so IsSaved is read only after it closes; a cancelled
                    // dialog leaves Services untouched.
                    if (sstVM.IsSaved)
                    {
                    AddServices(sstVM.DeviceServices);
                    }
            });

            SetAllServiced = new RelayCommand(() => {
                // Services already completed are skipped; the rest are marked serviced and set to
                // the sub-status with SAP Z code "DS0001", or null if reference data lacks it.
                Services.Where(s => !s.IsAlreadyCompleted).ForEach(s => { 
                    s.Serviced = true;
                    s.Status = DSMUtilities.ReferenceData.Instance.ServiceSubStatuses.FirstOrDefault(sss => sss.SAPZCode == "DS0001");
                });
            },
            () => TotalServices > 0);
        }
        #endregion
    }
}
