/*
 * Backs a device lookup for one customer. It loads all of CustomerNo's devices from the ARM
 * service once and caches them. DeviceList holds the subset that passes every active filter and is
 * neither a main device nor excluded. Each filter setter, a new ExcludedDevices list and any
 * change to PeripherialDevices rerun FilterDevices, which rebuilds DeviceList in place. Validation
 * requires exactly one peripheral device, and the lookup stays enabled only until one is chosen.
 * UpdateTranslation relabels the device types from a translation dictionary.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using VALTEMEX.Core;
using DocGenerator.Core.Service.ArmService;
using VALTEMEX.WPF.Core.DataModels;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.Common;
using DocGenerator.Core.ViewModels.Templates;
using DocGenerator.Core.Model;
using System.Collections.Specialized;
using DocGenerator.Core.Service;
using DocGenerator.Core.Service.Clients;
using DocGenerator.Core.Validation;
using FluentValidation;
using FluentValidation.Results;

namespace DocGenerator.Core.ViewModels
{
    public class DeviceListViewModel : ValidatedBaseViewModel
    {
        /// <summary>
        /// Full device list from the service; AllDevices fills it lazily and every later filter
        /// pass reuses it.
        /// </summary>
        private IList<Service.ArmService.Device> _allDevices;
        private string _filterAssetNumber;
        private string _filterBuilding;
        private string _filterDescription;
        private string _filterFloor;
        private string _filterLocation;
        private string _filterManufacturer;
        private string _filterModelName;
        private string _filterModelType;
        private string _filterRoom;
        private string _filterSerialNumber;
        private ObservableCollection<DocGeneratorDevice> _peripherialDevices;
        private Service.ArmService.Device _selectedDevice;
        /// <summary>
        /// Stays false during the constructor, so the constructor's FilterDevices call never
        /// reaches the service.
        /// </summary>
        private bool _initialized;
        private List<DocGeneratorDevice> _excludedDevices;
        private string _filterDepartment;
        private string _filterSystemName;
        private DateTime? _filterInstallDate;

        /// <summary>
        /// The collections are created before FilterDevices runs, because it reads DeviceList and
        /// MainDevice. _initialized is still false at that point, so AllDevices returns an empty
        /// list. DeviceList therefore starts empty, and the first service call waits for the next
        /// filter pass.
        /// </summary>
        public DeviceListViewModel(string customerNo, List<DocGeneratorDeviceType> DeviceTypes)
        {
            this.CustomerNo = customerNo;
            DeviceList = new ObservableCollection<Service.ArmService.Device>();
            PeripherialDevices = new ObservableCollection<DocGeneratorDevice>();
            // This handler makes adds and removals in the peripheral selection refilter the list
            // and refresh IsLookUpEnabled.
            PeripherialDevices.CollectionChanged += PeripherialDevices_CollectionChanged;
            MainDevice = new List<DocGeneratorDevice>();
            this.DeviceTypes = DeviceTypes;
            FilterDevices();
            _initialized = true;
        }

        /// <summary>
        /// Returns 60% of the primary screen height: on a 1080-pixel screen that is 648, and
        /// DeviceLookupHeight, at 75% of it, is 486.
        /// </summary>
        public double PopupHeight
        {
            get
            {
                return SystemParameters.PrimaryScreenHeight * 0.6;
            }
        }

        public double DeviceLookupHeight
        {
            get
            {
                return PopupHeight * 0.75;
            }
        }

        /// <summary>
        /// Set at construction; it decides which customer's devices ResetDevices fetches.
        /// </summary>
        public string CustomerNo { get; private set; }

        public ObservableCollection<Service.ArmService.Device> DeviceList { get; private set; }
        /// <summary>
        /// After construction, the first read loads the devices and caches them. Before
        /// construction finishes, the getter returns a fresh empty list and caches nothing.
        /// </summary>
        public IList<Service.ArmService.Device> AllDevices
        {
            get
            {
                if (_allDevices == null && _initialized)
                {
                    _allDevices = ResetDevices();
                }
                return _allDevices ?? new List<Service.ArmService.Device>();
            }
        }

        public List<DocGeneratorDevice> ExcludedDevices
        {
            get
            {
                return _excludedDevices;
            }

            // Replacing the list refilters at once. Entries are matched to devices by
            // SerialNumber.
            set
            {
                _excludedDevices = value;
                FilterDevices();
            }
        }

        /// <summary>
        /// Like every filter property in this class, the setter stores the value, notifies the view
        /// and rebuilds DeviceList straight away.
        /// </summary>
        public string FilterModelName
        {
            get
            {
                return _filterModelName;
            }

            set
            {
                _filterModelName = value;
                this.RaisePropertyChanged(() => FilterModelName);
                FilterDevices();
            }
        }

        public string FilterModelType
        {
            get
            {
                return _filterModelType;
            }

            set
            {
                _filterModelType = value;
                this.RaisePropertyChanged(() => FilterModelType);
                FilterDevices();
            }
        }

        public string FilterManufacturer
        {
            get
            {
                return _filterManufacturer;
            }

            set
            {
                _filterManufacturer = value;
                this.RaisePropertyChanged(() => FilterManufacturer);
                FilterDevices();
            }
        }

        public string FilterLocation
        {
            get
            {
                return _filterLocation;
            }

            set
            {
                _filterLocation = value;
                this.RaisePropertyChanged(() => FilterLocation);
                FilterDevices();
            }
        }

        public string FilterSerialNumber
        {
            get
            {
                return _filterSerialNumber;
            }

            set
            {
                _filterSerialNumber = value;
                this.RaisePropertyChanged(() => FilterSerialNumber);
                FilterDevices();
            }
        }

        public string FilterAssetNumber
        {
            get
            {
                return _filterAssetNumber;
            }

            set
            {
                _filterAssetNumber = value;
                this.RaisePropertyChanged(() => FilterAssetNumber);
                FilterDevices();
            }
        }

        public string FilterDescription
        {
            get
            {
                return _filterDescription;
            }
            set
            {
                _filterDescription = value;
                this.RaisePropertyChanged(() => FilterDescription);
                FilterDevices();
            }
        }

        public string FilterBuilding
        {
            get
            {
                return _filterBuilding;
            }
            set
            {
                _filterBuilding = value;
                this.RaisePropertyChanged(() => FilterBuilding);
                FilterDevices();
            }
        }

        public string FilterFloor
        {
            get
            {
                return _filterFloor;
            }
            set
            {
                _filterFloor = value;
                this.RaisePropertyChanged(() => FilterFloor);
                FilterDevices();
            }
        }

        public string FilterRoom
        {
            get
            {
                return _filterRoom;
            }
            set
            {
                _filterRoom = value;
                this.RaisePropertyChanged(() => FilterRoom);
                FilterDevices();
            }
        }

        /// <summary>
        /// Only notifies the view; it has no effect on filtering or validation.
        /// </summary>
        public Service.ArmService.Device SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }

            set
            {
                _selectedDevice = value;
                this.RaisePropertyChanged(() => SelectedDevice);
            }
        }

        /// <summary>
        /// The getter ignores the stored base value and reruns the validator on every read, so it
        /// always reflects the current PeripherialDevices. The setter only writes the base value.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return InternalValidation().IsValid;
            }

            set
            {
                base.IsValid = value;
            }
        }

        public ObservableCollection<DocGeneratorDevice> PeripherialDevices
        {
            get
            {
                return _peripherialDevices;
            }

            set
            {
                _peripherialDevices = value;
                this.RaisePropertyChanged(() => PeripherialDevices);
            }
        }

        /// <summary>
        /// Devices listed here are kept out of DeviceList by SerialNumber.
        /// </summary>
        public List<DocGeneratorDevice> MainDevice { get; set; }

        public List<DocGeneratorDeviceType> DeviceTypes { get; set; }

        /// <summary>
        /// Clears the cache and fetches all devices for CustomerNo, disposing the service client
        /// before returning. The AllDevices getter, not this method, stores the result in
        /// _allDevices.
        /// </summary>
        protected IList<Service.ArmService.Device> ResetDevices()
        {
            _allDevices = null;
            Service.ArmService.Device[] deviceList;
            using (var armServiceClient = ServiceClient.GetArmServiceClient())
            {
                deviceList = armServiceClient.Service.GetFastAllDevices(CustomerNo);
            }

            return deviceList.ToList();
        }

        /// <summary>
        /// Clears and refills DeviceList in place, so views stay bound to the same collection
        /// instance. A device is shown when every condition passes and its SerialNumber appears in
        /// neither MainDevice nor ExcludedDevices. With no filters set, every condition check
        /// passes. A null ExcludedDevices excludes nothing.
        /// </summary>
        protected void FilterDevices()
        {
            var filters = GetFilterConditions();
            DeviceList.Clear();

            foreach (var device in AllDevices)
            {
                // MainDevice is checked for every device; the constructor sets it to an empty
                // list.
                if (filters.All(x => x(device)) && MainDevice.FirstOrDefault(f => f.SerialNumber == device.SerialNumber) == null)
                {

                    if (ExcludedDevices != null)
                    {
                        // Matched by SerialNumber only, so an excluded entry hides any device with
                        // that number.
                        if (ExcludedDevices.FirstOrDefault(z => z.SerialNumber == device.SerialNumber) == null)
                        {
                            DeviceList.Add(device);
                        }
                    }
                    else
                    {
                        DeviceList.Add(device);
                    }

                }
            }

            this.RaisePropertyChanged(() => DeviceList);
        }

        /// <summary>
        /// Builds one predicate per filter that has a value. Each text filter is a case-insensitive
        /// prefix match, so "hp" matches "HP LaserJet" but not "Color HP". The method is virtual,
        /// so a subclass can add or replace conditions.
        /// </summary>
        protected virtual List<Func<Service.ArmService.Device, bool>> GetFilterConditions()
        {
            var filterConditions = new List<Func<Service.ArmService.Device, bool>>();

            if (!string.IsNullOrEmpty(_filterModelName))
            {
                // The lambdas read the filter fields when they are evaluated, not when they are
                // built. FilterDevices evaluates them right away, so both happen at the same
                // moment.
                filterConditions.Add(x => x.ModelName.ToLowerInvariant().StartsWith(_filterModelName.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterModelType))
            {
                filterConditions.Add(x => x.ModelType.ToLowerInvariant().StartsWith(_filterModelType.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterManufacturer))
            {
                filterConditions.Add(x => x.Manufacturer.ToLowerInvariant().StartsWith(_filterManufacturer.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterSerialNumber))
            {
                filterConditions.Add(x => x.SerialNumber.ToLowerInvariant().StartsWith(_filterSerialNumber.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterAssetNumber))
            {
                // From here down, a device whose field is null or empty never matches an active
                // filter on that field.
                filterConditions.Add(x => !string.IsNullOrEmpty(x.AssetNumber) && x.AssetNumber.ToLowerInvariant().StartsWith(_filterAssetNumber.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterDescription))
            {
                filterConditions.Add(x => !string.IsNullOrEmpty(x.Description) && x.Description.ToLowerInvariant().StartsWith(_filterDescription.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterBuilding))
            {
                filterConditions.Add(x => !string.IsNullOrEmpty(x.Building) && x.Building.ToLowerInvariant().StartsWith(_filterBuilding.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterFloor))
            {
                filterConditions.Add(x => !string.IsNullOrEmpty(x.Floor) && x.Floor.ToLowerInvariant().StartsWith(_filterFloor.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterRoom))
            {
                filterConditions.Add(x => !string.IsNullOrEmpty(x.Room) && x.Room.ToLowerInvariant().StartsWith(_filterRoom.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterLocation))
            {
                filterConditions.Add(x => !string.IsNullOrEmpty(x.Location) && x.Location.ToLowerInvariant().StartsWith(_filterLocation.ToLowerInvariant()));
            }


            if (!string.IsNullOrEmpty(_filterDepartment))
            {
                filterConditions.Add(x => !string.IsNullOrEmpty(x.DepartmentName) && x.DepartmentName.ToLowerInvariant().StartsWith(_filterDepartment.ToLowerInvariant()));
            }

            if (!string.IsNullOrEmpty(_filterSystemName))
            {
                filterConditions.Add(x => !string.IsNullOrEmpty(x.SystemName) && x.SystemName.ToLowerInvariant().StartsWith(_filterSystemName.ToLowerInvariant()));
            }

            // Compares only day, month and year, so a device installed at any time on the chosen
            // day matches.
            if (_filterInstallDate.HasValue)
            {
                filterConditions.Add(x => x.InstallDate.HasValue &&
                x.InstallDate.Value.Day == _filterInstallDate.Value.Day &&
                x.InstallDate.Value.Month == _filterInstallDate.Value.Month &&
                x.InstallDate.Value.Year == _filterInstallDate.Value.Year);
            }

            return filterConditions;
        }

        /// <summary>
        /// True only while no peripheral device has been chosen.
        /// </summary>
        public bool IsLookUpEnabled
        {
            get { return PeripherialDevices.Count < 1; }
        }

        public string FilterDepartment
        {
            get
            {
                return _filterDepartment;
            }

            set
            {
                _filterDepartment = value;
                this.RaisePropertyChanged(() => FilterDepartment);
                FilterDevices();
            }
        }

        public string FilterSystemName
        {
            get
            {
                return _filterSystemName;
            }

            set
            {
                _filterSystemName = value;
                this.RaisePropertyChanged(() => FilterSystemName);
                FilterDevices();
            }
        }

        public DateTime? FilterInstallDate
        {
            get
            {
                return _filterInstallDate;
            }

            set
            {
                _filterInstallDate = value;
                this.RaisePropertyChanged(() => FilterInstallDate);
                FilterDevices();
            }
        }

        /// <summary>
        /// Keeps DeviceList and the lookup's enabled state in step with the peripheral selection.
        /// </summary>
        public void PeripherialDevices_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            FilterDevices();
            this.RaisePropertyChanged(() => IsLookUpEnabled);
        }

        /// <summary>
        /// Runs DeviceListViewModelValidator against this instance; IsValid calls it on every read.
        /// </summary>
        public override ValidationResult InternalValidation()
        {
            return ValidationHelper.Validate<DeviceListViewModelValidator, DeviceListViewModel>(this);
        }

        /// <summary>
        /// After the base update, each device type whose Name matches regex uses its first captured
        /// group as a translation key and takes its Label from that entry. A device type with no
        /// match, or whose key is missing, keeps its current Label.
        /// </summary>
        public override void UpdateTranslation(ObservableDictionary<string, string> translation)
        {
            base.UpdateTranslation(translation);
            DeviceTypes.ForEach(x =>
            {
                var match = regex.Match(x.Name);
                if (match.Success)
                {
                    var key = match.Groups[1].Value;
                    if (translation.ContainsKey(key))
                    {
                        x.Label = translation[key];
                    }
                }
            });
        }
    }

    /// <summary>
    /// Has one rule: exactly one peripheral device must be selected, so zero or several fail
    /// validation.
    /// </summary>
    public class DeviceListViewModelValidator : AbstractValidator<DeviceListViewModel>
    {

        public DeviceListViewModelValidator()
        {
            
            RuleFor(rl => rl.PeripherialDevices)
                .Cascade(CascadeMode.StopOnFirstFailure)
                .Must(OnlyOneDeviceSelected);
        }

        bool OnlyOneDeviceSelected(ObservableCollection<DocGeneratorDevice> devCollection)
        {
            return devCollection.Count == 1;
        }
    }
}
