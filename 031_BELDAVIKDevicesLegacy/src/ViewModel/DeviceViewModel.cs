/*
 * Backs a WPF dialog for creating or editing a device record, with a per-model configuration that
 * is either edited inline as weighing data or handled by a child configuration view model for
 * barcode and dimensioning models. Each constructor starts the lookup loads in Init through
 * asynchronous service proxies, and each load registers a key in a shared dictionary through
 * Helpers.UpdateStatus: pending before the call, done in its callback, which also passes on the
 * completion action. Only after that does the chosen constructor fetch the device, call
 * InitConfiguration and copy the device into the bindable properties. Property setters mark either
 * the device or the configuration as changed, which drives SaveCanExecute. SaveDevice then runs
 * AsyncSave through a proxy, writing manufacturer, model, device and configuration in that order
 * with blocking calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using Expression = System.Linq.Expressions.Expression;
using System.Windows;
using System.Windows.Input;
using BELDAVIK.Devices.Legacy.Dto;
using BELDAVIK.Devices.Legacy.View;
using BELDAVIK.WPF.Core;
using BELDAVIK.WPF.Core.Common;
using DSMUtilities.Localization;
using System.Windows.Interop;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Core;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core;
using VALTEMEX.WPF.Core.DataModels;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class DeviceViewModel : DSMBaseViewModel
    {
        /// <summary>
        /// Matched against a model type's Key in GetModelType; any other key, including null, is
        /// treated as a weighing model.
        /// </summary>
        private const string DIMENSIONING_KEY = "Dimensioning";
        private const string BARCODE_KEY = "Barcode";
        /// <summary>
        /// Taken from DSMUtilities.Proxy.Current.Factory in every constructor; every service proxy
        /// in this class comes from it.
        /// </summary>
        protected readonly IProxyFactory _factory;
        /// <summary>
        /// The four shared proxies are created in Init and all report failures to
        /// AsyncExceptionOccurred, so they must not be used before Init has run.
        /// </summary>
        private IProxy<IModelProcess> _modelProxy;
        private IProxy<IManufacturerProcess> _manufacturerProxy;
        private IProxy<IDeviceProcess> _deviceProxy;
        private IProxy<IModelTypeInstrumentProcess> _modelTypeProxy;
        /// <summary>
        /// Set by RaiseDevicePropertyChanged and RaiseConfigurationPropertyChanged and cleared
        /// after loading; SaveCanExecute and AsyncSave read them to decide whether there is
        /// anything to write.
        /// </summary>
        protected bool _deviceHasChanged;
        protected bool _configurationHasChanged;
        /// <summary>
        /// True only when a new device would repeat an existing customer and serial number pair;
        /// see UpdateDeviceExists.
        /// </summary>
        private bool _deviceExists;
        /// <summary>
        /// The customer as loaded from the stored device; CustomerHasChanged compares the current
        /// selection against it.
        /// </summary>
        private ICustomer _originalCustomer;
        /// <summary>
        /// Assigned only by Display; when it stays null, AddModelExecuted opens its dialog through
        /// the window manager instead.
        /// </summary>
        protected DSMWPFWindowBase View;
        private IList<IModelWeighingConfiguration> _modelWeighingConfigurations;
        private IList<IInstrumentType> _instrumentTypes;
        private IDeviceConfigurationViewModel _configurationViewModel;

        /// <summary>
        /// The setter raises SaveCommand as well, so the bound button fetches a fresh command and
        /// re-evaluates SaveCanExecute.
        /// </summary>
        protected bool DeviceHasChanged
        {
            get { return _deviceHasChanged; }
            set { _deviceHasChanged = value; RaisePropertyChanged(() => SaveCommand); }
        }
        protected bool ConfigurationHasChanged
        {
            get { return _configurationHasChanged; }
            set { _configurationHasChanged = value; RaisePropertyChanged(() => SaveCommand); }
        }

        /// <summary>
        /// True for the parameterless constructor and false for the two constructors that load an
        /// existing device.
        /// </summary>
        public bool IsNew { get; set; }

        /// <summary>
        /// The setter also re-raises SerialNumber so the serial number binding is re-evaluated
        /// against the duplicate state; because it goes through RaiseDevicePropertyChanged, this
        /// also marks the device as changed.
        /// </summary>
        public bool DeviceExists
        {
            get { return _deviceExists; }
            protected set
            {
                _deviceExists = value;
                RaisePropertyChanged(() => DeviceExists);
                RaiseDevicePropertyChanged(() => SerialNumber);
            }
        }

        public bool CustomerIsDisabled { get; set; }

        /// <summary>
        /// Compares location numbers, not references, and is false if either side is null, so a
        /// newly created device never counts as having a changed customer. Example: loaded with
        /// location 100, reselected to location 200, gives true.
        /// </summary>
        public bool CustomerHasChanged
        {
            get { return _originalCustomer != null && Customer != null && _originalCustomer.CustomerLocationNumber != Customer.CustomerLocationNumber; }
        }

        /// <summary>
        /// Runs a blocking service call each time the customer or serial number changes, but only
        /// when both are set; otherwise DeviceExists keeps its previous value.
        /// </summary>
        private void UpdateDeviceExists()
        {
            if (Customer != null && !string.IsNullOrEmpty(SerialNumber))
            {
                bool exists = _deviceProxy.Call(x => x.GetDeviceByCustomerAndSerialNumberExists(Customer.CustomerLocationNumber, SerialNumber));
                // Because of the IsNew term, an existing device being edited never reports a
                // duplicate, so the check only blocks saving new devices.
                DeviceExists = exists && IsNew;
            }
        }

        /// <summary>
        /// Stays Weighing until UpdateModelHasWeighingConfiguration sets it from the selected model
        /// type.
        /// </summary>
        private ModelTypeEnum _actualConfigurationType = ModelTypeEnum.Weighing;

        /// <summary>
        /// Creates an empty device: Init loads the lookups and a blank device, InitConfiguration
        /// follows, and only then are both change flags cleared, because the loading itself raised
        /// notifications that set them.
        /// </summary>
        public DeviceViewModel()
        {
            SetBusy();
            _factory = DSMUtilities.Proxy.Current.Factory;
            IsNew = true;
            Init(() =>
            {
                InitConfiguration(() =>
                {
                    DeviceHasChanged = false;
                    ConfigurationHasChanged = false;
                    SetIdle();
                });
            });
        }

        /// <summary>
        /// Maps a model type key to the enum; null or unknown keys fall back to Weighing.
        /// </summary>
        private ModelTypeEnum GetModelType(string modelKey)
        {
            switch (modelKey)
            {
                case DIMENSIONING_KEY:
                    return ModelTypeEnum.Dimensioning;
                case BARCODE_KEY:
                    return ModelTypeEnum.Barcode;
                default:
                    return ModelTypeEnum.Weighing;
            }
        }

        /// <summary>
        /// Prefers the model type chosen in the dialog and falls back to the loaded device's model
        /// type; if neither is available the result is Weighing.
        /// </summary>
        private ModelTypeEnum GetModelType()
        {
            string modelKey = null;
            if (ModelType != null && ModelType.ModelType != null)
            {
                modelKey = ModelType.ModelType.Key;
            }
            if (modelKey == null && Device != null && Device.Model != null && Device.Model.ModelType != null)
            {
                modelKey = Device.Model.ModelType.Key;
            }
            return GetModelType(modelKey);
        }

        /// <summary>
        /// Loads classes, units of measure and instrument types in parallel. All three keys are
        /// registered as pending before any call starts, so the dictionary already lists every
        /// outstanding lookup when the first callback reports.
        /// </summary>
        private void InitWeighingConfiguration(Action complete, Dictionary<string, bool> asyncComplete)
        {
            var classProxy = _factory.CreateProxy<IClassProcess>();
            Helpers.UpdateStatus(classProxy.ToString(), false, asyncComplete, null);
            var unitOfMeasureProxy = _factory.CreateProxy<IUnitOfMeasureProcess>();
            Helpers.UpdateStatus(unitOfMeasureProxy.ToString(), false, asyncComplete, null);
            var instrumentTypeProxy = _factory.CreateProxy<IInstrumentTypeProcess>();
            Helpers.UpdateStatus(instrumentTypeProxy.ToString(), false, asyncComplete, null);

            classProxy.ExceptionOccurred += AsyncExceptionOccurred;
            classProxy.BeginCall(x => x.GetAllClasses(), (classes =>
            {
                Classes = classes;
                RaisePropertyChanged(() => Classes);
                // Picks the first class only when none is selected yet; an empty list leaves the
                // selection null.
                if (_class == null)
                    _class = Classes.FirstOrDefault();
                RaisePropertyChanged(() => Class);
                Helpers.UpdateStatus(classProxy.ToString(), true, asyncComplete, complete);
            }));

            unitOfMeasureProxy.ExceptionOccurred += AsyncExceptionOccurred;
            unitOfMeasureProxy.BeginCall(x => x.GetAllUnitOfMeasures(), (unitOfMeasures =>
            {
                UnitOfMeasures = unitOfMeasures;
                RaisePropertyChanged(() => UnitOfMeasures);
                // Same rule as for classes: keep an existing unit, otherwise take the first one,
                // or null if the list is empty.
                if (_unitOfMeasure == null)
                    _unitOfMeasure = unitOfMeasures.FirstOrDefault();
                RaisePropertyChanged(() => UnitOfMeasure);
                Helpers.UpdateStatus(unitOfMeasureProxy.ToString(), true, asyncComplete, complete);
            }));

            instrumentTypeProxy.ExceptionOccurred += AsyncExceptionOccurred;
            // The instrument types are requested in the current UI language, so their display
            // names follow the active translation.
            instrumentTypeProxy.BeginCall(x => x.GetAllInstrumentTypes(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code), (instrumentTypes =>
            {
                InstrumentTypes = instrumentTypes;
                RaisePropertyChanged(() => InstrumentTypes);
                // An instrument type is chosen here only when none is selected and a model
                // weighing configuration is present. If that configuration has no instrument type,
                // the first one is stored directly in the field. Otherwise the code goes through
                // the InstrumentType setter, which also recomputes the allowed range counts and
                // resets Ranges.
                if (_instrumentType == null && _modelWeighingConfiguration != null && _modelWeighingConfiguration.InstrumentType == null)
                    _instrumentType = InstrumentTypes.FirstOrDefault();
                else if (_instrumentType == null && _modelWeighingConfiguration != null && ModelWeighingConfiguration.InstrumentType != null)
                {
                    InstrumentType = _deviceWeighingConfiguration.InstrumentType != null ? InstrumentTypes.FirstOrDefault(x => x.Code == _deviceWeighingConfiguration.InstrumentType.Code) : instrumentTypes.FirstOrDefault();
                }
                RaisePropertyChanged(() => InstrumentType);
                Helpers.UpdateStatus(instrumentTypeProxy.ToString(), true, asyncComplete, complete);
            }));
        }

        /// <summary>
        /// The branch follows the model type known at this moment. For a new device nothing is
        /// selected yet, so it takes the weighing path. For a loaded device the branch follows the
        /// model type of the device's own model.
        /// </summary>
        private void InitConfiguration(Action complete)
        {
            var asyncComplete = new Dictionary<string, bool>();
            var modelType = GetModelType();
            if (modelType == ModelTypeEnum.Dimensioning
                || modelType == ModelTypeEnum.Barcode)
            {
                CreateConfigurationViewModel(true, complete, asyncComplete);
            }
            else
            {
                InitWeighingConfiguration(complete, asyncComplete);
            }
        }

        /// <summary>
        /// Creates the shared proxies and then starts three independent loads: a blank device, all
        /// model types and all customers. The completion action is passed with each finished load.
        /// </summary>
        internal void Init(Action complete)
        {
            _modelProxy = _factory.CreateProxy<IModelProcess>();
            _modelProxy.ExceptionOccurred += AsyncExceptionOccurred;
            _manufacturerProxy = _factory.CreateProxy<IManufacturerProcess>();
            _manufacturerProxy.ExceptionOccurred += AsyncExceptionOccurred;
            _deviceProxy = _factory.CreateProxy<IDeviceProcess>();
            _deviceProxy.ExceptionOccurred += AsyncExceptionOccurred;
            _modelTypeProxy = _factory.CreateProxy<IModelTypeInstrumentProcess>();
            _modelTypeProxy.ExceptionOccurred += AsyncExceptionOccurred;
            var asyncComplete = new Dictionary<string, bool>();
            Helpers.UpdateStatus(_deviceProxy.ToString(), false, asyncComplete, null);
            var modelTypeProxy = _factory.CreateProxy<IModelTypeProcess>();
            Helpers.UpdateStatus(modelTypeProxy.ToString(), false, asyncComplete, null);
            var customerProxy = _factory.CreateProxy<ICustomerProcess>();
            Helpers.UpdateStatus(customerProxy.ToString(), false, asyncComplete, null);
            _deviceProxy.BeginCall(x => x.InitializeDevice(), device =>
            {
                _device = device;
                RaisePropertyChanged(() => _device);
                Helpers.UpdateStatus(_deviceProxy.ToString(), true, asyncComplete, complete);
            });
            modelTypeProxy.ExceptionOccurred += AsyncExceptionOccurred;
            modelTypeProxy.BeginCall(x => x.GetAllModelTypes(null), modelTypes =>
            {
                // Each model type is wrapped in a ModelTypeViewModel, which is the type the
                // ModelType property works with.
                ModelTypes = modelTypes.Select(x => new ModelTypeViewModel(x)).ToList();
                RaisePropertyChanged(() => ModelTypes);
                Helpers.UpdateStatus(modelTypeProxy.ToString(), true, asyncComplete, complete);
            });
            customerProxy.ExceptionOccurred += AsyncExceptionOccurred;
            customerProxy.BeginCall(x => x.GetAllCustomers(), customers =>
            {
                Customers = customers;
                RaisePropertyChanged(() => Customers);
                Helpers.UpdateStatus(customerProxy.ToString(), true, asyncComplete, complete);
            });
        }

        /// <summary>
        /// Shared failure handler for every asynchronous call in this class: it starts closing the
        /// session without waiting, logs the exception and closes the window, with no retry.
        /// </summary>
        protected void AsyncExceptionOccurred(object sender, EventArgs<Exception> e)
        {
            _factory.CreateProxy<IExtendedSessionProcess>().BeginCall(x => x.CloseSession());
            Logger.Error("Error loading device view", e.Argument);
            CloseWindow();
        }

        /// <summary>
        /// Opens an existing device by customer and serial number. The blank device from Init is
        /// replaced by the fetched one before InitConfiguration, so the configuration branch
        /// follows the stored model's type.
        /// </summary>
        public DeviceViewModel(string serialNumber, string customerLocationNumber)
        {
            SetBusy();
            _factory = DSMUtilities.Proxy.Current.Factory;
            IsNew = false;

            Init(() =>
            {
                _deviceProxy.BeginCall(x => x.GetDeviceByCustomerAndSerialNumber(customerLocationNumber, serialNumber), device =>
                {
                    _device = device;
                    InitConfiguration(() =>
                    {
                        RaisePropertyChanged(() => _device);
                        // Runs after the configuration lookups or the child view model are ready,
                        // because loading the weighing configuration matches instrument types
                        // against the loaded list.
                        LoadDeviceConfiguration(_device);
                    });
                });
            });
        }

        /// <summary>
        /// Same sequence as the serial number constructor, but looks the device up by its server
        /// id.
        /// </summary>
        public DeviceViewModel(long serverId)
        {
            SetBusy();
            _factory = DSMUtilities.Proxy.Current.Factory;
            IsNew = false;

            Init(() =>
            {
                _deviceProxy.BeginCall(x => x.GetDeviceByServerId(serverId), device =>
                {
                    _device = device;
                    InitConfiguration(() =>
                    {
                        RaisePropertyChanged(() => _device);
                        LoadDeviceConfiguration(_device);
                    });
                });
            });
        }

        /// <summary>
        /// Forwards change notifications from the child configuration view model. It builds a
        /// lambda that reads the changed property on the sender and passes it to
        /// RaiseConfigurationPropertyChanged, so any child change marks the configuration as
        /// changed and refreshes SaveCommand and IsValid.
        /// </summary>
        private void ConnectConfigurationEvents(object sender, PropertyChangedEventArgs e)
        {
            var getValue = Expression.Lambda<Func<object>>(
                 Expression.Convert(
                     Expression.Property(
                         Expression.Constant(sender), e.PropertyName), typeof(object)));
            RaiseConfigurationPropertyChanged(getValue);
            // IsValid is declared on BaseViewModel, so the lambda is built by reflection on that
            // type rather than written as a property lambda.
            RaisePropertyChanged(Expression.Lambda<Func<bool>>(
                                Expression.Property(Expression.Constant(this),
                                typeof(BaseViewModel).GetProperty("IsValid"))));
        }

        /// <summary>
        /// When a barcode or dimensioning child is created, the child receives complete and the
        /// dictionary and is responsible for calling complete. In every other case, such as a
        /// weighing model or a reused child when forceCreate is false, complete is called directly
        /// at the end.
        /// </summary>
        private void CreateConfigurationViewModel(bool forceCreate, Action complete, Dictionary<string, bool> asyncComplete = null)
        {
            var goNext = true;
            if (forceCreate || ConfigurationViewModel == null)
            {
                var modelType = GetModelType();
                if (IsNonDefaultConfiguration())
                {
                    // Callers such as the ModelType and Model setters pass no dictionary, so a
                    // fresh one is made for the child.
                    if (asyncComplete == null)
                    {
                        asyncComplete = new Dictionary<string, bool>();
                    }
                    switch (modelType)
                    {
                        case ModelTypeEnum.Dimensioning:
                            ConfigurationViewModel = new DeviceDimensioningViewModel(AsyncExceptionOccurred, complete, asyncComplete, SetBusy, SetIdle);
                            // Each new child is hooked to ConnectConfigurationEvents so its edits
                            // count as configuration changes of this view model.
                            ConfigurationViewModel.PropertyChanged += ConnectConfigurationEvents;
                            goNext = false;
                            break;
                        case ModelTypeEnum.Barcode:
                            ConfigurationViewModel = new DeviceBarcodeViewModel(AsyncExceptionOccurred, complete, asyncComplete, SetBusy, SetIdle);
                            ConfigurationViewModel.PropertyChanged += ConnectConfigurationEvents;
                            goNext = false;
                            break;
                    }
                }
            }

            if (goNext && complete != null)
            {
                complete.Invoke();
            }
        }

        /// <summary>
        /// Expects device.Model and its ModelType to be set, because the branch is taken from the
        /// stored model's key rather than from the current selection. A barcode or dimensioning
        /// child loads its own data and calls LoadDeviceProperties back. A weighing device fetches
        /// its stored weighing configuration first.
        /// </summary>
        private void LoadDeviceConfiguration(IDevice device)
        {
            var configurationKey = device.Model.ModelType.Key;
            var modelType = GetModelType(configurationKey);
            if (IsNonDefaultConfiguration(modelType))
            {
                ConfigurationViewModel.LoadDeviceConfiguration(device, LoadDeviceProperties);
            }
            else
            {
                var proxy = _factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
                proxy.ExceptionOccurred += AsyncExceptionOccurred;
                proxy.BeginCall(x => x.GetDeviceWeighingConfigurationByDevice(_device.EntityId), deviceWeighingConfiguration =>
                {
                    _deviceWeighingConfiguration = deviceWeighingConfiguration;
                    // A device with no stored weighing configuration skips the weighing fields but
                    // still has its common properties loaded.
                    if (_deviceWeighingConfiguration != null)
                    {
                        LoadConfigurationWeighingProperties();
                    }
                    LoadDeviceProperties();
                });
            }
        }

        /// <summary>
        /// Copies the loaded device into the bindable properties. Model type and manufacturer are
        /// written to their fields instead of their setters, because the ModelType setter would
        /// clear the manufacturer and rebuild the child, and the Manufacturer setter would clear
        /// the model.
        /// </summary>
        protected virtual void LoadDeviceProperties()
        {
            
            SerialNumber = _device.SerialNumber;
            if (_device.Model != null)
            {
                _modelType = new ModelTypeViewModel(_device.Model.ModelType);
                // Refreshes the weighing state for the loaded model type, which also sets
                // ActualConfigurationType.
                UpdateModelHasWeighingConfiguration();
            }
            RaisePropertyChanged(() => ModelType);
            if (IsNonDefaultConfiguration())
            {
                ConfigurationViewModel.RaiseValidationsPropertyChanged();
            }
            else
            {
                RaisePropertyChanged(() => Ranges);
                RaisePropertyChanged(() => InstrumentType);
                RaisePropertyChanged(() => Class);
                RaisePropertyChanged(() => UnitOfMeasure);
            }
            if (_device.Model != null)
            {
                _manufacturer = new LightManufacturer(_device.Model.Manufacturer);
                RaisePropertyChanged(() => Manufacturer);
                // The Model setter runs on purpose: it loads the model's configurations, either
                // into the child or as weighing presets.
                Model = new LightModel(_device.Model);
                RaisePropertyChanged(() => Model);
            }

            SetIdle();
            // Every setter below goes through RaiseDevicePropertyChanged and sets the
            // device-changed flag again, so the flag is cleared both before and after the copies
            // to leave a freshly loaded device unchanged.
            DeviceHasChanged = false;
            Customer = _device.Customer;
            // The original customer is recorded after Customer is set, so CustomerHasChanged
            // starts as false.
            _originalCustomer = _device.Customer;
            AssetNumber = _device.AssetNumber;
            Building = _device.Building;
            Floor = _device.Floor;
            Room = _device.Room;
            SoftwareVersion = _device.SoftwareVersion;
            LocationNotes = _device.LocationNotes;
            AlternateAssetID = _device.AlternateAssetID;
            DeviceHasChanged = false;
        }

        /// <summary>
        /// Copies a stored weighing configuration into the properties. Ranges is assigned after the
        /// capacities and steps, and its setter nulls every slot above the range count. Example:
        /// stored Ranges 2 clears Capacity3, Capacity4, D3, D4, E3 and E4 even if values were
        /// stored there.
        /// </summary>
        private void LoadConfigurationWeighingProperties()
        {
            Capacity1 = _deviceWeighingConfiguration.Capacity1;
            Capacity2 = _deviceWeighingConfiguration.Capacity2;
            Capacity3 = _deviceWeighingConfiguration.Capacity3;
            Capacity4 = _deviceWeighingConfiguration.Capacity4;
            D1 = _deviceWeighingConfiguration.D1;
            D2 = _deviceWeighingConfiguration.D2;
            D3 = _deviceWeighingConfiguration.D3;
            D4 = _deviceWeighingConfiguration.D4;
            E1 = _deviceWeighingConfiguration.E1;
            E2 = _deviceWeighingConfiguration.E2;
            E3 = _deviceWeighingConfiguration.E3;
            E4 = _deviceWeighingConfiguration.E4;
            Class = _deviceWeighingConfiguration.Class;
            UnitOfMeasure = _deviceWeighingConfiguration.UnitOfMeasure;
            Ranges = _deviceWeighingConfiguration.Ranges;
            // The instrument type is written to the field rather than through the setter, because
            // the setter would reset Ranges to the first allowed count and wipe the loaded slots.
            // The match uses the InstrumentTypes getter, which may be filtered by the model type.
            if (_deviceWeighingConfiguration.InstrumentType != null)
                _instrumentType = InstrumentTypes.FirstOrDefault(x => x.Code == _deviceWeighingConfiguration.InstrumentType.Code);
            else if (_deviceWeighingConfiguration.RangeType != null)
            {
                // Stored configurations that have no instrument type but do have a range type get
                // both the instrument type and the range count from a blocking service call.
                var instrTypeTuple = DSMUtilities.Proxy.Current.Factory.CreateProxy<IInstrumentTypeProcess>().Call(x => x.GetInstrumentTypeByRangeType(_deviceWeighingConfiguration.RangeType));
                if (instrTypeTuple != null)
                {
                    _instrumentType = instrTypeTuple.Item1;
                    Ranges = instrTypeTuple.Item2;
                }
            }

            RaisePropertyChanged(() => InstrumentType);
            RaiseConfigurationPropertyChanged(() => NumberOfRanges);
            // Loading raised configuration notifications, so the flag is cleared last to leave the
            // loaded configuration unchanged.
            ConfigurationHasChanged = false;
        }

        /// <summary>
        /// Shows the dialog modally with this view model as its data context, owned by a native
        /// window handle; the call returns only when the window closes.
        /// </summary>
        public virtual void Display(IntPtr parentHandle)
        {
            View = new DeviceView();
            View.DataContext = this;
            new WindowInteropHelper(View).Owner = parentHandle;
            View.ShowDialog();
        }

        #region Common public properties

        /// <summary>
        /// The weighing presets of the selected model, loaded by the Model setter and offered for
        /// selection into ModelWeighingConfiguration.
        /// </summary>
        public IList<IModelWeighingConfiguration> ModelWeighingConfigurations
        {
            get { return _modelWeighingConfigurations; }
            set
            {
                _modelWeighingConfigurations = value;
                RaisePropertyChanged(() => ModelWeighingConfigurations);
            }
        }

        public IList<ICustomer> Customers { get; set; }
        public IList<ModelTypeViewModel> ModelTypes { get; set; }
        public IList<IClass> Classes { get; set; }
        public IList<IUnitOfMeasure> UnitOfMeasures { get; set; }
        /// <summary>
        /// Until the model type's instrument list is loaded, the getter starts that load and
        /// returns the full list. Afterwards it keeps only codes present in that list, compared
        /// case-insensitively, sorted by code in descending order. Example: full list MR, SR and
        /// XR, with model instruments sr and MR, gives SR then MR.
        /// </summary>
        public IList<IInstrumentType> InstrumentTypes
        {
            get
            {
                if (_modelTypeWeighingConfiguration == null)
                {
                    UpdateModelHasWeighingConfiguration();
                    return _instrumentTypes;
                }
                var orderedInstruments = _instrumentTypes.Where(x => _modelTypeWeighingConfiguration.Any(y => y.InstrumentType.Code.Equals(x.Code, StringComparison.InvariantCultureIgnoreCase)))
                         .OrderByDescending(x => x.Code);
                return orderedInstruments.ToList();
            }
            set { _instrumentTypes = value; }
        }

        /// <summary>
        /// Lists the allowed range counts for the selected instrument type. The code SR always
        /// yields 1. A matching model-type entry yields 2 up to its MaxRange, so MaxRange 4 gives
        /// 2, 3 and 4, and MaxRange 1 gives an empty list. Without a match the default is 2, 3 and
        /// 4, and with no instrument type the list is empty.
        /// </summary>
        public IList<int> NumberOfRanges
        {
            get
            {
                if (_modelTypeWeighingConfiguration == null)
                {
                    // If the model type's instruments are not loaded yet, this starts loading them
                    // and falls through to the defaults below.
                    UpdateModelHasWeighingConfiguration();
                }
                else if (InstrumentType != null)
                {
                    if (InstrumentType.Code == "SR")
                        return new List<int>() { 1 };
                    var minMaxRange = _modelTypeWeighingConfiguration.FirstOrDefault(x => x.InstrumentType.Code.Equals(InstrumentType.Code, StringComparison.InvariantCultureIgnoreCase));
                    if (minMaxRange != null)
                    {
                        var ret = new List<int>();
                        for (var i = 2; i <= minMaxRange.MaxRange; i++)
                        {
                            ret.Add(i);
                        }
                        return ret;
                    }
                }
                if (InstrumentType != null)
                {
                    if (InstrumentType.Code == "SR")
                        return new List<int>() { 1 };
                    return new List<int>() { 2, 3, 4 };
                }
                return new List<int>();
            }
        }

        #endregion

        #region Common device properties

        // Not to be taken into account into the Common Presenter
        public IDevice Device
        {
            get { return _device; }
            set { _device = value; }
        }

        protected IDevice _device;
        private IDeviceWeighingConfiguration _deviceWeighingConfiguration;
        protected string _serialNumber;
        private ModelTypeViewModel _modelType;
        /// <summary>
        /// Null means the model type's instruments have not been loaded yet, while an empty list
        /// means the model type has none; several getters rely on this difference.
        /// </summary>
        private IList<IModelTypeInstrument> _modelTypeWeighingConfiguration;
        private bool _modelHasWeighingConfiguration;
        private LightManufacturer _manufacturer;
        private LightModel _model;
        private IModelWeighingConfiguration _modelWeighingConfiguration;

        protected ICustomer _customer;
        private ICustomer _displayCustomer;
        private string _assetNumber;
        private string _building;
        private string _floor;
        private string _room;
        private string _locationNotes;
        private string _alternateAssetID;
        private decimal? _capacity1;
        private decimal? _capacity2;
        private decimal? _capacity3;
        private decimal? _capacity4;
        private decimal? _d1;
        private decimal? _d2;
        private decimal? _d3;
        private decimal? _d4;
        private decimal? _e1;
        private decimal? _e2;
        private decimal? _e3;
        private decimal? _e4;
        private IClass _class;
        private IUnitOfMeasure _unitOfMeasure;
        private IInstrumentType _instrumentType;
        private int _ranges;
        private string _softwareVersion;
        /// <summary>
        /// Set by CloseWindow so that CloseWindowCommand can tell a close started by this code from
        /// one started by the user.
        /// </summary>
        private bool _isWindowClosing;

        /// <summary>
        /// Trims surrounding whitespace but keeps null or empty as they are; for example, " A12 "
        /// becomes "A12". Each assignment re-runs the duplicate check.
        /// </summary>
        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                _serialNumber = string.IsNullOrEmpty(value) ? value : value.Trim();
                RaiseDevicePropertyChanged(() => SerialNumber);
                UpdateDeviceExists();
            }
        }

        /// <summary>
        /// Acts only on a different instance. It clears the manufacturer, which in turn clears the
        /// model, and rebuilds the configuration child. The dialog stays busy until the child
        /// reports completion; for weighing types that happens at once.
        /// </summary>
        public ModelTypeViewModel ModelType
        {
            get { return _modelType; }
            set
            {
                if (_modelType != value)
                {
                    _modelType = value;
                    Manufacturer = null;
                    RaiseDevicePropertyChanged(() => ModelType);
                    RaisePropertyChanged(Expression.Lambda<Func<bool>>(
                        Expression.Property(Expression.Constant(this),
                        typeof(BaseViewModel).GetProperty("IsValid"))));
                    SetBusy();
                    CreateConfigurationViewModel(true, () => { SetIdle(); });
                    UpdateModelHasWeighingConfiguration();
                }
            }
        }

        #region Device Configuration
        /// <summary>
        /// Barcode and Dimensioning use a child configuration view model; every other type, in
        /// practice Weighing, is edited inline.
        /// </summary>
        internal bool IsNonDefaultConfiguration(ModelTypeEnum modelType)
        {
            if (modelType == ModelTypeEnum.Barcode || modelType == ModelTypeEnum.Dimensioning)
            {
                return true;
            }
            return false;
        }

        internal bool IsNonDefaultConfiguration()
        {
            var modelType = GetModelType();
            return IsNonDefaultConfiguration(modelType);
        }

        /// <summary>
        /// Records the current model type in ActualConfigurationType; it does nothing more while no
        /// model type is selected. For barcode or dimensioning it turns weighing off and refreshes
        /// the child, which must already exist. For weighing it drops the child and loads the model
        /// type's instruments by name.
        /// </summary>
        private void UpdateModelHasWeighingConfiguration()
        {
            var modelType = GetModelType();
            ActualConfigurationType = modelType;
            if (ModelType != null)
            {
                // Check if the model type should have weighing configuration
                if (IsNonDefaultConfiguration(modelType))
                {
                    ModelHasWeighingConfiguration = false;
                    ConfigurationViewModel.UpdateConfiguration();
                }
                else
                {
                    // Going through the setter, this also marks the device as changed.
                    ConfigurationViewModel = null; // This forces the Weighing config to be recreated

                    _modelTypeProxy.BeginCall(
                        x => x.GetModelTypeInstrumentsByModelName(ModelType.ModelType.Name),
                        result =>
                        {
                            // Check if the selected model type has any weighing configuration 
                            ModelHasWeighingConfiguration = result.Count > 0;
                            _modelTypeWeighingConfiguration = result;
                            RaiseDevicePropertyChanged(() => ModelHasWeighingConfiguration);
                            // When exactly one instrument type fits the model type it is selected
                            // automatically; with none, the selection is cleared.
                            if (ModelHasWeighingConfiguration)
                            {
                                RaisePropertyChanged(() => InstrumentTypes);
                                var instruments = InstrumentTypes;
                                if (instruments.Count == 1)
                                    InstrumentType = instruments.FirstOrDefault();
                            }
                            else
                            {
                                InstrumentType = null;
                            }
                            UpdateWeighingConfigurationStatus();
                        });
                }
            }
        }

        /// <summary>
        /// While IsOutOfTerritory is set the value is forced to false and a notification is always
        /// raised. Otherwise a notification is raised only when the value actually changes.
        /// </summary>
        public bool ModelHasWeighingConfiguration
        {
            get { return _modelHasWeighingConfiguration; }
            set
            {
                if (IsOutOfTerritory)
                {
                    _modelHasWeighingConfiguration = false;
                    RaisePropertyChanged("ModelHasWeighingConfiguration");
                    return;
                }
                if (_modelHasWeighingConfiguration != value)
                {
                    _modelHasWeighingConfiguration = value;
                    RaisePropertyChanged("ModelHasWeighingConfiguration");
                }
            }
        }

        /// <summary>
        /// A different manufacturer clears the selected model, because models are chosen per
        /// manufacturer.
        /// </summary>
        public LightManufacturer Manufacturer
        {
            get { return _manufacturer; }
            set
            {
                if (_manufacturer != value)
                {
                    _manufacturer = value;
                    Model = null;
                    RaiseDevicePropertyChanged(() => Manufacturer);
                }
            }
        }

        /// <summary>
        /// Runs its full logic on every assignment, with no equality check. A barcode or
        /// dimensioning model reuses or creates the child and loads the model's configurations by
        /// model and manufacturer name, so a manufacturer must be selected. A weighing model loads
        /// its weighing presets and refreshes the model-type instruments without waiting for that
        /// load.
        /// </summary>
        public LightModel Model
        {
            get { return _model; }
            set
            {
                _model = value;
                var modelType = GetModelType();
                if (_model != null)
                {
                    if (modelType == ModelTypeEnum.Barcode
                        || modelType == ModelTypeEnum.Dimensioning)
                    {
                        SetBusy();
                        CreateConfigurationViewModel(false, () =>
                        {
                            ConfigurationViewModel.LoadModelConfigurations(_model, _manufacturer.Name);
                            SetIdle();
                        });
                    }
                    else
                    {
                        var weithConfigProxy = _factory.CreateProxy<IModelWeighingConfigurationProcess>();
                        SetBusy();
                        weithConfigProxy.ExceptionOccurred += AsyncExceptionOccurred;
                        weithConfigProxy.BeginCall(
                                                   x => x.GetModelWeighingConfigurationsByModelNameAndManufacturer(_model.Name,
                                                                                                                  _manufacturer.Name),
                                                   weightConfiguration =>
                                                   {
                                                       SetIdle();
                                                       ModelWeighingConfigurations = weightConfiguration;
                                                       RaisePropertyChanged(() => ModelWeighingConfigurations);
                                                   });
                        UpdateModelHasWeighingConfiguration();
                    }
                }
                else
                {
                    // Clearing the model also clears the model-level configuration, in the child
                    // or as the weighing preset.
                    if (modelType == ModelTypeEnum.Barcode
                        || modelType == ModelTypeEnum.Dimensioning)
                    {
                        if (ConfigurationViewModel != null)
                        {
                            ConfigurationViewModel.SetModelConfigurationToNull();
                        }
                    }
                    else
                    {
                        ModelWeighingConfiguration = null;
                    }
                }
                RaiseDevicePropertyChanged(() => Model);
            }
        }

        /// <summary>
        /// Copies a preset into the weighing fields. InstrumentType goes first because its setter
        /// resets Ranges and clears the upper slots, and the preset's Ranges and slot values then
        /// overwrite that. Setting null keeps the current values and only raises the notification.
        /// </summary>
        public IModelWeighingConfiguration ModelWeighingConfiguration
        {
            get { return _modelWeighingConfiguration; }
            set
            {
                _modelWeighingConfiguration = value;
                if (_modelWeighingConfiguration != null)
                {
                    InstrumentType = value.InstrumentType;
                    Ranges = value.Ranges;
                    Class = value.Class;
                    UnitOfMeasure = value.UnitOfMeasure;
                    Capacity1 = value.Capacity1;
                    Capacity2 = value.Capacity2;
                    Capacity3 = value.Capacity3;
                    Capacity4 = value.Capacity4;
                    D1 = value.D1;
                    D2 = value.D2;
                    D3 = value.D3;
                    D4 = value.D4;
                    E1 = value.E1;
                    E2 = value.E2;
                    E3 = value.E3;
                    E4 = value.E4;
                }
                RaiseDevicePropertyChanged(() => ModelWeighingConfiguration);
            }
        }

        #endregion Device Configuration

        /// <summary>
        /// Each new customer re-runs the duplicate check against the current serial number.
        /// </summary>
        public ICustomer Customer
        {
            get { return _customer; }
            set
            {
                _customer = value;
                RaiseDevicePropertyChanged(() => Customer);
                UpdateDeviceExists();
            }
        }

        /// <summary>
        /// Uses a plain notification, so changing it does not mark the device as changed.
        /// </summary>
        public ICustomer DisplayCustomer
        {
            get { return _displayCustomer; }
            set
            {
                _displayCustomer = value;
                RaisePropertyChanged(() => DisplayCustomer);
            }
        }

        public string AssetNumber
        {
            get { return _assetNumber; }
            set
            {
                _assetNumber = value;
                RaiseDevicePropertyChanged(() => AssetNumber);
            }
        }

        public string Building
        {
            get { return _building; }
            set
            {
                _building = value;
                RaiseDevicePropertyChanged(() => Building);
            }
        }

        public string Floor
        {
            get { return _floor; }
            set
            {
                _floor = value;
                RaiseDevicePropertyChanged(() => Floor);
            }
        }

        public string Room
        {
            get { return _room; }
            set
            {
                _room = value;
                RaiseDevicePropertyChanged(() => Room);
            }
        }

        public string LocationNotes
        {
            get { return _locationNotes; }
            set
            {
                _locationNotes = value;
                RaiseDevicePropertyChanged(() => LocationNotes);
            }
        }

        public string AlternateAssetID
        {
            get { return _alternateAssetID; }
            set
            {
                _alternateAssetID = value;
                RaiseDevicePropertyChanged(() => AlternateAssetID);
            }
        }

        /// <summary>
        /// Capacity, D and E slots 1 to 4 all notify through RaiseConfigurationPropertyChanged,
        /// which marks the configuration as changed and refreshes IsValid; the Ranges setter nulls
        /// the slots above the range count.
        /// </summary>
        public decimal? Capacity1
        {
            get { return _capacity1; }
            set
            {
                _capacity1 = value;
                RaiseConfigurationPropertyChanged(() => Capacity1);
            }
        }

        public decimal? Capacity2
        {
            get { return _capacity2; }
            set
            {
                _capacity2 = value;
                RaiseConfigurationPropertyChanged(() => Capacity2);
            }
        }

        public decimal? Capacity3
        {
            get { return _capacity3; }
            set
            {
                _capacity3 = value;
                RaiseConfigurationPropertyChanged(() => Capacity3);
            }
        }

        public decimal? Capacity4
        {
            get { return _capacity4; }
            set
            {
                _capacity4 = value;
                RaiseConfigurationPropertyChanged(() => Capacity4);
            }
        }

        public decimal? D1
        {
            get { return _d1; }
            set
            {
                _d1 = value;
                RaiseConfigurationPropertyChanged(() => D1);
            }
        }

        public decimal? D2
        {
            get { return _d2; }
            set
            {
                _d2 = value;
                RaiseConfigurationPropertyChanged(() => D2);
            }
        }

        public decimal? D3
        {
            get { return _d3; }
            set
            {
                _d3 = value;
                RaiseConfigurationPropertyChanged(() => D3);
            }
        }

        public decimal? D4
        {
            get { return _d4; }
            set
            {
                _d4 = value;
                RaiseConfigurationPropertyChanged(() => D4);
            }
        }

        public decimal? E1
        {
            get { return _e1; }
            set
            {
                _e1 = value;
                RaiseConfigurationPropertyChanged(() => E1);
            }
        }

        public decimal? E2
        {
            get { return _e2; }
            set
            {
                _e2 = value;
                RaiseConfigurationPropertyChanged(() => E2);
            }
        }

        public decimal? E3
        {
            get { return _e3; }
            set
            {
                _e3 = value;
                RaiseConfigurationPropertyChanged(() => E3);
            }
        }

        public decimal? E4
        {
            get { return _e4; }
            set
            {
                _e4 = value;
                RaiseConfigurationPropertyChanged(() => E4);
            }
        }

        /// <summary>
        /// Set to the entry with an empty name whenever the selected instrument type disallows a
        /// class.
        /// </summary>
        public IClass Class
        {
            get { return _class; }
            set
            {
                _class = value;
                RaiseConfigurationPropertyChanged(() => Class);
            }
        }

        public IUnitOfMeasure UnitOfMeasure
        {
            get { return _unitOfMeasure; }
            set
            {
                _unitOfMeasure = value;
                RaiseConfigurationPropertyChanged(() => UnitOfMeasure);
            }
        }

        /// <summary>
        /// A non-null value is replaced by the entry in the full list with the same code, ignoring
        /// case, or by null if none matches. Ranges is then reset to the first allowed count, or 0.
        /// Example: an instrument whose MaxRange is 3 gives Ranges 2, which nulls slots 3 and 4; SR
        /// gives 1.
        /// </summary>
        public IInstrumentType InstrumentType
        {
            get { return _instrumentType; }
            set
            {
                if (value != null)
                    _instrumentType = _instrumentTypes.FirstOrDefault(x => (x.Code.Equals(value.Code, StringComparison.OrdinalIgnoreCase)));
                else
                    _instrumentType = value;
                UpdateWeighingConfigurationStatus();
                Ranges = NumberOfRanges.Count > 0 ? NumberOfRanges.First() : 0;
                UpdateRanges();
            }
        }

        /// <summary>
        /// Set only by UpdateWeighingConfigurationStatus, which raises their notifications itself.
        /// </summary>
        public bool AllowClass { get; set; }
        public bool AllowConfiguration { get; set; }
        public bool AllowUnitOfMeasure { get; set; }

        /// <summary>
        /// Applies the selected instrument type's rules. A matching model-type entry supplies the
        /// allow flags, and each disallowed part is reset: class and unit to their empty-named
        /// entries, and the preset selection to null. Without a match but with model instruments
        /// present, everything is allowed. With no weighing configuration everything is disallowed
        /// and the instrument type is cleared.
        /// </summary>
        private void UpdateWeighingConfigurationStatus()
        {
            if (ModelHasWeighingConfiguration)
            {
                // This match compares codes case-sensitively, unlike the filter in
                // InstrumentTypes; with no instrument type it searches for an empty code.
                var instrumentType = _modelTypeWeighingConfiguration.FirstOrDefault(x => x.InstrumentType.Code == (_instrumentType == null ? "" : _instrumentType.Code));
                if (instrumentType != null)
                {
                    AllowClass = instrumentType.AllowClass;
                    AllowConfiguration = instrumentType.AllowConfiguration;
                    AllowUnitOfMeasure = instrumentType.AllowUnitOfMeasure;
                    if (!AllowClass)
                    {
                        Class = Classes.FirstOrDefault(x => x.Name == "");
                        RaisePropertyChanged(() => Class);
                    }

                    if (!AllowConfiguration)
                    {
                        ModelWeighingConfiguration = null;
                        RaisePropertyChanged(() => ModelWeighingConfiguration);
                    }
                    if (!AllowUnitOfMeasure)
                    {
                        UnitOfMeasure = UnitOfMeasures.FirstOrDefault(x => x.Name == "");
                        RaisePropertyChanged(() => UnitOfMeasure);
                    }
                }
                else if (_modelTypeWeighingConfiguration.Count > 0)
                {
                    AllowClass = true;
                    AllowConfiguration = true;
                    AllowUnitOfMeasure = true;
                }
            }
            else
            {
                AllowClass = false;
                AllowConfiguration = false;
                AllowUnitOfMeasure = false;
                _instrumentType = null;
            }
            // These notifications all go through RaiseConfigurationPropertyChanged, so running
            // this method marks the configuration as changed.
            RaiseConfigurationPropertyChanged(() => InstrumentType);
            RaiseConfigurationPropertyChanged(() => NumberOfRanges);
            RaiseConfigurationPropertyChanged(() => Ranges);
            RaiseConfigurationPropertyChanged(() => AllowClass);
            RaiseConfigurationPropertyChanged(() => AllowConfiguration);
            RaiseConfigurationPropertyChanged(() => AllowUnitOfMeasure);
        }

        /// <summary>
        /// Only refreshes bindings for the D and Capacity slots; it changes no values and does not
        /// refresh the E slots.
        /// </summary>
        private void UpdateRanges()
        {
            RaiseConfigurationPropertyChanged(() => D1);
            RaiseConfigurationPropertyChanged(() => D2);
            RaiseConfigurationPropertyChanged(() => D3);
            RaiseConfigurationPropertyChanged(() => D4);
            RaiseConfigurationPropertyChanged(() => Capacity1);
            RaiseConfigurationPropertyChanged(() => Capacity2);
            RaiseConfigurationPropertyChanged(() => Capacity3);
            RaiseConfigurationPropertyChanged(() => Capacity4);
        }

        /// <summary>
        /// Clears every slot above the range count. Example: 2 keeps slots 1 and 2 and nulls 3 and
        /// 4; 0 or 1 keeps only slot 1.
        /// </summary>
        public int Ranges
        {
            get { return _ranges; }
            set
            {
                _ranges = value;
                RaiseConfigurationPropertyChanged(() => Ranges);
                if (_ranges < 4)
                {
                    Capacity4 = null;
                    D4 = null;
                    E4 = null;
                }
                if (_ranges < 3)
                {
                    Capacity3 = null;
                    D3 = null;
                    E3 = null;
                }
                if (_ranges < 2)
                {
                    Capacity2 = null;
                    D2 = null;
                    E2 = null;
                }
                UpdateRanges();
            }
        }

        public string SoftwareVersion
        {
            get { return _softwareVersion; }
            set
            {
                _softwareVersion = value;
                RaiseDevicePropertyChanged(() => SoftwareVersion);
            }
        }

        #endregion

        #region Common Navigation and Commands

        /// <summary>
        /// Writes the field rather than DeviceHasChanged, whose setter would raise SaveCommand a
        /// second time. Subclasses may override it to add their own handling.
        /// </summary>
        protected virtual void RaiseDevicePropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            _deviceHasChanged = true;
            RaisePropertyChanged(propertySelector);
            RaisePropertyChanged(() => SaveCommand);
        }

        /// <summary>
        /// Besides marking the configuration as changed, it re-raises IsValid so
        /// validation-dependent bindings update after every configuration edit.
        /// </summary>
        protected virtual void RaiseConfigurationPropertyChanged<TValue>(Expression<Func<TValue>> propertySelector)
        {
            _configurationHasChanged = true;
            RaisePropertyChanged(propertySelector);
            RaisePropertyChanged(() => SaveCommand);
            RaisePropertyChanged(Expression.Lambda<Func<bool>>(
                                Expression.Property(Expression.Constant(this),
                                typeof(BaseViewModel).GetProperty("IsValid"))));
        }

        /// <summary>
        /// Set by CancelCommand so the caller can tell a cancelled dialog from a saved one.
        /// </summary>
        public bool IsCancelled { get; set; }

        // Not to be taken into account into the Common Presenter
        public bool IsOutOfTerritory { get; set; }

        // Not to be taken into account into the Common Presenter
        public ICommand SaveCommand
        {
            get
            {
                return new DelegateCommand(SaveExecuted, SaveCanExecute);
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                // Clearing Device before closing means a caller that reads Device after the dialog
                // gets null for a cancelled edit.
                return new DelegateCommand(() =>
                {
                    Device = null;
                    IsCancelled = true;
                    CloseWindow();
                });
            }
        }

        // Not to be taken into account into the Common Presenter
        public ICommand CloseWindowCommand
        {
            get
            {
                return new DelegateCommand(() =>
                {
                    if (!_isWindowClosing)
                    {
                        Device = null;
                    }
                });
            }
        }

        public ICommand AddModelCommand
        {
            get { return new DelegateCommand(AddModelExecuted); }
        }

        /// <summary>
        /// Opens the new-model dialog modally, through the window manager when there is no View and
        /// owned by the View's window otherwise. After it returns, a device with a model gets
        /// manufacturer and model rebuilt from it; the Manufacturer setter clears Model, then Model
        /// is set again.
        /// </summary>
        private void AddModelExecuted(object parameters)
        {
            var viewModel = new NewModelViewModel(_device, ModelType, Manufacturer, Model);

            if (View == null) // Device V1 will not have a View
            {
                WPFWindowManager.Instance.ShowDialogWindow(DeviceViewList.NewModelViewModel, viewModel, this);
            }
            else
            {
                viewModel.Display(Window.GetWindow(View));
            }

            if (_device.Model != null)
            {
                Manufacturer = new LightManufacturer(_device.Model.Manufacturer);
                Model = new LightModel(_device.Model);
            }
        }

        /// <summary>
        /// Runs inside the proxy call started by SaveDevice and only uses blocking calls, in a
        /// fixed order. The manufacturer must exist before the model is looked up by its name, and
        /// the device must be saved before the weighing configuration or the child configuration is
        /// attached to it.
        /// </summary>
        private void AsyncSave()
        {
            // Create new manufacturer
            if (Manufacturer.Id == 0)
            {
                // An Id of 0 marks a manufacturer not yet stored: a blank entity is taken from the
                // service, filled and saved, and the light wrapper is replaced by the saved
                // result.
                var manufacturer = _manufacturerProxy.Call(x => x.InitializeManufacturer());
                manufacturer.Name = Manufacturer.Name;
                manufacturer.EntityId.Id = Manufacturer.Id;
                manufacturer.Status = Manufacturer.Status;
                manufacturer = _manufacturerProxy.Call(x => x.AddUpdateManufacturer(manufacturer));
                _manufacturer = new LightManufacturer(manufacturer);
            }

            // Create new model
            if (Model.Id == 0)
            {
                // Same pattern for a model not yet stored; it is linked to the manufacturer
                // fetched by name and to the selected model type.
                var model = _modelProxy.Call(x => x.InitializeModel());
                model.Name = _model.Name;
                model.Manufacturer = _manufacturerProxy.Call(x => x.GetManufacturerByName(_manufacturer.Name));
                model.ModelType = _modelType.ModelType;
                model.Status = _model.Status;
                _model = new LightModel(_modelProxy.Call(x => x.AddUpdateModel(model, true)));
            }

            if (_deviceHasChanged)
            {
                // Save device
                ApplyDeviceProperties();
                // Replaces the local device with the saved one returned by the service, so the
                // configuration saved next points at the stored record.
                _device = _deviceProxy.Call(x => x.AddUpdateDevice(_device, true));
            }

            // Add weighing configuration into it
            if (ModelHasWeighingConfiguration)
            {
                if (_configurationHasChanged || IsNew)
                {
                    // Insert new model weighing configuration instance
                    var weithConfigProxy = _factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
                    // Only a device without a loaded weighing configuration gets a new blank one;
                    // a loaded configuration is updated in place.
                    if (_deviceWeighingConfiguration == null)
                    {
                        var weithConfigProcInit = _factory.CreateProxy<IDeviceWeighingConfigurationProcess>();
                        SetBusy();
                        _deviceWeighingConfiguration = weithConfigProcInit.Call(x => x.InitializeDeviceWeighingConfiguration());
                    }
                    _deviceWeighingConfiguration.Device = _device;
                    ApplyConfigurationWeighingProperties();
                    _deviceWeighingConfiguration = weithConfigProxy.Call(x => x.AddUpdateDeviceWeighingConfiguration(_deviceWeighingConfiguration, true));
                }
            }

            // The child saves its own configuration against the saved device, under the same
            // changed-or-new condition as the weighing configuration.
            if (ConfigurationViewModel != null && IsNonDefaultConfiguration())
            {
                if (_configurationHasChanged || IsNew)
                {
                    ConfigurationViewModel.SaveDeviceConfiguration(_device);
                }
            }
        }

        /// <summary>
        /// On completion the save closes the window through CloseWindow, which keeps Device for the
        /// caller.
        /// </summary>
        private void SaveExecuted(object parameters)
        {
            SaveDevice(CloseWindow);
        }

        /// <summary>
        /// Since DeviceExists can only become true for new devices, edits always save, and a new
        /// device saves only when its customer and serial pair is not already stored. When saving
        /// is blocked, nothing happens and callback is not invoked.
        /// </summary>
        public void SaveDevice(Action callback)
        {
            if ((!IsNew && !CustomerHasChanged) || !DeviceExists)
            {
                SetBusy(TranslationDictionary.GetText("COMMON_SAVING"));
                // Wraps this instance in a proxy so AsyncSave runs through BeginCall, with
                // failures going to AsyncExceptionOccurred and the second lambda running when the
                // call completes.
                var saveViewModel = DSMUtilities.Proxy.Current.Factory.CreateProxy<DeviceViewModel>(this);
                saveViewModel.ExceptionOccurred += AsyncExceptionOccurred;
                if (!IsNew && !DeviceExists && CustomerHasChanged)
                {
                    // We need to reset the Ids for the Device and all other classes lower in the hierarchy - because we are creating a new object with the new parameters of the current.
                    _device.EntityId.Id = 0;
                    if (_deviceWeighingConfiguration != null)
                    {
                        _deviceWeighingConfiguration.EntityId.Id = 0;
                    }

                    // We need to save the configuration any way
                    _configurationHasChanged = true;
                }
                saveViewModel.BeginCall(x => AsyncSave(),
                                        () =>
                                        {
                                            SetIdle();
                                            if (callback != null)
                                            {
                                                callback.Invoke();
                                            }
                                        });
            }
        }

        /// <summary>
        /// Copies the edited values onto the device entity with blocking lookups. The manufacturer
        /// is found by name and the model by id; if either is missing, a blank entity is created
        /// and named but not saved here.
        /// </summary>
        protected virtual void ApplyDeviceProperties()
        {
            _device.SerialNumber = SerialNumber;
            _device.Manufacturer = _manufacturerProxy.Call(x => x.GetManufacturerByName(_manufacturer.Name));
            if (_device.Manufacturer == null)
            {
                _device.Manufacturer = _manufacturerProxy.Call(x => x.InitializeManufacturer());
                _device.Manufacturer.Name = _manufacturer.Name;
            }
            _device.Model = _modelProxy.Call(x => x.GetModel(new Identifier<IModel>(_model.Id)));
            if (_device.Model == null)
            {
                _device.Model = _modelProxy.Call(x => x.InitializeModel());
                _device.Model.Name = _model.Name;
                _device.Model.Manufacturer = _device.Manufacturer;
            }
            _device.Customer = Customer;
            _device.AssetNumber = AssetNumber;
            _device.Building = Building;
            _device.Floor = Floor;
            _device.Room = Room;
            _device.SoftwareVersion = SoftwareVersion;
            _device.LocationNotes = LocationNotes;
            _device.AlternateAssetID = AlternateAssetID;
        }

        /// <summary>
        /// Capacity1 and D1 are copied only when they have a value, so an empty field keeps the
        /// stored value. Every other slot is copied as is, so slots cleared by the Ranges setter
        /// are also erased in storage.
        /// </summary>
        private void ApplyConfigurationWeighingProperties()
        {
            if (Capacity1.HasValue)
            {
                _deviceWeighingConfiguration.Capacity1 = Capacity1.Value;
            }
            _deviceWeighingConfiguration.Capacity2 = Capacity2;
            _deviceWeighingConfiguration.Capacity3 = Capacity3;
            _deviceWeighingConfiguration.Capacity4 = Capacity4;
            if (D1.HasValue)
            {
                _deviceWeighingConfiguration.D1 = D1.Value;
            }
            _deviceWeighingConfiguration.D2 = D2;
            _deviceWeighingConfiguration.D3 = D3;
            _deviceWeighingConfiguration.D4 = D4;
            _deviceWeighingConfiguration.E1 = E1;
            _deviceWeighingConfiguration.E2 = E2;
            _deviceWeighingConfiguration.E3 = E3;
            _deviceWeighingConfiguration.E4 = E4;
            _deviceWeighingConfiguration.RangeType = GetRangeType();
            _deviceWeighingConfiguration.Class = Class;
            _deviceWeighingConfiguration.UnitOfMeasure = UnitOfMeasure;
            _deviceWeighingConfiguration.Ranges = Ranges;
            _deviceWeighingConfiguration.InstrumentType = InstrumentType;
        }

        /// <summary>
        /// Resolves the stored range type from the current instrument type and range count with a
        /// blocking service call.
        /// </summary>
        private IRangeType GetRangeType()
        {
            return DSMUtilities.Proxy.Current.Factory.CreateProxy<IRangeTypeProcess>().Call(x => x.GetRangeTypeByInstrumentType(InstrumentType, Ranges));
        }

        public ICommand SelectCustomerCommand
        {
            get { return new DelegateCommand(SelectCustomerExecuted); }
        }

        /// <summary>
        /// Replacing the child, including setting it to null, marks the device as changed.
        /// </summary>
        public IDeviceConfigurationViewModel ConfigurationViewModel
        {
            get { return _configurationViewModel; }
            set
            {
                _configurationViewModel = value;
                RaiseDevicePropertyChanged(() => ConfigurationViewModel);
            }
        }

        /// <summary>
        /// Tracks which kind of configuration the selected model uses and is set by
        /// UpdateModelHasWeighingConfiguration; it raises a plain notification and marks nothing as
        /// changed.
        /// </summary>
        public ModelTypeEnum ActualConfigurationType
        {
            get { return _actualConfigurationType; }
            set
            {
                _actualConfigurationType = value;
                RaisePropertyChanged(() => ActualConfigurationType);
            }
        }

        private void SelectCustomerExecuted(object parameters)
        {
            var currentAccount = _device.Customer;
            if (CustomerIsDisabled)
            {
                if (Customer != null)
                {
                    var selectedCustomer = Customer;
                }
            }
        }

        /// <summary>
        /// The flag is set before closing so that CloseWindowCommand, if the close triggers it,
        /// leaves Device untouched.
        /// </summary>
        private void CloseWindow()
        {
            _isWindowClosing = true;
            WPFWindowManager.Instance.CloseWindow(this);
        }

        /// <summary>
        /// Saving needs valid input and at least one change flag; right after loading, both flags
        /// are cleared, so the command stays disabled until the user edits something.
        /// </summary>
        private bool SaveCanExecute(object parameters)
        {
            return IsValid && (DeviceHasChanged || ConfigurationHasChanged);
        }

        #endregion Common Properties
    }
}
