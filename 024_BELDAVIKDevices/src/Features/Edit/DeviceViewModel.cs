/*
 * Backs a WPF screen that creates or edits a device. It holds the editable fields, rebuilds
 * dependent data when selections change, and writes the result through the device service and
 * per-type configuration proxies. Every other constructor first runs the parameterless one, which
 * creates services, child view models, reactive subscriptions and commands. The others then fill
 * fields from a stored device or from an EVNOVIK context. The Save command builds a device from
 * this view model and the shared DeviceDetails, resolves or creates the manufacturer and model,
 * and saves the device before its configuration and environmental factors, which need the saved
 * id. Save and Cancel both close the window and report the outcome through Saved.
 */
using VALTEMEX.Data.Core;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Threading.Tasks;
using BELDAVIK.Devices.Features.Configurations;
using BELDAVIK.Devices.Service;
using BELDAVIK.WPF.Core;
using ExpressMapper.Extensions;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Entities;
using Castle.Core.Logging;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Customers.Features;
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.Devices.Features.Edit.Providers;
using BELDAVIK.Devices.Features.Model;
using BELDAVIK.Devices.Legacy.Dto;
using BELDAVIK.Devices.Mapping;
using BELDAVIK.WPF.MVVM;
using BELDAVIK.WPF.Navigation;
using BELDAVIK.WPF.Theme.Mahapps;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.WPF.Core;
using MahApps.Metro.SimpleChildWindow;
using MaterialDesignThemes.Wpf;
using Microsoft.Practices.ServiceLocation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using BELDAVIK.Devices.Features.LinkedDevices;
using VALTEMEX.Service.Proxy;
using BELDAVIK.Core.MVVM;
using DSMUtilities;
using System.Reactive.Linq;
using DynamicData.Binding;
using DSMUtilities.Localization;
using VALTEMEX.Client.BELDAVIK.Business.Contracts;
using VALTEMEX.Core;
using Mapper = AutoMapper.Mapper;

namespace BELDAVIK.Devices.Features.Edit
{
    /// <summary>
    /// Disposables and StartValidationAsync, used in the constructor, are inherited from this base.
    /// </summary>
    public class DeviceViewModel : BELDAVIK.Core.MVVM.ValidatedViewModel
    {
        #region Member variables

        /// <summary>
        /// Resolved through the service locator. It supplies department and system lists, the
        /// duplicate serial check in EditCustomer, and the device save itself.
        /// </summary>
        private readonly IDeviceService _deviceService;
        /// <summary>
        /// Created directly and disposed with this view model. It caches manufacturers and models
        /// for the current model type, and that cache is cleared and refreshed whenever the model
        /// type changes.
        /// </summary>
        private readonly IModelService _modelService;
        /// <summary>
        /// Loads the translated environmental factor list and the factors already assigned to a
        /// stored device, and assigns factors after a save.
        /// </summary>
        private readonly IEnvironmentalFactorLocalService _environmentalFactorService;
        /// <summary>
        /// Used only on save, to fetch the range type of a weighing configuration from its
        /// instrument type and ranges.
        /// </summary>
        private readonly IProxy<IRangeTypeProcess> _rangeTypeProxy;
        /// <summary>
        /// This proxy and the three below each load and store the configuration for one model type:
        /// Weighing, CheckWeigher, Dimensioning and Barcode, in that order.
        /// </summary>
        private readonly IProxy<IDeviceWeighingConfigurationProcess> _weighingProxy;
        private readonly IProxy<IDeviceAutomaticWeighingConfigurationProcess> _automaticWeighingProxy;
        private readonly IProxy<IDeviceDimensioningConfigurationProcess> _dimensioningProxy;
        private readonly IProxy<IDeviceBarcodeConfigurationProcess> _barcodeProxy;
        /// <summary>
        /// Looks up the sales org that SetSalesOrgToDevice attaches to devices saved by SAP users.
        /// </summary>
        private readonly IProxy<ISalesOrgProcess> _salesOrgProxy;
        /// <summary>
        /// Shared by DetailsVm, LifeCycleVm, ServiceInfoVm and EnvironmentalFactorsVm, so edits in
        /// any of them land in the same object that Save converts to a device. The edit
        /// constructors replace it and rebuild those view models over the new object.
        /// </summary>
        private readonly DeviceDetails _deviceDetails;
        protected readonly ILogger Logger;
        /// <summary>
        /// Read once from the current user's information in the parameterless constructor and not
        /// changed afterwards.
        /// </summary>
        private bool _isSap;
        private bool _isSapPrep;
        /// <summary>
        /// Set only by the two EVNOVIK constructors.
        /// </summary>
        private bool _isEVNOVIK;
        /// <summary>
        /// True after a save that finished without an exception; false after cancel or a failed
        /// save.
        /// </summary>
        private bool _saved;
        /// <summary>
        /// Sales org code passed by the EVNOVIK constructors; when non-empty it replaces the user's
        /// default service provider as the source of the sales org on save.
        /// </summary>
        private string _evnovikCustomerSalesOrg;
        private bool _applySystemChanges;
        private string _sapIObjectId;
        /// <summary>
        /// Stored device being edited. Null when creating, which, like an id of 0, makes IsNew
        /// true.
        /// </summary>
        private DeviceModel _dbDevice;
        /// <summary>
        /// Device built by Save; after a run that reaches the device service it holds the device
        /// the service returned.
        /// </summary>
        private IDevice _savedDevice;
        private ICustomer _customer;
        /// <summary>
        /// Customer change awaiting approval. While set, it takes precedence for the displayed
        /// location, the tooltip, the linked-device lists and department loading.
        /// </summary>
        private ICustomer _proposedCustomer;
        private IList<ModelTypeModel> _modelTypes;
        private ModelTypeModel _modelType;
        private IManufacturer _manufacturer;
        /// <summary>
        /// Free text for the manufacturer; used to find or create a manufacturer when none is
        /// selected.
        /// </summary>
        private string _enteredManufacturerName;
        private string _enteredModelName;
        private ManufacturerProvider _manufacturerProvider;
        private ModelProvider _modelProvider;
        private IModel _model;
        private IList<DeviceDepartment> _departments;
        private IList<BELDAVIK.Devices.Dto.DeviceSystem> _systems;
        private string _serialNumber;
        /// <summary>
        /// Serial number change awaiting approval; DisplayedSerialNumber prefers it over the stored
        /// one.
        /// </summary>
        private string _proposedSerialNumber;
        private bool _serialNumberExists;
        private string _assetNumber;
        private string _stickerId;
        private bool _addedNewlyToContract;
        private string _alternateAssetID;
        private DeviceDepartment _department;
        private string _departmentName;
        private BELDAVIK.Devices.Dto.DeviceSystem _system;
        private string _systemName;
        private string _locationNotes;
        private string _building;
        private string _floor;
        private string _room;
        private string _referenceProductDescription;
        private DateTime? _lastMaintenanceDate;
        private bool _dataHasChanged;
        /// <summary>
        /// Type-specific configuration view model. It is null when the model type has none or no
        /// type handler has set one, and it counts toward IsValid when present.
        /// </summary>
        private ValidatedViewModel _configVm;

        #endregion

        /// <summary>
        /// Hooks every factor of the current details so SelectedEnvironmentalFactorsCounter is
        /// re-raised on each check change. It must be paired with the unsubscribe method on the
        /// same list.
        /// </summary>
        private void SubscribeToEnvFactorCheckedChanged()
        {
            foreach (var envFactor in _deviceDetails.EnvironmentalFactors)
            {
                envFactor.IsCheckedChanged += OnEnvFactorCheckedChanged;
            }
        }

