/*
 * A WPF view model that extends DeviceViewModel with a larger set of editable device fields:
 * system data, contract flags, dates, notes, IP address, sticker, service hierarchy, and a
 * proposed serial number or customer. Constructors that receive an IDevice store it and copy its
 * values into the view model's properties through LoadDeviceProperties. Almost every setter routes
 * through RaiseDevicePropertyChanged, which marks the device as changed and refreshes the save and
 * validity bindings. The SerialNumber and Customer setters also run UpdateDeviceExists, which asks
 * the device service and an optional local list whether the serial number is already taken. The
 * save command writes every edited value back onto the device through ApplyDeviceProperties, sets
 * Save and closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.WPF.Core;
using DSMUtilities;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class DeviceSAPViewModel : DeviceViewModel
    {
        /// <summary>
        /// No change notification is raised for this auto-property. Most constructors set it to
        /// true. The serial-number and server-id constructors take it as an argument, and the
        /// parameterless constructor leaves it false.
        /// </summary>
        public bool CanApplySystemChanges
        {
            get;
            set;
        }

        /// <summary>
        /// Serial numbers that UpdateDeviceExists treats as already taken, compared without regard
        /// to case. When it is null, only the server lookup decides.
        /// </summary>
        private IList<string> _usedSerialNumbers
        {
            get;
            set;
        }

        public DeviceSAPViewModel()
            : base()
        {
        }

        /// <summary>
        /// Customer is assigned before _usedSerialNumbers, so the existence check that the Customer
        /// setter triggers cannot consult the list yet. The check runs again once a serial number
        /// is set.
        /// </summary>
        public DeviceSAPViewModel(ICustomer customer, IList<string> usedSerialNumbers = null)
        {
            Customer = customer;
            CustomerIsDisabled = true;
            _usedSerialNumbers = usedSerialNumbers;
            CanApplySystemChanges = true;
        }


        /// <summary>
        /// _usedSerialNumbers is assigned before SerialNumber, so the existence check that the
        /// SerialNumber setter triggers already includes the local list.
        /// </summary>
        public DeviceSAPViewModel(ICustomer customer, string serialNumber, string assetNumber,
                                  string refProductDescr, string building, string floor, string room, string altAssetNumber,
                                  string systemName, string departmentName, IList<string> usedSerialNumber = null)
        {
            Customer = customer;
            CustomerIsDisabled = true;
            _usedSerialNumbers = usedSerialNumber;
            CanApplySystemChanges = true;
            
            // Each of these goes through its property setter, so each one raises a change
            // notification and marks the device as changed. The SerialNumber setter also trims the
            // value and reruns UpdateDeviceExists.
            SerialNumber = serialNumber;
            AssetNumber = assetNumber;
            ReferenceProductDescription = refProductDescr;
            Building = building;
            Floor = floor;
            Room = room;
            AlternateAssetID = altAssetNumber;
            SystemName = systemName;
            DepartmentName = departmentName;
        }

        /// <summary>
        /// Leaves loading to the base constructor, which works from the serial number and customer
        /// location number, and only stores the system-changes flag.
        /// </summary>
        public DeviceSAPViewModel(string serialNumber, string customerLocationNumber, bool canApplySystemChanges)
            : base(serialNumber, customerLocationNumber)
        {
            CanApplySystemChanges = canApplySystemChanges;
        }

        /// <summary>
        /// Leaves loading to the base constructor, which works from the server id.
        /// CanApplySystemChanges defaults to false here.
        /// </summary>
        public DeviceSAPViewModel(long serverId, bool canApplySystemChanges = false)
            : base(serverId)
        {
            CanApplySystemChanges = canApplySystemChanges;
        }

        public DeviceSAPViewModel(IDevice device, IList<string> usedSerialNumbers = null)
        {
            CanApplySystemChanges = true;
            CustomerIsDisabled = true;
            _usedSerialNumbers = usedSerialNumbers;

            // A device that lacks a manufacturer or a model counts as new. UpdateDeviceExists only
            // reports a duplicate serial number for a new device.
            if (device.Manufacturer == null || device.Model == null)
            {
                IsNew = true;
            }
            else
            {
                IsNew = false;
            }

            // _device must be assigned before Init runs, because LoadDeviceProperties reads every
            // value from it.
            _device = device;

            Init(() =>
                     {
                         LoadDeviceProperties();
                     });
        }

        /// <summary>
        /// This constructor is used when the device comes with SAP Data
        /// and the user is not in the Device Territory.
        /// </summary>
        public DeviceSAPViewModel(IDevice device, bool isOutOfTerrory, bool applySystemChanges)
        {
            // Always set to true, whatever value is passed for isOutOfTerrory.
            IsOutOfTerritory = true;
            CanApplySystemChanges = applySystemChanges;
            CustomerIsDisabled = true;
            // IsNew stays true while the Init callback copies values, so existence checks
            // triggered by the setters in it can flag a duplicate. It is set to false only after
            // all values are assigned.
            IsNew = true;

            Init(() =>
                     {
                         _device = device;
                         LoadDeviceProperties();

                         // These values are assigned again through the setters after
                         // LoadDeviceProperties. Among other effects, the SerialNumber setter
                         // trims the value and reruns the existence check.
                         SerialNumber = device.SerialNumber;
                         AssetNumber = device.AssetNumber;
                         ReferenceProductDescription = device.ReferenceProductDescription;
                         Building = device.Building;
                         Floor = device.Floor;
                         Room = device.Room;
                         AlternateAssetID = device.AlternateAssetID;
                         SystemName = device.SystemName;
                         DepartmentName = device.DepartmentName;
                         IsNew = false;
                     });
        }

        /// <summary>
        /// The base class loads its own fields first, and the SAP-specific values are copied on
        /// top. Every setter here marks the device as changed, so the flag is reset at the end so
        /// that loading does not count as an edit.
        /// </summary>
        protected override void LoadDeviceProperties()
        {
            base.LoadDeviceProperties();

            MTReferenceProduct = _device.MTReferenceProduct;
            SystemName = _device.SystemName;
            SystemRegistrationNumber = _device.SystemRegistrationNumber;
            EnvironmentalFactors = _device.EnvironmentalFactors;
            LegalForTrade = _device.LegalForTrade;
            PurchaseDate = _device.PurchaseDate;
            InstallDate = _device.InstallDate;
            WarrantyStartDate = _device.WarrantyStartDate;
            WarrantyEndDate = _device.WarrantyEndDate;
            OutOfServiceDate = _device.OutOfServiceDate;
            LastMaintenanceDate = _device.LastMaintenanceDate;
            LastMaintenanceTechnician = _device.LastMaintenanceTechnician;
            iObjectNote1 = _device.iObjectNote1;
            iObjectNote2 = _device.iObjectNote2;
            iObjectNote3 = _device.iObjectNote3;
            IsUnderContract = _device.IsUnderContract;
            CustomerCostCenter = _device.CustomerCostCenter;
            IpAddress = _device.IpAddress;
            StickerId = _device.StickerId;
            DepartmentName = _device.DepartmentName;
            ReferenceProductDescription = _device.ReferenceProductDescription;
            ConfigurationNotes = _device.ConfigurationNotes;
            ProposedSerialNumber = _device.ProposedSerialNumber;
            ProposedCustomer = _device.ProposedCustomer;
            // A proposed customer, when present, is displayed in place of the device's current
            // customer.
            DisplayCustomer = _device.ProposedCustomer ?? _device.Customer;
            VerifiedUntilDate = _device.VerifiedUntilDate;

            // Only the hierarchy's entity id is taken from the device. The full hierarchy is
            // fetched from the service process in the current UI language, and null is kept when
            // the device has none.
            ServiceHierarchy = _device.ServiceHierarchy != null
                                            ? Proxy.Current.Factory.CreateProxy<IServiceHierarchyProcess>().Call(
                                            x => x.GetServiceHierarchy(_device.ServiceHierarchy.EntityId, TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code)) : 
                                            null;
            // The setters above set this flag to true, so it is cleared here. Otherwise a freshly
            // loaded device would enable saving straight away.
            _deviceHasChanged = false;
            // The cached proposal view model is dropped so that the next read builds a new one
            // from the Customer and SerialNumber just loaded.
            _proposeSerialNumberViewModel = null;
            RaisePropertyChanged(() => ProposeSerialNumberViewModel);
            RaisePropertyChanged(() => CanProposeChange);
        }

        private string _mTReferenceProduct;
        /// <summary>
        /// Backing field for SystemName.
        /// </summary>
        private string _systemID;
        private bool _applySystemChanges;
        private string _systemRegistrationNumber;
        private IList<IEnvironmentalFactor> _environmentalFactors;
        private bool _legalForTrade;
        private string _departmentName;
        private string _customerCostCenter;
        private string _IpAddress;
        private string _stickerId;
        private bool _addedNewlyToContract;
        private bool _isUnderContract;
        private DateTime? _purchaseDate;
        private DateTime? _installDate;
        private DateTime? _warrantyStartDate;
        private DateTime? _verifiedUntilDate;
        private DateTime? _warrantyEndDate;
        private DateTime? _outOfServiceDate;
        private DateTime? _lastMaintenanceDate;
        private string _lastMaintenanceTechnician;
        private string _iObjectNote1;
        private string _iObjectNote2;
        private string _iObjectNote3;
        private string _configurationNotes;
        private string _referenceProductDescription;
        private string _proposedSerialNumber;
        private IServiceHierarchy _serviceHierarchy;
        private ICustomer _proposedCustomer;
        private ProposeSerialNumberViewModel _proposeSerialNumberViewModel;

        /// <summary>
        /// Gets whether the user is logged in as SAP Preparation
        /// </summary>
        public bool IsSapPrep
        {
            // Returns false when no user information is available. The user type comparison
            // ignores case, so "sap preparation" also matches.
            get
            {
                var userInfo = Utilities.GetUserInformation();
                return userInfo != null && userInfo.SapUserType.Equals("SAP Preparation", StringComparison.OrdinalIgnoreCase);
            }
        }


        /// <summary>
        /// Serialnumber with validation
        /// </summary>
        public String SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                // Null and empty values are stored as they are, and anything else is trimmed, so "
                // AB12 " becomes "AB12" before the existence check runs.
                _serialNumber = string.IsNullOrEmpty(value) ? value : value.Trim();

                RaiseDevicePropertyChanged(() => SerialNumber);
                // Runs after the notification, using the trimmed value just stored.
                UpdateDeviceExists();
            }
        }

        /// <summary>
        /// Selected Customer with validation
        /// </summary>
        public ICustomer Customer
        {
            get
            {
                return _customer;
            }
            set
            {
                _customer = value;

                // Changing the customer can make an existing serial number collide, so the
                // existence check runs again.
                RaiseDevicePropertyChanged(() => Customer);

                UpdateDeviceExists();
            }
        }

        public string MTReferenceProduct
        {
            get
            {
                return _mTReferenceProduct;
            }
            set
            {
                _mTReferenceProduct = value;

                RaiseDevicePropertyChanged(() => MTReferenceProduct);
            }
        }

        public string SystemName
        {
            get
            {
                // SystemName is stored in the _systemID field.
                return _systemID;
            }
            set
            {
                _systemID = value;

                RaiseDevicePropertyChanged(() => SystemName);
            }
        }

        public bool ApplySystemChanges
        {
            get
            {
                return _applySystemChanges;
            }
            set
            {
                _applySystemChanges = value;
                RaiseDevicePropertyChanged(() => ApplySystemChanges);
            }
        }

        public string SystemRegistrationNumber
        {
            get
            {
                return _systemRegistrationNumber;
            }
            set
            {
                _systemRegistrationNumber = value;
                RaiseDevicePropertyChanged(() => SystemRegistrationNumber);
            }
        }

        public IList<IEnvironmentalFactor> EnvironmentalFactors
        {
            get
            {
                return _environmentalFactors;
            }
            set
            {
                _environmentalFactors = value;
                RaiseDevicePropertyChanged(() => EnvironmentalFactors);
            }
        }

        public bool LegalForTrade
        {
            get
            {
                return _legalForTrade;
            }
            set
            {
                _legalForTrade = value;
                RaiseDevicePropertyChanged(() => LegalForTrade);
            }
        }

        public string DepartmentName
        {
            get
            {
                return _departmentName;
            }
            set
            {
                _departmentName = value;
                RaiseDevicePropertyChanged(() => DepartmentName);
            }
        }


        public string CustomerCostCenter
        {
            get
            {
                return _customerCostCenter;
            }
            set
            {
                _customerCostCenter = value;
                RaiseDevicePropertyChanged(() => CustomerCostCenter);
            }
        }

        public string IpAddress
        {
            get
            {
                return _IpAddress;
            }
            set
            {
                _IpAddress = value;
                RaiseDevicePropertyChanged(() => IpAddress);
            }
        }

        public string StickerId
        {
            get
            {
                return _stickerId;
            }
            set
            {
                _stickerId = value;
                RaiseDevicePropertyChanged(() => StickerId);
            }
        }

        public bool AddedNewlyToContract
        {
            get
            {
                return _addedNewlyToContract;
            }
            set
            {
                _addedNewlyToContract = value;
                RaiseDevicePropertyChanged(() => AddedNewlyToContract);
            }
        }

        public bool IsUnderContract
        {
            get
            {
                return _isUnderContract;
            }
            set
            {
                _isUnderContract = value;
                RaiseDevicePropertyChanged(() => IsUnderContract);
            }
        }

        public DateTime? PurchaseDate
        {
            get { return _purchaseDate; }
            set
            {
                _purchaseDate = value;

                // purchase date has an effect on the warranty dates, that are used for validation, therefore re-validation
                RaiseDevicePropertyChanged(() => PurchaseDate);
                // Each of these extra notifications also goes through RaiseDevicePropertyChanged,
                // so each one sets the changed flag and refreshes the save bindings.
                RaiseDevicePropertyChanged(() => InstallDate);
                RaiseDevicePropertyChanged(() => WarrantyStartDate);
                RaiseDevicePropertyChanged(() => WarrantyEndDate);
                RaiseDevicePropertyChanged(() => OutOfServiceDate);
            }
        }

        public DateTime? InstallDate
        {
            get { return _installDate; }
            set
            {
                _installDate = value;

                RaiseDevicePropertyChanged(() => InstallDate);
            }
        }

        public DateTime? WarrantyStartDate
        {
            get { return _warrantyStartDate; }
            set
            {
                _warrantyStartDate = value;

                // The warrantystartdate has an influence on warrantyenddate validation
                RaiseDevicePropertyChanged(() => WarrantyStartDate);
                // Raised so that WarrantyEndDate is validated again against the new start date.
                RaiseDevicePropertyChanged(() => WarrantyEndDate);
            }
        }

        public DateTime? VerifiedUntilDate
        {
            get { return _verifiedUntilDate; }
            set
            {
                _verifiedUntilDate = value;

                // Uses plain RaisePropertyChanged, so changing this date neither marks the device
                // as changed nor refreshes the save bindings.
                RaisePropertyChanged(() => VerifiedUntilDate);
            }
        }

        public DateTime? WarrantyEndDate
        {
            get { return _warrantyEndDate; }
            set
            {
                _warrantyEndDate = value;

                RaiseDevicePropertyChanged(() => WarrantyEndDate);
            }
        }

        public DateTime? OutOfServiceDate
        {
            get { return _outOfServiceDate; }
            set
            {
                _outOfServiceDate = value;

                RaiseDevicePropertyChanged(() => OutOfServiceDate);
            }
        }

        public DateTime? LastMaintenanceDate
        {
            get
            {
                return _lastMaintenanceDate;
            }
            set
            {
                _lastMaintenanceDate = value;
                RaiseDevicePropertyChanged(() => LastMaintenanceDate);
            }
        }

        public string LastMaintenanceTechnician
        {
            get
            {
                return _lastMaintenanceTechnician;
            }
            set
            {
                _lastMaintenanceTechnician = value;
                RaiseDevicePropertyChanged(() => LastMaintenanceTechnician);
            }
        }

        public string iObjectNote1
        {
            get
            {
                return _iObjectNote1;
            }
            set
            {
                _iObjectNote1 = value;
                RaiseDevicePropertyChanged(() => iObjectNote1);
            }
        }

        public string iObjectNote2
        {
            get
            {
                return _iObjectNote2;
            }
            set
            {
                _iObjectNote2 = value;
                RaiseDevicePropertyChanged(() => iObjectNote2);
            }
        }

        public string iObjectNote3
        {
            get
            {
                return _iObjectNote3;
            }
            set
            {
                _iObjectNote3 = value;
                RaiseDevicePropertyChanged(() => iObjectNote3);
            }
        }

        public string ConfigurationNotes
        {
            get
            {
                return _configurationNotes;
            }
            set
            {
                _configurationNotes = value;
                RaiseDevicePropertyChanged(() => ConfigurationNotes);
            }
        }

        public String ReferenceProductDescription
        {
            get
            {
                return _referenceProductDescription;
            }
            set
            {
                _referenceProductDescription = value;

                RaiseDevicePropertyChanged(() => ReferenceProductDescription);
            }
        }

        public string ProposedSerialNumber
        {
            get
            {
                return _proposedSerialNumber;
            }
            set
            {
                // Trimmed in the same way as SerialNumber. Because CanProposeChange depends on
                // this value, it is notified as well.
                _proposedSerialNumber = string.IsNullOrEmpty(value) ? value : value.Trim();

                RaiseDevicePropertyChanged(() => ProposedSerialNumber);
                RaisePropertyChanged(() => CanProposeChange);
            }
        }

        public IServiceHierarchy ServiceHierarchy
        {
            get
            {
                return _serviceHierarchy;
            }
            set
            {
                _serviceHierarchy = value;
                // Uses plain RaisePropertyChanged, so assigning a hierarchy does not mark the
                // device as changed, although ApplyDeviceProperties still writes it back.
                RaisePropertyChanged(() => ServiceHierarchy);
            }
        }

        public ICustomer ProposedCustomer
        {
            get
            {
                return _proposedCustomer;
            }
            set
            {
                _proposedCustomer = value;
                RaiseDevicePropertyChanged(() => ProposedCustomer);
                // CanProposeChange reads this value, so its binding is refreshed.
                RaisePropertyChanged(() => CanProposeChange);
            }
        }

        public bool CanProposeChange
        {
            // True only while no proposal exists at all. Setting either a proposed serial number
            // such as "X1" or a proposed customer makes it false.
            get { return string.IsNullOrEmpty(ProposedSerialNumber) && ProposedCustomer == null; }
        }

        /// <summary>
        /// Backing field for IsView2Selected. Its setter also triggers validation of the three note
        /// fields.
        /// </summary>
        private bool _isView2Selected;

        public ProposeSerialNumberViewModel ProposeSerialNumberViewModel
        {
            get
            {
                // Created on first read from the Customer and SerialNumber at that moment. Later
                // changes to those properties do not rebuild it, and only LoadDeviceProperties
                // clears the cache.
                return _proposeSerialNumberViewModel ?? (_proposeSerialNumberViewModel = new ProposeSerialNumberViewModel(Customer, SerialNumber));
            }
        }

        public bool IsView1Valid
        {
            get
            {
                // Hardcoded to true, so validity from the first view never blocks anything.
                return true;
            }
        }

        public bool IsView2Selected
        {
            get
            {
                return _isView2Selected;
            }
            set
            {
                _isView2Selected = value;

                // The three note fields are validated again whenever the selected view changes, so
                // their validation results follow the current selection.
                ValidateProperty(() => iObjectNote1);
                ValidateProperty(() => iObjectNote2);
                ValidateProperty(() => iObjectNote3);
            }
        }

        /// <summary>
        /// Every device setter passes through here. It records that the device changed, notifies
        /// the property itself, and then notifies SaveCommand and IsView1Valid so that bound
        /// controls re-read them.
        /// </summary>
        protected override void RaiseDevicePropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            _deviceHasChanged = true;

            this.RaisePropertyChanged(propertySelector);
            this.RaisePropertyChanged(() => SaveCommand);
            this.RaisePropertyChanged(() => IsView1Valid);
        }

        /// <summary>
        /// Works like RaiseDevicePropertyChanged but sets the configuration flag, which
        /// SaveEVNOVIKCanExecute also checks.
        /// </summary>
        protected override void RaiseConfigurationPropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            _configurationHasChanged = true;

            this.RaisePropertyChanged(propertySelector);
            this.RaisePropertyChanged(() => SaveCommand);
            this.RaisePropertyChanged(() => IsView1Valid);
        }
        public ICommand UpdateLastMaintenanceInfoCommand
        {
            get
            {
                // A new command instance is returned on every read.
                return new DelegateCommand(UpdateLastMaintenanceInfoExecuted);
            }
        }

        private void UpdateLastMaintenanceInfoExecuted(object parameters)
        {
            // Stamps the current local time and the logged-in user's name. For example, a user
            // with first name "Ann" and last name "Lee" gives the technician value "Ann Lee".
            LastMaintenanceDate = DateTime.Now;
            var userInfo = Utilities.GetUserInformation();
            LastMaintenanceTechnician = userInfo.FirstName + " " + userInfo.LastName;
        }

        public ICommand ProposeSerialNumberCommand
        {
            get
            {
                // Copies the number entered in the proposal view model into ProposedSerialNumber.
                // That setter trims the value and refreshes CanProposeChange.
                return new DelegateCommand(obj => ProposedSerialNumber = ProposeSerialNumberViewModel.ProposedSerialNumber);
            }
        }

        #region Save and Close commands

        /// <summary>
        /// Becomes true only when the save command has run, so a caller can read it after the
        /// window closes to tell a save from a plain close.
        /// </summary>
        public bool Save { get; private set; }

        public ICommand CloseCommand
        {
            get
            {
                // Closes the window without applying anything, so Save stays false.
                return new DelegateCommand(() => WPFWindowManager.Instance.CloseWindow(this));
            }
        }

        public ICommand SaveEVNOVIKCommand
        {
            get
            {
                return new DelegateCommand(SaveEVNOVIKExecuted, SaveEVNOVIKCanExecute);
            }
        }

        private bool SaveEVNOVIKCanExecute(object parameters)
        {
            // Saving is allowed only when validation passes and either the device or the
            // configuration has been edited since loading.
            return IsValid && (DeviceHasChanged || ConfigurationHasChanged);
        }

        private void SaveEVNOVIKExecuted(object parameters)
        {
            // Save is set and the values are applied before the window closes, so the result is
            // ready when the caller resumes.
            Save = true;
            ApplyDeviceProperties();
            WPFWindowManager.Instance.CloseWindow(this);
        }

        #endregion

        /// <summary>
        /// The base class applies its own fields first. This override then copies the SAP-specific
        /// values onto the same device object.
        /// </summary>
        protected override void ApplyDeviceProperties()
        {
            base.ApplyDeviceProperties();

            // Copies every edited value back onto the device object after the base class has
            // applied its own fields.
            _device.MTReferenceProduct = this.MTReferenceProduct;
            _device.SystemName = this.SystemName;
            _device.SystemRegistrationNumber = SystemRegistrationNumber;
            _device.EnvironmentalFactors = EnvironmentalFactors;
            _device.LegalForTrade = LegalForTrade;
            _device.PurchaseDate = PurchaseDate;
            _device.InstallDate = InstallDate;
            _device.WarrantyStartDate = WarrantyStartDate;
            _device.WarrantyEndDate = WarrantyEndDate;
            _device.OutOfServiceDate = OutOfServiceDate;
            _device.LastMaintenanceDate = LastMaintenanceDate;
            _device.LastMaintenanceTechnician = LastMaintenanceTechnician;
            _device.iObjectNote1 = iObjectNote1;
            _device.iObjectNote2 = iObjectNote2;
            _device.iObjectNote3 = iObjectNote3;
            _device.CustomerCostCenter = CustomerCostCenter;
            _device.IpAddress = IpAddress;
            _device.StickerId = StickerId;
            _device.IsUnderContract = IsUnderContract;
            _device.DepartmentName = DepartmentName;
            _device.ReferenceProductDescription = ReferenceProductDescription;
            _device.ConfigurationNotes = ConfigurationNotes;
            // Proposed changes travel with the device object, and they are what the server lookup
            // in UpdateDeviceExists takes into account.
            _device.ProposedSerialNumber = ProposedSerialNumber;
            _device.ProposedCustomer = ProposedCustomer;
            // The hierarchy object fetched in LoadDeviceProperties, or null, is stored back onto
            // the device.
            _device.ServiceHierarchy = ServiceHierarchy;
        }

        /// <summary>
        /// Sets DeviceExists from the server lookup and the local list. When the customer is
        /// missing or the serial number is empty, DeviceExists keeps its previous value.
        /// </summary>
        public void UpdateDeviceExists()
        {
            var proxy = _factory.CreateProxy<IDeviceProcess>();

            if (Customer != null
                && !string.IsNullOrEmpty(SerialNumber))
            {
                // A non-null result from the lookup, which also covers devices whose proposed
                // changes use this serial number, means the customer location already has the
                // serial number.
                var exists = proxy.Call((x) => x.GetDeviceByCustomerAndSerialNumberIncludingProposedChanges(
                        Customer.CustomerLocationNumber, SerialNumber)) != null;

                // The local list is compared in lower case, so a listed "ab12" blocks a new
                // "AB12".
                if(_usedSerialNumbers != null)
                    exists = exists || _usedSerialNumbers.Any(x => x.ToLowerInvariant().Equals(SerialNumber.ToLowerInvariant()));

                // Only a new device is flagged. When an existing device is edited, its own serial
                // number is found on the server, but DeviceExists still ends up false.
                DeviceExists = exists && IsNew;
            }
        }
    }
}