        /// <summary>
        /// Detaches the handler only from the factors of the current _deviceDetails; factors of a
        /// replaced details object keep theirs.
        /// </summary>
        private void UnsubscribeFromEnvFactorCheckedChanged()
        {
            foreach (var envFactor in _deviceDetails.EnvironmentalFactors)
            {
                envFactor.IsCheckedChanged -= OnEnvFactorCheckedChanged;
            }
        }

        /// <summary>
        /// Requests factors for the current UI language, passing the default language's two-letter
        /// code as a fallback, and turns each one into a checkable view entity. Callers that need
        /// stored selections set IsChecked afterwards, as both edit constructors do.
        /// </summary>
        private List<EnvironmentalFactor> GetEnvironmentalFactorsWithTranslations(IEnvironmentalFactorLocalService environmentalFactorsService)
        {
            // A null service raises ArgumentNullException before any translation lookup.
            if (environmentalFactorsService == null) throw new ArgumentNullException("environmentalFactorsService");
            return
                environmentalFactorsService.GetTranslations(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code,
                    TranslationFactory.Instance.TranslationSupport.DefaultLanguage.TwoLetterCode)
                    .Select(t => t.ToEnvironmentalFactorVm())
                    .
                    ToList();
        }

        /// <summary>
        /// Shared setup, run first by every other constructor: services and proxies, the user's SAP
        /// roles, model types, empty details with their child view models, the reactive
        /// subscriptions and the commands, then validation. Used on its own, it opens the screen
        /// for a new device.
        /// </summary>
        public DeviceViewModel()
        {
            Logger = ServiceLocator.Current.GetInstance<ILogger>();

            // Create title; both edit constructors overwrite it.
            Title = TranslationSupport.GetText("DEVICE_CREATE");

            _deviceService = ServiceLocator.Current.GetInstance<IDeviceService>();
            _modelService = new ModelService();
            _environmentalFactorService = new EnvironmentalFactorLocalService();
            _weighingProxy = Proxy.Current.Factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
            _automaticWeighingProxy = Proxy.Current.Factory.CreateProxy<IDeviceAutomaticWeighingConfigurationProcess>();
            _rangeTypeProxy = Proxy.Current.Factory.CreateProxy<IRangeTypeProcess>();
            _dimensioningProxy = Proxy.Current.Factory.CreateProxy<IDeviceDimensioningConfigurationProcess>();
            _barcodeProxy = Proxy.Current.Factory.CreateProxy<IDeviceBarcodeConfigurationProcess>();
            _salesOrgProxy = Proxy.Current.Factory.CreateProxy<ISalesOrgProcess>();

            // IsSapPrep goes through its setter so bindings on CanEdit are notified as well.
            _isSap = Utilities.GetUserInformation().IsSap;
            IsSapPrep = Utilities.GetUserInformation().IsSapPrep;

            // Model types must exist before the edit constructors look up ModelType by name.
            SetModelTypes();

            // Empty lists keep the Any checks in ShowDepartmentDevices and ShowSystemDevices from
            // failing before any customer is loaded.
            Departments = new List<DeviceDepartment>();
            Systems = new List<BELDAVIK.Devices.Dto.DeviceSystem>();

            // These details start with only the translated factor list; the edit constructors
            // replace the object.
            _deviceDetails = new DeviceDetails
            {
                EnvironmentalFactors = GetEnvironmentalFactorsWithTranslations(_environmentalFactorService)
            };
            DetailsVm = new DeviceDetailsViewModel(_deviceDetails);
            LifeCycleVm = new DeviceLifeCycleViewModel(_deviceDetails, true);
            ServiceInfoVm = new DeviceServiceInfoViewModel(_deviceDetails);
            EnvironmentalFactorsVm = new EnvironmentalFactorsViewModel(_deviceDetails);
            SubscribeToEnvFactorCheckedChanged();

            ManufacturerProvider = new ManufacturerProvider();
            ModelProvider = new ModelProvider();

            // Reacts to each non-null model type, including the initial value, skipping repeats of
            // the same value. Each new type clears the model cache, reloads manufacturers and
            // models for that type, and picks the matching configuration view model.
            var mtSub = this.WhenValueChanged(x => x.ModelType).ObserveOnDispatcher().Where(x => x != null).DistinctUntilChanged().Subscribe(async type =>
            {
                try
                {
                    // Clear is awaited so the refresh calls below run against an emptied cache.
                    await _modelService.Clear();
                    _modelService.RefreshManufacturers(type.EntityId.Id);
                    // With no manufacturer selected, models are loaded under a fixed default
                    // manufacturer name.
                    _modelService.RefreshModels(type.EntityId.Id, (ManufacturerName ?? "Example Instruments"));

                    // For a new device a type change drops the manufacturer, the model and both
                    // typed names, because they were chosen for the previous type. Stored devices
                    // keep the values loaded into them.
                    if (IsNew)
                    {
                        Manufacturer = null;
                        Model = null;
                        EnteredModelName = null;
                        EnteredManufacturerName = null;
                    }

                    // Out-of-territory devices get no configuration view model here, so ConfigVm
                    // keeps its current value.
                    if (!IsOutOfTerritory)
                    {
                        // A new device gets an empty configuration. A stored device loads its
                        // configuration by device id and falls back to an empty one when nothing
                        // is stored. The same pattern repeats for each type below.
                        if (ModelType.Name == "Weighing")
                        {
                            if (IsNew)
                            {
                                ConfigVm = new WeighingConfigViewModel(this);
                            }
                            else
                            {
                                // The weighing lookup takes the whole entity id, while the other
                                // three take its numeric Id.
                                var config = _weighingProxy.Call(x => x.GetDeviceWeighingConfigurationByDevice(DbDevice.EntityId));
                                ConfigVm = config != null ? new WeighingConfigViewModel(this, config) : new WeighingConfigViewModel(this);
                            }
                        }
                        else if (ModelType.Name == "Dimensioning")
                        {
                            if (IsNew)
                            {
                                ConfigVm = new DimensioningConfigViewModel(this);
                            }
                            else
                            {
                                var config = _dimensioningProxy.Call(x => x.GetDeviceDimensioningConfigurationByDevice(DbDevice.EntityId.Id));
                                ConfigVm = config != null ? new DimensioningConfigViewModel(this, config) : new DimensioningConfigViewModel(this);
                            }
                        }
                        else if (ModelType.Name == "Barcode")
                        {
                            // The barcode configuration gets no reference to this view model; its
                            // CanEdit is copied from this view model once, right after creation.
                            if (IsNew)
                            {
                                ConfigVm = new BarcodeConfigViewModel();
                            }
                            else
                            {
                                var config = _barcodeProxy.Call(x => x.GetDeviceBarcodeConfigurationByDevice(DbDevice.EntityId.Id));
                                ConfigVm = config != null ? new BarcodeConfigViewModel(config) : new BarcodeConfigViewModel();
                            }

                            ((BarcodeConfigViewModel)ConfigVm).CanEdit = CanEdit;
                        }
                        else if (ModelType.Name == "CheckWeigher")
                        {
                            if (IsNew)
                            {
                                ConfigVm = new AWIConfigWrapperViewModel(this);
                            }
                            else
                            {
                                var config = _automaticWeighingProxy.Call(x => x.GetDeviceAutomaticWeighingConfigurationByDevice(DbDevice.EntityId.Id));
                                ConfigVm = config != null ? new AWIConfigWrapperViewModel(this, config) : new AWIConfigWrapperViewModel(this);
                            }
                        }
                        else if (ConfigVm != null)
                        {
                            // Any other type hides and drops the current configuration, so IsValid
                            // no longer includes it and EditConfig's condition becomes false.
                            ConfigVm.IsInView = false;
                            ConfigVm = null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in this handler is logged, shown as a generic error, and closes
                    // the window, discarding unsaved input.
                    Logger.Error("Error on modeltype changed", ex);
                    WPFMessageManager.Instance.DisplayMessage(TranslationSupport.GetText("DEVICE_EDIT_UNEXPECTED_ERROR"));
                    WPFWindowManager.Instance.CloseWindow(this);
                }

                // The commands' CanExecute conditions read ModelType and ConfigVm, so WPF is asked
                // to requery after every change, including after a failure.
                CommandManager.InvalidateRequerySuggested();
            });

            // The false argument skips the initial value, so only later customer changes load
            // lists. Changes are also ignored while a proposed customer exists, because the
            // proposed-customer subscription below loads the lists then.
            var customerSub = this.WhenValueChanged(x => x.Customer, false).ObserveOnDispatcher().Where(x => ProposedCustomer == null).DistinctUntilChanged().Subscribe(async cust =>
            {
                try
                {
                    // Lists are loaded for the customer's location. The typed department and
                    // system names are then matched with exact, case-sensitive equality to restore
                    // a selection. Example: DepartmentName "Lab" with a loaded department named
                    // "Lab" selects it; a department named "lab" would not.
                    Departments = await _deviceService.GetAllDepartments(cust.CustomerLocationNumber);
                    Department = Departments.FirstOrDefault(x => x.Name == DepartmentName);
                    Systems = await _deviceService.GetAllSystems(cust.CustomerLocationNumber);
                    System = Systems.FirstOrDefault(x => x.Name == SystemName);

                    CommandManager.InvalidateRequerySuggested();
                }
                catch (Exception ex)
                {
                    Logger.Error("Error on customer changed", ex);
                    WPFMessageManager.Instance.DisplayMessage(TranslationSupport.GetText("DEVICE_EDIT_UNEXPECTED_ERROR"));
                    WPFWindowManager.Instance.CloseWindow(this);
                }
            });

            // Same loading as for Customer, but keyed on the proposed customer's location and
            // without the filter.
            var proposedCustomerSub = this.WhenValueChanged(x => x.ProposedCustomer, false).ObserveOnDispatcher().DistinctUntilChanged().Subscribe(async pcust =>
            {
                try
                {
                    Departments = await _deviceService.GetAllDepartments(pcust.CustomerLocationNumber);
                    Department = Departments.FirstOrDefault(x => x.Name == DepartmentName);
                    Systems = await _deviceService.GetAllSystems(pcust.CustomerLocationNumber);
                    System = Systems.FirstOrDefault(x => x.Name == SystemName);

                    CommandManager.InvalidateRequerySuggested();                    
                }
                catch (Exception ex)
                {
                    Logger.Error("Error on proposedcustomer changed", ex);
                    WPFMessageManager.Instance.DisplayMessage(TranslationSupport.GetText("DEVICE_EDIT_UNEXPECTED_ERROR"));
                    WPFWindowManager.Instance.CloseWindow(this);
                }
            });

            // Typing is throttled by 500 ms. When the typed department name no longer matches the
            // selected department, ignoring case, the selection is cleared so the save treats it as a new
            // department rather than renaming the existing one. The shared Department object in the
            // list keeps its Id.
            var deptNameSub = this
                .WhenValueChanged(x => x.DepartmentName)
                .ObserveOnDispatcher()
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Where(x => x != null)
                .DistinctUntilChanged()
                .Subscribe(deptName =>
                {
                    if (DepartmentId != null && !deptName.Equals(Department.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        Department = null;
                    }
                });

            // After 500 ms without typing, tries to turn the typed model name into a stored model.
            // If no manufacturer is selected, it first resolves one from the typed manufacturer
            // name, then looks up a model by type, manufacturer and name.
            var modelNameSub = this
                .WhenValueChanged(x => x.EnteredModelName)
                .ObserveOnDispatcher()
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Where(x => x != null)
                .DistinctUntilChanged()
                .Subscribe(modelName =>
                {
                    if (Manufacturer == null)
                    {
                        var manu = _modelService.GetManufacturerByName(EnteredManufacturerName);
                        if (manu != null)
                        {
                            Manufacturer = manu;
                        }
                    }

                    LightModel lightModel = null;
                    // The lookup needs a stored manufacturer (id above 0) and a model type;
                    // otherwise Model is left unchanged.
                    if ((Manufacturer != null) && 
                        (Manufacturer.EntityId.Id > 0) && 
                        (ModelType != null))
                    {
                        lightModel = _modelService.GetModelByManufacturerAndModelType(ModelType.EntityId.Id, Manufacturer.EntityId.Id, EnteredModelName);
                    }

                    if (lightModel != null)
                    {
                        // The light result is used only for its id, so the full model is fetched.
                        // If that returns null, the model is fetched by name and manufacturer name
                        // instead.
                        Model = _modelService.GetModelById(lightModel.Id);
                        if (Model == null)
                        {
                            Model = _modelService.GetModelByNameAndManufacturer(EnteredModelName, ManufacturerName);
                        }
                    }
                });

            var systNameSub = this
                .WhenValueChanged(x => x.SystemName)
                .ObserveOnDispatcher()
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Where(x => x != null)
                .DistinctUntilChanged()
                .Subscribe(systName =>
                {
                    // Same rule as for departments: a system name that differs from the selected
                    // system, ignoring case, detaches it by clearing the selection.
                    if (SystemId != null && !systName.Equals(System.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        System = null;
                    }
                });

            // Choosing a department copies its name into DepartmentName. The department-name
            // subscription then sees a matching name and keeps the selection.
            var deptSub = this.WhenValueChanged(x => x.Department).ObserveOnDispatcher().DistinctUntilChanged().Where(x => x != null).Subscribe(dept =>
            {
                DepartmentName = dept.Name;
            });

            // Choosing a manufacturer, or a model below, writes its displayed name into the typed
            // field, keeping text and selection in step.
            var manuSub = this.WhenValueChanged(x => x.Manufacturer).ObserveOnDispatcher().Where(x => x != null).DistinctUntilChanged().Subscribe(dept =>
            {
                EnteredManufacturerName = Manufacturer.DisplayedName;
            });
            var modelSub = this.WhenValueChanged(x => x.Model).ObserveOnDispatcher().Where(x => x != null).DistinctUntilChanged().Subscribe(dept =>
            {
                EnteredModelName = Model.DisplayedName;
            });

            // Same as departments: a chosen system writes its name back to SystemName, which the
            // system-name subscription then accepts.
            var systSub = this.WhenValueChanged(x => x.System).ObserveOnDispatcher().DistinctUntilChanged().Where(x => x != null).Subscribe(syst =>
            {
                SystemName = syst.Name;
            });

            // These subscriptions are collected in the inherited Disposables.
            Disposables.AddRange(new[] { mtSub, deptSub, systSub, systNameSub, deptNameSub, customerSub, proposedCustomerSub });

            // Saves the device and closes the window; it is enabled only when every part is valid
            // and the user may edit.
            Save = new Command(async () =>
                {
                    try
                    {
                        if (!IsOutOfTerritory)
                        {
                            // IsBusy is reset only on failure; a successful run closes the window
                            // instead.
                            IsBusy = true;
                            // Builds the device from this view model, sets the stored id (0 for a
                            // new device), then merges the fields held in the shared details.
                            SavedDevice = this.ToDevice();
                            SavedDevice.EntityId.Id = DbDevice?.EntityId.Id ?? 0;
                            SavedDevice = _deviceDetails.ToDevice((Device)SavedDevice);
                            // Manufacturer, model, sales org and environmental factors are all
                            // placed on the device before it is sent to the service.
                            await SetManufacturerAndModel(SavedDevice);
                            SetSalesOrgToDevice(SavedDevice);
                            SetEnvironmentalFactorsToDevice(SavedDevice, EnvironmentalFactorsVm);
                            // An SAP object id is copied only when one was kept, which the EVNOVIK
                            // edit constructor does for unsaved devices.
                            if (!string.IsNullOrWhiteSpace(SapIObjectId))
                            {
                                SavedDevice.SapiObjectId = SapIObjectId;
                            }

                            // The service returns the saved device. The configuration and
                            // environmental factor writes below use its id, so they must follow
                            // this call.
                            SavedDevice = await _deviceService.SaveDevice(SavedDevice);
                            // Each branch casts ConfigVm to the type matching ModelType.Name,
                            // attaches the saved device or its id, and writes through that type's
                            // proxy.
                            if (ModelType.Name == "Weighing")
                            {
                                var configToSave = (ConfigVm as WeighingConfigViewModel).ToDeviceWeighingConfiguration();
                                // The weighing range type is fetched through the range type proxy
                                // from the configuration's instrument type and ranges before
                                // storing.
                                configToSave.RangeType = _rangeTypeProxy.Call(x => x.GetRangeTypeByInstrumentType(configToSave.InstrumentType, configToSave.Ranges));
                                configToSave.Device = SavedDevice;
                                _weighingProxy.Call(x => x.AddUpdateDeviceWeighingConfiguration(configToSave, true));
                            }
                            else if (ModelType.Name == "Dimensioning")
                            {
                                var configToSave = (ConfigVm as DimensioningConfigViewModel).ToDeviceDimensioningConfiguration();
                                configToSave.DeviceId = SavedDevice.EntityId.Id;
                                _dimensioningProxy.Call(x => x.AddUpdateDeviceDimensioningConfiguration(configToSave, true));
                            }
                            else if (ModelType.Name == "Barcode")
                            {
                                var configToSave = (ConfigVm as BarcodeConfigViewModel).ToDeviceBarcodeConfiguration();
                                configToSave.Device = SavedDevice;
                                _barcodeProxy.Call(x => x.AddUpdateDeviceBarcodeConfiguration(configToSave));
                            }
                            else if (ModelType.Name == "CheckWeigher")
                            {
                                var awiConfigToSave = (ConfigVm as AWIConfigWrapperViewModel).AutomaticWeighingConfigViewModel.ToDeviceAutomaticWeighingConfiguration();
                                awiConfigToSave.DeviceId = SavedDevice.EntityId.Id;
                                _automaticWeighingProxy.Call(x => x.AddUpdateDeviceAutomaticWeighingConfiguration(awiConfigToSave, true));
                            }
                            // Every factor, checked or not, is sent keyed by its code for the
                            // saved device id.
                            await _environmentalFactorService.AssignToDevice(SavedDevice.EntityId.Id, EnvironmentalFactorsVm.EnvironmentalFactors.ToDictionary(ef => ef.Code, ef => !ef.IsChecked));            
                        }
                        else
                        {
                            // Out of territory, the device service is not called. The device is
                            // only built, with manufacturer, model and sales org, and left in
                            // SavedDevice. A missing manufacturer or model is still created
                            // through the model service.
                            SavedDevice = this.ToDevice();
                            SavedDevice = _deviceDetails.ToDevice((Device)SavedDevice);
                            await SetManufacturerAndModel(SavedDevice);
                            SetSalesOrgToDevice(SavedDevice);
                        }

                        // Saved is set before closing so code that reads it once the window closes
                        // sees the result.
                        Saved = true;
                        WPFWindowManager.Instance.CloseWindow(this);
                    }
                    catch (Exception ex)
                    {
                        // On any failure the user is told, Saved becomes false, and the window
                        // still closes.
                        Logger.Error("error when saving the device", ex);
                        WPFMessageManager.Instance.DisplayMessage(TranslationSupport.GetText("DEVICE_SAVE_ERROR"));
                        IsBusy = false;
                        Saved = false;
                        WPFWindowManager.Instance.CloseWindow(this);
                    }
                }, () => IsValid && CanEdit);

            // Leaves Saved false and closes without writing anything.
            Cancel = new Command(() =>
                {
                    Saved = false;
                    WPFWindowManager.Instance.CloseWindow(this);
                });

            // Opens the customer picker as a dialog, but only while the edit-device window is
            // current. It is enabled for new devices, or for non-EVNOVIK devices with no pending
            // customer change.
            EditCustomer = new Command(() =>
                {
                    if (WPFWindowManager.Instance.GetCurrentWindowFromView(DevicesViewList.EditDevice) != null)
                    {
                        var vm = new CustomerSelectionViewModel(DisplayedCustomerLocationNumber);
                        WPFWindowManager.Instance.ShowDialogWindow(ViewList.TemplatedView, vm, this);
                        if (vm.Saved)
                        {
                            // For a stored device of an SAP user, the choice becomes a pending
                            // ProposedCustomer; otherwise it replaces Customer directly.
                            if (!IsNew && IsSap)
                            {
                                ProposedCustomer = vm.SelectedCustomer;
                            }
                            else
                            {
                                // Outside SAP, a customer whose location already has a device with
                                // this serial number is refused, and the dialog is disposed on
                                // that early return.
                                if (!IsSap && _deviceService.DeviceExists(SerialNumber, vm.SelectedCustomer.CustomerLocationNumber))
                                {
                                    MessageBox.Show(TranslationFactory.Instance.TranslationSupport.GetText("MESSAGE_ERROR_REASSIGNING_CUSTOMER_EXISTING_SERIAL"), "", MessageBoxButton.OK);
                                    vm.Dispose();
                                    return;
                                }
                                Customer = vm.SelectedCustomer;
                            }
                        }
                        vm.Dispose();
                    }
                }, () => IsNew || (!IsEVNOVIK && DbDevice?.ProposedCustomer == null));

            // Only stored devices of SAP users without a pending serial change can propose a new
            // serial number. The value goes to ProposedSerialNumber, and SerialNumber stays as
            // stored.
            EditSerialNumber = new Command(() =>
                {
                    if (WPFWindowManager.Instance.GetCurrentWindowFromView(DevicesViewList.EditDevice) != null)
                    {
                        var vm = new DeviceSerialNumberEditViewModel(SerialNumber, DisplayedCustomerLocationNumber);
                        WPFWindowManager.Instance.ShowDialogWindow(ViewList.TemplatedView, vm, this);
                        if (vm.Saved)
                        {

                            ProposedSerialNumber = vm.ProposedSerialNumber;

                        }
                        vm.Dispose();
                    }
                }, () => !IsNew && IsSap && DbDevice?.ProposedSerialNumber == null);

            // Shows the configuration panel; enabled only for the four configurable model types
            // and only once a configuration view model exists.
            EditConfig = new Command(() =>
            {
                ConfigVm.IsInView = true;
            }, () => ModelType != null && ConfigVm != null && (ModelType.Name == "Weighing"
            || ModelType.Name == "CheckWeigher" || ModelType.Name == "Dimensioning"
            || ModelType.Name == "Barcode"));

            // This command and the two below only show their child view model's panel; the data
            // lives in the shared details object.
            EditLifecycleInfo = new Command(() =>
            {
                LifeCycleVm.IsInView = true;
            });

            EditServiceInfo = new Command(() =>
            {
                ServiceInfoVm.IsInView = true;
            });

            EditEnvironmentalFactors = new Command(() =>
            {
                EnvironmentalFactorsVm.IsInView = true;
            });

            // Lists the devices linked through the current department in a full-window child
            // overlay, using the proposed customer when one is pending. It is enabled for SAP
            // users when the typed department name matches a loaded department.
            ShowDepartmentDevices = new Command(async () =>
            {
                var parent = WPFWindowManager.Instance.GetCurrentWindowFromView(DevicesViewList.EditDevice);
                if (parent != null)
                {
                    var vm = new LinkedDevicesViewModel(DisplayedSerialNumber, ProposedCustomer ?? Customer, DepartmentName);
                    var templ = new TemplatedChildWindow(vm, PackIconKind.DeleteOutline);
                    await ChildWindowManager.ShowChildWindowAsync(parent, templ, ChildWindowManager.OverlayFillBehavior.FullWindow);
                    vm.Dispose();
                }
            },
            () => IsSap && Departments.Any(x => x.Name == DepartmentName));

            // Same for systems, passing no department and the system name instead.
            ShowSystemDevices = new Command(async () =>
            {
                var parent = WPFWindowManager.Instance.GetCurrentWindowFromView(DevicesViewList.EditDevice);
                if (parent != null)
                {
                    var vm = new LinkedDevicesViewModel(DisplayedSerialNumber, ProposedCustomer ?? Customer, null, SystemName);
                    var templ = new TemplatedChildWindow(vm, PackIconKind.DeleteOutline);
                    await ChildWindowManager.ShowChildWindowAsync(parent, templ, ChildWindowManager.OverlayFillBehavior.FullWindow);
                    vm.Dispose();
                }
            }, () => IsSap && Systems.Any(x => x.Name == SystemName));

            // Validation starts last, once every child view model and command exists.
            StartValidationAsync();
        }

        public bool CanEdit
        {
            // Outside SAP editing is always allowed. SAP users need the prep role unless the
            // screen runs in EVNOVIK mode.
            get { return !IsSap || IsSapPrep || IsEVNOVIK; }
        }

        /// <summary>
        /// The setter also raises CanEdit, because CanEdit is computed from this flag.
        /// </summary>
        public bool IsSapPrep
        {
            get { return _isSapPrep; }
            private set
            {
                if (Equals(_isSapPrep, value)) return;
                _isSapPrep = value;
                OnPropertyChanged(nameof(CanEdit));
                OnPropertyChanged(nameof(IsSapPrep));
            }
        }

        /// <summary>
        /// Overall validity requires this view model and each child view model to be valid; a
        /// missing ConfigVm counts as valid. The ConfigVm setter raises this property, so swapping
        /// configurations refreshes bindings.
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid && DetailsVm.IsValid && LifeCycleVm.IsValid && ServiceInfoVm.IsValid &&
                       EnvironmentalFactorsVm.IsValid && (ConfigVm == null || ConfigVm.IsValid);
            }
        }

        public bool IsSap
        {
            get { return _isSap; }
        }

        public bool Saved
        {
            get { return _saved; }
            set
            {
                if (Equals(_saved, value)) return;
                _saved = value;
                OnPropertyChanged(nameof(Saved));
            }
        }

        public bool IsEVNOVIK
        {
            get { return _isEVNOVIK; }
        }

        private string EVNOVIKCustomerSalesOrg
        {
            get { return _evnovikCustomerSalesOrg; }
            set
            {
                if (string.Equals(_evnovikCustomerSalesOrg, value, StringComparison.Ordinal)) return;
                _evnovikCustomerSalesOrg = value;
                OnPropertyChanged(nameof(EVNOVIKCustomerSalesOrg));
            }
        }

        /// <summary>
        /// True for both create constructors and for any device whose id is 0, including an unsaved
        /// device passed to the EVNOVIK edit constructor.
        /// </summary>
        public bool IsNew
        {
            get
            {
                return ((DbDevice == null) || (DbDevice.EntityId.Id == 0));
            }
        }

        /// <summary>
        /// Set only by the EVNOVIK constructors and false otherwise. When true, no configuration
        /// view model is picked and Save does not call the device service.
        /// </summary>
        public bool IsOutOfTerritory { get; }

        public bool ApplySystemChanges
        {
            get { return _applySystemChanges; }
            set
            {
                if (Equals(_applySystemChanges, value)) return;
                _applySystemChanges = value;
                OnPropertyChanged(nameof(ApplySystemChanges));
            }
        }

        /// <summary>
        /// True only in the EVNOVIK constructors when the device is in territory.
        /// </summary>
        public bool CanApplySystemChanges { get; }

        public string SapIObjectId
        {
            get { return _sapIObjectId; }
            set
            {
                if (string.Equals(_sapIObjectId, value, StringComparison.Ordinal)) return;
                _sapIObjectId = value;
                OnPropertyChanged(nameof(SapIObjectId));
            }
        }

        /// <summary>
        /// Counts checked factors in the current details; OnEnvFactorCheckedChanged re-raises it.
        /// </summary>
        public int SelectedEnvironmentalFactorsCounter => _deviceDetails.EnvironmentalFactors.Count(ef => ef.IsChecked);

        /// <summary>
        /// The setter also raises IsNew, because IsNew is computed from this device.
        /// </summary>
        public DeviceModel DbDevice
        {
            get { return _dbDevice; }

            set
            {
                if (_dbDevice == value) return;
                _dbDevice = value;
                OnPropertyChanged(nameof(IsNew));
                OnPropertyChanged(nameof(DbDevice));
            }
        }

        public IDevice SavedDevice
        {
            get { return _savedDevice; }
            set
            {
                if (_savedDevice == value) return;
                _savedDevice = value;
                OnPropertyChanged(nameof(SavedDevice));
            }
        }

        /// <summary>
        /// Also raises the derived location number and tooltip, since both read Customer. The
        /// customer subscription in the constructor reacts to changes here.
        /// </summary>
        public ICustomer Customer
        {
            get { return _customer; }
            set
            {
                if (_customer == value) return;
                _customer = value;
                OnPropertyChanged(nameof(DisplayedCustomerLocationNumber));
                OnPropertyChanged("CustomerTooltip");
                OnPropertyChanged(nameof(Customer));
            }
        }

        public ICustomer ProposedCustomer
        {
            get { return _proposedCustomer; }
            set
            {
                if (_proposedCustomer == value) return;
                _proposedCustomer = value;
                OnPropertyChanged(nameof(DisplayedCustomerLocationNumber));
                OnPropertyChanged("CustomerTooltip");
                OnPropertyChanged(nameof(ProposedCustomer));
            }
        }

        /// <summary>
        /// Prefers the pending customer's location number over the current customer's.
        /// </summary>
        public string DisplayedCustomerLocationNumber => ProposedCustomer?.CustomerLocationNumber ?? Customer?.CustomerLocationNumber;

        /// <summary>
        /// Example: a pending customer with location "L2" and name "North" gives "L2 ( North )".
        /// With no pending customer, the current customer is formatted the same way; with neither,
        /// the result is empty.
        /// </summary>
        public string CustomerTooltip => (ProposedCustomer == null) ? Customer == null ? "" : Customer.CustomerLocationNumber + " ( " + Customer.Name + " )" : ProposedCustomer.CustomerLocationNumber + " ( " + ProposedCustomer.Name + " )";

        public IList<ModelTypeModel> ModelTypes
        {
            get { return _modelTypes; }
            private set
            {
                if (_modelTypes == value) return;
                _modelTypes = value;
                OnPropertyChanged(nameof(ModelTypes));
            }
        }

        /// <summary>
        /// Each new non-null value triggers the model type subscription in the constructor.
        /// </summary>
        public ModelTypeModel ModelType
        {
            get { return _modelType; }
            set
            {
                if (_modelType == value) return;
                _modelType = value;
                OnPropertyChanged(nameof(ModelType));
            }
        }

        /// <summary>
        /// The setter also raises ManufacturerName, which reads this value.
        /// </summary>
        public IManufacturer Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                if (_manufacturer == value) return;
                _manufacturer = value;
                OnPropertyChanged(nameof(ManufacturerName));
                OnPropertyChanged(nameof(Manufacturer));
            }
        }

        public string ManufacturerName => Manufacturer?.Name;

        public string EnteredManufacturerName
        {
            get { return _enteredManufacturerName; }
            set
            {
                if (string.Equals(_enteredManufacturerName, value, StringComparison.Ordinal)) return;
                _enteredManufacturerName = value;
                OnPropertyChanged(nameof(EnteredManufacturerName));
            }
        }

        public string EnteredModelName
        {
            get { return _enteredModelName; }
            set
            {
                if (string.Equals(_enteredModelName, value, StringComparison.Ordinal)) return;
                _enteredModelName = value;
                OnPropertyChanged(nameof(EnteredModelName));
            }
        }

        public ManufacturerProvider ManufacturerProvider
        {
            get { return _manufacturerProvider; }
            set
            {
                if (_manufacturerProvider == value) return;
                _manufacturerProvider = value;
                OnPropertyChanged(nameof(ManufacturerProvider));
            }
        }

        public ModelProvider ModelProvider
        {
            get { return _modelProvider; }
            set
            {
                if (_modelProvider == value) return;
                _modelProvider = value;
                OnPropertyChanged(nameof(ModelProvider));
            }
        }

        /// <summary>
        /// The setter also raises ModelName, which reads this value.
        /// </summary>
        public IModel Model
        {
            get { return _model; }
            set
            {
                if (_model == value) return;
                _model = value;
                OnPropertyChanged(nameof(ModelName));
                OnPropertyChanged(nameof(Model));
            }
        }

        public string ModelName => Model?.Name;

        public IList<DeviceDepartment> Departments
        {
            get { return _departments; }
            set
            {
                if (_departments == value) return;
                _departments = value;
                OnPropertyChanged(nameof(Departments));
            }
        }

        public IList<BELDAVIK.Devices.Dto.DeviceSystem> Systems
        {
            get { return _systems; }
            set
            {
                if (_systems == value) return;
                _systems = value;
                OnPropertyChanged(nameof(Systems));
            }
        }

        /// <summary>
        /// The setter also raises DisplayedSerialNumber, which falls back to this value.
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                if (string.Equals(_serialNumber, value, StringComparison.Ordinal)) return;
                _serialNumber = value;
                OnPropertyChanged(nameof(DisplayedSerialNumber));
                OnPropertyChanged(nameof(SerialNumber));
            }
        }

        public string ProposedSerialNumber
        {
            get { return _proposedSerialNumber; }
            set
            {
                if (string.Equals(_proposedSerialNumber, value, StringComparison.Ordinal)) return;
                _proposedSerialNumber = value;
                OnPropertyChanged(nameof(DisplayedSerialNumber));
                OnPropertyChanged(nameof(ProposedSerialNumber));
            }
        }

        /// <summary>
        /// The pending serial wins over the stored one: stored "S1" with pending "S2" shows "S2".
        /// </summary>
        public string DisplayedSerialNumber => ProposedSerialNumber ?? SerialNumber;

        public bool SerialNumberExists
        {
            get { return _serialNumberExists; }
            set
            {
                if (Equals(_serialNumberExists, value)) return;
                _serialNumberExists = value;
                OnPropertyChanged(nameof(SerialNumberExists));
            }
        }

        public string AssetNumber
        {
            get { return _assetNumber; }
            set
            {
                if (string.Equals(_assetNumber, value, StringComparison.Ordinal)) return;
                _assetNumber = value;
                OnPropertyChanged(nameof(AssetNumber));
            }
        }

        public string StickerId
        {
            get { return _stickerId; }
            set
            {
                if (string.Equals(_stickerId, value, StringComparison.Ordinal)) return;
                _stickerId = value;
                OnPropertyChanged(nameof(StickerId));
            }
        }

        public bool AddedNewlyToContract
        {
            get { return _addedNewlyToContract; }
            set
            {
                if (Equals(_addedNewlyToContract, value)) return;
                _addedNewlyToContract = value;
                OnPropertyChanged(nameof(AddedNewlyToContract));
            }
        }

        /// <summary>
        /// A new command instance is created on each read.
        /// </summary>
        public ICommand PreviewKeyDownCommand
        {
            get { return new DelegateCommand<KeyEventArgs>(OnKeyDownPressed); }
        }

        /// <summary>
        /// Marks Space as handled so the key goes no further; every other key passes through.
        /// </summary>
        private void OnKeyDownPressed(KeyEventArgs e)
        {
            e.Handled = e.Key == Key.Space;
        }

        public string AlternateAssetID
        {
            get { return _alternateAssetID; }
            set
            {
                if (string.Equals(_alternateAssetID, value, StringComparison.Ordinal)) return;
                _alternateAssetID = value;
                OnPropertyChanged(nameof(AlternateAssetID));
            }
        }

        /// <summary>
        /// Also raises DepartmentId. Clearing the department through the department-name
        /// subscription makes DepartmentId null.
        /// </summary>
        public DeviceDepartment Department
        {
            get { return _department; }
            set
            {
                if (_department == value) return;
                _department = value;
                OnPropertyChanged(nameof(DepartmentId));
                OnPropertyChanged(nameof(Department));
            }
        }

        public string DepartmentName
        {
            get { return _departmentName; }
            set
            {
                if (string.Equals(_departmentName, value, StringComparison.Ordinal)) return;
                _departmentName = value;
                OnPropertyChanged(nameof(DepartmentName));
            }
        }

        /// <summary>
        /// Null when no department is selected, in which case the department-name subscription has
        /// nothing to detach.
        /// </summary>
        public string DepartmentId => Department?.Id;

        public BELDAVIK.Devices.Dto.DeviceSystem System
        {
            get { return _system; }
            set
            {
                if (_system == value) return;
                _system = value;
                OnPropertyChanged(nameof(SystemId));
                OnPropertyChanged(nameof(System));
            }
        }

        public string SystemName
        {
            get { return _systemName; }
            set
            {
                if (string.Equals(_systemName, value, StringComparison.Ordinal)) return;
                _systemName = value;
                OnPropertyChanged(nameof(SystemName));
            }
        }

        /// <summary>
        /// Null when no system is selected, which the system-name subscription checks before
        /// comparing names.
        /// </summary>
        public string SystemId => System?.Id;

        public string LocationNotes
        {
            get { return _locationNotes; }
            set
            {
                if (string.Equals(_locationNotes, value, StringComparison.Ordinal)) return;
                _locationNotes = value;
                OnPropertyChanged(nameof(LocationNotes));
            }
        }

        public string Building
        {
            get { return _building; }
            set
            {
                if (string.Equals(_building, value, StringComparison.Ordinal)) return;
                _building = value;
                OnPropertyChanged(nameof(Building));
            }
        }

        public string Floor
        {
            get { return _floor; }
            set
            {
                if (string.Equals(_floor, value, StringComparison.Ordinal)) return;
                _floor = value;
                OnPropertyChanged(nameof(Floor));
            }
        }

        public string Room
        {
            get { return _room; }
            set
            {
                if (string.Equals(_room, value, StringComparison.Ordinal)) return;
                _room = value;
                OnPropertyChanged(nameof(Room));
            }
        }

        public string ReferenceProductDescription
        {
            get { return _referenceProductDescription; }
            set
            {
                if (string.Equals(_referenceProductDescription, value, StringComparison.Ordinal)) return;
                _referenceProductDescription = value;
                OnPropertyChanged(nameof(ReferenceProductDescription));
            }
        }

        public DateTime? LastMaintenanceDate
        {
            get { return _lastMaintenanceDate; }
            set
            {
                if (Equals(_lastMaintenanceDate, value)) return;
                _lastMaintenanceDate = value;
                OnPropertyChanged(nameof(LastMaintenanceDate));
            }
        }

        public bool DataHasChanged
        {
            get { return _dataHasChanged; }
            set
            {
                if (Equals(_dataHasChanged, value)) return;
                _dataHasChanged = value;
                OnPropertyChanged(nameof(DataHasChanged));
            }
        }

        /// <summary>
        /// These child view models are created in the parameterless constructor and recreated by
        /// the edit constructors over the replaced details.
        /// </summary>
        public DeviceDetailsViewModel DetailsVm { get; }

        public DeviceLifeCycleViewModel LifeCycleVm { get; }

        public DeviceServiceInfoViewModel ServiceInfoVm { get; }

        public EnvironmentalFactorsViewModel EnvironmentalFactorsVm { get; }

        /// <summary>
        /// Set only inside this class; the setter raises IsValid, because overall validity includes
        /// it.
        /// </summary>
        public ValidatedViewModel ConfigVm
        {
            get { return _configVm; }
            private set
            {
                if (_configVm == value) return;
                _configVm = value;
                OnPropertyChanged(nameof(IsValid));
                OnPropertyChanged(nameof(ConfigVm));
            }
        }

        public ICommand Save { get; }

        public ICommand Cancel { get; }

        public ICommand EditCustomer { get; }

        public ICommand EditSerialNumber { get; }

        public ICommand EditConfig { get; }

        public ICommand EditLifecycleInfo { get; }

        public ICommand EditServiceInfo { get; }

        public ICommand EditEnvironmentalFactors { get; }

        public ICommand ShowDepartmentDevices { get; }

        public ICommand ShowSystemDevices { get; }

        /// <summary>
        /// Makes sure the device has a stored manufacturer and model before the device is saved.
        /// With no manufacturer selected, it looks one up by the typed name, builds a pending one
        /// with the trimmed name if none exists, and creates it through the model service when its
        /// id is 0. The model is then looked up by type, manufacturer and typed name; when none is
        /// found, a pending, non-SAP model is created.
        /// </summary>
        private async Task SetManufacturerAndModel(IDevice device)
        {
            if (Manufacturer == null)
            {
                // When no match is found and the typed name is null, Trim below throws, and the
                // exception reaches the Save command's catch.
                var manufacturer = _modelService.GetManufacturerByName(EnteredManufacturerName);
                if (manufacturer == null)
                {
                    manufacturer = new Manufacturer()
                    {
                        Name = EnteredManufacturerName.Trim(),
                        Status = Status.Pending
                    };
                }
                // A found manufacturer already has an id and is used as is; only a newly built one
                // goes through CreateManufacturer.
                if (manufacturer.EntityId.Id == 0)
                {
                    manufacturer = await _modelService.CreateManufacturer(manufacturer);

                }
                device.Manufacturer = manufacturer;
                // Setting the property also rewrites the typed name through the manufacturer
                // subscription.
                Manufacturer = manufacturer;
            }

            LightModel model = null;

            // Without a stored manufacturer the lookup is skipped, so a new model is created
            // below.
            if ((Manufacturer != null) && (Manufacturer.EntityId.Id > 0))
            {
                model = _modelService.GetModelByManufacturerAndModelType(ModelType.EntityId.Id, Manufacturer.EntityId.Id, EnteredModelName);
            }

            if (model != null)
            {
                // The chained assignment puts the full model on both the device and this view
                // model.
                device.Model = Model = _modelService.GetModelById(model.Id);
                if (Model == null)
                {
                    Model = _modelService.GetModelByNameAndManufacturer(EnteredModelName, ManufacturerName);
                }
            }
            else
            {
                Logger.Warn("TST Get light model null");
                // The new model carries the device's manufacturer and a copy of the selected model
                // type's name and id.
                var modelToCreate = new VALTEMEX.Client.BELDAVIK.Business.Entities.Model()
                {
                    Name = EnteredModelName?.Trim(),
                    SAPDefined = false,
                    Status = Status.Pending,
                    Manufacturer = device.Manufacturer,
                    ModelType = new ModelType() { Name = ModelType.Name, EntityId = ModelType.EntityId },
                };
                device.Model = await _modelService.CreateModel(modelToCreate);
            }

        }

        /// <summary>
        /// Checks only the details child view model and this view model's own errors; the other
        /// child view models are not included.
        /// </summary>
        public bool IsBasicDataValid()
        {
            return DetailsVm.IsValid && !HasErrors;
        }

        /// <summary>
        /// False when the model type has no configuration view model.
        /// </summary>
        public bool IsAdvancedDataValid()
        {
            return ConfigVm != null && ConfigVm.IsValid;
        }

        /// <summary>
        /// Builds the model type list from reference data, naming each type in the UI language.
        /// When a localization matches the current language code, its description is used;
        /// otherwise the ENU description; otherwise LocalizedName is null. SingleOrDefault throws
        /// if two localizations share a language code.
        /// </summary>
        private void SetModelTypes()
        {
            ModelTypes = DSMUtilities.ReferenceData.Instance.ModelTypes.Select(modelType => new ModelTypeModel
            {
                EntityId = modelType.EntityId,
                Name = modelType.Name,
                LocalizedName = modelType.Localizations.SingleOrDefault(
                    localization => localization.Language.ThreeLetterLanguageCode.Equals(DSMUtilities.Localization.TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code))
                    ?.Description ??
                                modelType.Localizations.SingleOrDefault(
                                    localization => localization.Language.ThreeLetterLanguageCode.Equals("ENU"))
                                    ?.Description
            }).ToList();
        }

        /// <summary>
        /// The bool argument is ignored; the count is recomputed from the details whenever it is
        /// read.
        /// </summary>
        private void OnEnvFactorCheckedChanged(object sender, bool val)
        {
            OnPropertyChanged(nameof(SelectedEnvironmentalFactorsCounter));
        }

        /// <summary>
        /// Constructor for Device Edit
        /// </summary>
        public DeviceViewModel(DeviceModel dbDevice) : this()
        {
            // Runs after the parameterless constructor, so every subscription is already active
            // and the assignments below can trigger them.
            Title = TranslationSupport.GetText("DEVICE_EDIT");

            // DbDevice is set first so IsNew reflects the stored device when the model type
            // handler decides between loading and creating a configuration.
            DbDevice = dbDevice;
            SerialNumber = dbDevice.SerialNumber;
            ProposedSerialNumber = dbDevice.ProposedSerialNumber;
            AssetNumber = dbDevice.AssetNumber;
            StickerId = dbDevice.StickerId;
            AlternateAssetID = dbDevice.AlternateAssetID;
            LocationNotes = dbDevice.LocationNotes;
            Building = dbDevice.Building;
            Floor = dbDevice.Floor;
            Room = dbDevice.Room;
            ReferenceProductDescription = dbDevice.ReferenceProductDescription;
            // Model and manufacturer are set before ModelType; the type handler clears them only
            // for new devices, so they are kept here.
            Model = dbDevice.Model;
            Manufacturer = dbDevice.Manufacturer;
            // Matched by exact type name. No match leaves ModelType null, so no configuration is
            // loaded.
            ModelType = ModelTypes.FirstOrDefault(x => x.Name == dbDevice.ModelTypeName);
            DepartmentName = dbDevice.DepartmentName;
            SystemName = dbDevice.SystemName;
            // ProposedCustomer is set before Customer. The customer subscription skips changes
            // while a proposed customer exists, so lists then load for the proposed customer.
            ProposedCustomer = dbDevice.ProposedCustomer;
            Customer = dbDevice.Customer;
            // Details are rebuilt from the stored device, replacing the object the parameterless
            // constructor subscribed to.
            _deviceDetails = dbDevice.ToDeviceDetails();
            _deviceDetails.EnvironmentalFactors = GetEnvironmentalFactorsWithTranslations(_environmentalFactorService);

            // Non-deleted assignments of the stored device; this deferred query is evaluated again
            // for each factor below.
            var selectedEnvFactors = _environmentalFactorService.GetForDevice(dbDevice.EntityId.Id).Where(def => !def.Deleted);

            // A factor is checked when its code equals an assigned factor's code.
            _deviceDetails.EnvironmentalFactors.ForEach(ef => { ef.IsChecked = selectedEnvFactors.Any(sef => sef.EnvironmentalFactor.Code.Equals(ef.Code)); });

            // Child view models are recreated over the new details, and the handler is attached to
            // the new factor list.
            DetailsVm = new DeviceDetailsViewModel(_deviceDetails);
            LifeCycleVm = new DeviceLifeCycleViewModel(_deviceDetails, false);
            ServiceInfoVm = new DeviceServiceInfoViewModel(_deviceDetails);
            EnvironmentalFactorsVm = new EnvironmentalFactorsViewModel(_deviceDetails);
            SubscribeToEnvFactorCheckedChanged();
        }

        /// <summary>
        /// Constructor for Device Create (EVNOVIK)
        /// </summary>
        public DeviceViewModel(ICustomer customer, bool isOutOfTerritory, string evnovikCustomerSalesOrg) : this()
        {
            Title = TranslationSupport.GetText("DEVICE_CREATE");
            _isEVNOVIK = true;
            // An EVNOVIK sales org, when given, takes precedence over the user's default service
            // provider when the sales org is set on save.
            EVNOVIKCustomerSalesOrg = evnovikCustomerSalesOrg;
            // Out of territory, Save only builds the device; CanApplySystemChanges is set to the
            // opposite.
            IsOutOfTerritory = isOutOfTerritory;
            CanApplySystemChanges = !isOutOfTerritory;
            // Set last; with no proposed customer, this triggers loading of departments and
            // systems for the customer's location.
            Customer = customer;
        }

        /// <summary>
        /// Constructor for Device Edit (EVNOVIK)
        /// </summary>
        public DeviceViewModel(IDevice dbDevice, ICustomer customer, bool isOutOfTerritory, bool applySystemChanges, string evnovikCustomerSalesOrg) : this()
        {
            Title = TranslationSupport.GetText("DEVICE_EDIT");
            _isEVNOVIK = true;
            EVNOVIKCustomerSalesOrg = evnovikCustomerSalesOrg;
            CanApplySystemChanges = !isOutOfTerritory;
            // The incoming device is mapped into a DeviceModel so the rest of the screen,
            // including IsNew and the config lookups, works the same as the non-EVNOVIK edit path. An
            // id of 0 here means the device has not been stored yet, so IsNew stays true.
            DbDevice = Mapper.Map<DeviceModel>(dbDevice);
            // For an unsaved device, the SAP object id is kept for the save, and model and
            // manufacturer are cleared on the incoming object only. DbDevice was mapped before
            // this, so it keeps them. With Model null, the ModelType lookup below finds nothing.
            if (dbDevice.EntityId.Id == 0)
            {
                SapIObjectId = dbDevice.SapiObjectId;
                dbDevice.Model = null;
                dbDevice.Manufacturer = null;
            }
            SerialNumber = dbDevice.SerialNumber;
            ProposedSerialNumber = dbDevice.ProposedSerialNumber;
            AssetNumber = dbDevice.AssetNumber;
            AlternateAssetID = dbDevice.AlternateAssetID;
            StickerId = dbDevice.StickerId;
            LocationNotes = dbDevice.LocationNotes;
            Building = dbDevice.Building;
            Floor = dbDevice.Floor;
            Room = dbDevice.Room;
            ReferenceProductDescription = dbDevice.ReferenceProductDescription;
            ApplySystemChanges = applySystemChanges;
            IsOutOfTerritory = isOutOfTerritory;
            // Details come from the mapped DbDevice. Factors are then reloaded and checked from
            // stored assignments, as in the other edit constructor; an unsaved device looks them
            // up with id 0.
            _deviceDetails = DbDevice.ToDeviceDetails();
            _deviceDetails.EnvironmentalFactors = GetEnvironmentalFactorsWithTranslations(_environmentalFactorService);

            var selectedEnvFactors = _environmentalFactorService.GetForDevice(DbDevice.EntityId.Id).Where(def => !def.Deleted);
            _deviceDetails.EnvironmentalFactors.ForEach(ef => { ef.IsChecked = selectedEnvFactors.Any(sef => sef.EnvironmentalFactor.Code.Equals(ef.Code)); });

            DetailsVm = new DeviceDetailsViewModel(_deviceDetails);
            LifeCycleVm = new DeviceLifeCycleViewModel(_deviceDetails, false);
            ServiceInfoVm = new DeviceServiceInfoViewModel(_deviceDetails);
            EnvironmentalFactorsVm = new EnvironmentalFactorsViewModel(_deviceDetails);
            SubscribeToEnvFactorCheckedChanged();
            Manufacturer = dbDevice.Manufacturer;
            Model = dbDevice.Model;
            // The type comes from the incoming device's model; a null model or model type leaves
            // ModelType null.
            ModelType = ModelTypes.FirstOrDefault(x => x.Name == dbDevice.Model?.ModelType?.Name);
            DepartmentName = dbDevice.DepartmentName;
            SystemName = dbDevice.SystemName;
            // In territory, both customers come from the device, and the lifecycle, service and
            // factor view models are recreated. The handler is detached before and attached after,
            // so each factor carries it once.
            if (!isOutOfTerritory)
            {
                ProposedCustomer = dbDevice.ProposedCustomer;
                Customer = dbDevice.Customer;
                LifeCycleVm = new DeviceLifeCycleViewModel(_deviceDetails, false);
                ServiceInfoVm = new DeviceServiceInfoViewModel(_deviceDetails);
                UnsubscribeFromEnvFactorCheckedChanged();
                EnvironmentalFactorsVm = new EnvironmentalFactorsViewModel(_deviceDetails);
                SubscribeToEnvFactorCheckedChanged();
            }
            else
            {
                // Out of territory, the passed customer is used and no configuration is kept.
                Customer = customer;
                ConfigVm = null;
            }
        }

        /// <summary>
        /// Only SAP users get a sales org here; for other users the device keeps the value it was
        /// built with. A non-empty EVNOVIK sales org code takes precedence; otherwise the user's
        /// default service provider decides.
        /// </summary>
        private void SetSalesOrgToDevice(IDevice device)
        {
            if (_isSap)
            {
                if (!string.IsNullOrEmpty(EVNOVIKCustomerSalesOrg))
                {
                    device.SalesOrg = _salesOrgProxy.Call(x => x.GetSalesOrgByCode(EVNOVIKCustomerSalesOrg));
                }
                else
                {
                    var userSP = Utilities.GetUserInformation().DefaultServiceProvider;
                    device.SalesOrg = _salesOrgProxy.Call(x => x.GetSalesOrgByServiceProvider(userSP));
                }
            }
        }

        /// <summary>
        /// Only checked factors are copied onto the device; Save later sends the full set
        /// separately after the device is stored.
        /// </summary>
        private void SetEnvironmentalFactorsToDevice(IDevice device, EnvironmentalFactorsViewModel vm)
        {
            device.EnvironmentalFactors = 
                    vm.EnvironmentalFactors.Where(ef => ef.IsChecked).Select(ef => ef.ToEnvironmentalFactor()).ToList();
        }

        /// <summary>
        /// Disposes the base first, then detaches the handler from the current factors and disposes
        /// the model service and the child view models. The null checks cover ConfigVm, which may
        /// be null.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            UnsubscribeFromEnvFactorCheckedChanged();
            _modelService?.Dispose();
            DetailsVm?.Dispose();
            LifeCycleVm?.Dispose();
            ServiceInfoVm?.Dispose();
            ConfigVm?.Dispose();
            EnvironmentalFactorsVm?.Dispose();
        }
    }
}
