/*
 * Backs an editing screen for a device's dimensioning settings: three measured sizes, length and
 * speed units, instrument type, maximum conveyor speed and approval number. Init starts three
 * asynchronous lookups that fill the unit and instrument-type lists, and each one records its
 * progress in the shared asyncComplete dictionary. LoadDeviceConfiguration then fetches the
 * device's saved settings and copies them into the bindable properties, and
 * SaveDeviceConfiguration writes them back with blocking service calls. Picking a model preset
 * copies its values in while a guard flag is raised. Editing sizes, units, speed, type or approval
 * number afterwards clears the preset, so the values count as custom, and the chosen instrument
 * type decides whether the speed fields apply.
 */
using BELDAVIK.WPF.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Client.BELDAVIK.Contracts;
using VALTEMEX.Core;
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Service.Proxy;
using VALTEMEX.WPF.Core.DataModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using DSMUtilities.Localization;
using BELDAVIK.Devices.Legacy.Dto;

namespace BELDAVIK.Devices.Legacy.ViewModel
{
    public class DeviceDimensioningViewModel : DSMBaseViewModel, IDeviceConfigurationViewModel
    {
        protected readonly IProxyFactory _factory;
        /// <summary>
        /// Every proxy's ExceptionOccurred event is forwarded here, so failed lookups and loads are
        /// reported through this callback instead of being thrown to the caller.
        /// </summary>
        private readonly Action<object, EventArgs<Exception>> _onException;
        private readonly Action<bool> _setParentConfigurationChange;
        private readonly Action _setBusy;
        private readonly Action _setIdle;
        /// <summary>
        /// The three dimension view models are replaced, not edited, on load. Each replacement
        /// comes from CreateDimensionViewModel, so edits inside it still reach
        /// DimensionValueChanged.
        /// </summary>
        private DimensionViewModel _maxObjectSize;
        private DimensionViewModel _minObjectSize;
        private DimensionViewModel _readability;
        private bool _allowSpeedUnitOfMeasure;
        private ILengthUnitOfMeasure _lengthUnitOfMeasure;
        private ISpeedUnitOfMeasure _speedUnitOfMeasure;
        private TypeLocalizationContract _dimensioningInstrumentType;
        /// <summary>
        /// True only while the ModelDimensioningConfiguration setter copies a preset's values in,
        /// so NullModelIfRequired does not clear the preset that is being applied.
        /// </summary>
        private bool _modelDimensioningConfigurationChanging;
        private string _approvalNumber;
        /// <summary>
        /// Null until LoadDeviceConfiguration finds a stored entity or SaveDeviceConfiguration asks
        /// the service for a new one. After a save it holds the entity the service returned.
        /// </summary>
        private IDeviceDimensioningConfiguration _deviceDimensioningConfiguration;
        private IModelDimensioningConfiguration _modelDimensioningConfiguration;
        private double? _maximumSpeed;

        /// <summary>
        /// The proxy factory comes from the shared DSMUtilities.Proxy instance. Init runs at the
        /// end, so all three lookups are already in flight when the constructor returns.
        /// </summary>
        public DeviceDimensioningViewModel(Action<object, EventArgs<Exception>> onException, Action complete, Dictionary<string, bool> asyncComplete, Action setBusy, Action setIdle) : base()
        {
            _factory = DSMUtilities.Proxy.Current.Factory;
            _onException = onException;
            _maxObjectSize = CreateDimensionViewModel();
            _minObjectSize = CreateDimensionViewModel();
            _readability = CreateDimensionViewModel();
            _setBusy = setBusy;
            _setIdle = setIdle;
            Init(complete, asyncComplete);
        }

        /// <summary>
        /// With a source the view model wraps that dimension, otherwise it starts empty. Both are
        /// subscribed, so a change to any of their properties reaches DimensionValueChanged.
        /// </summary>
        private DimensionViewModel CreateDimensionViewModel(Dimension source = null)
        {
            DimensionViewModel viewModel;
            if (source != null)
                viewModel = new DimensionViewModel(source);
            else
                viewModel = new DimensionViewModel();
            viewModel.PropertyChanged += DimensionValueChanged;
            return viewModel;
        }

        /// <summary>
        /// An edit inside any dimension clears a selected preset (unless one is being applied) and
        /// re-raises IsValid so bindings re-check validity.
        /// </summary>
        private void DimensionValueChanged(object sender, PropertyChangedEventArgs e)
        {
            NullModelIfRequired();
            RaisePropertyChanged(() => this.IsValid);
        }

        /// <summary>
        /// All three proxy keys, taken from each proxy's ToString, are marked pending in
        /// asyncComplete before any call starts. Each success callback then marks its own key done
        /// and hands complete to Helpers.UpdateStatus.
        /// </summary>
        internal void Init(Action complete, Dictionary<string, bool> asyncComplete)
        {
            var lengthUnitOfMeasureProxy = _factory.CreateProxy<ILengthUnitOfMeasureProcess>();
            Helpers.UpdateStatus(lengthUnitOfMeasureProxy.ToString(), false, asyncComplete, null);

            var speedUnitOfMeasureProxy = _factory.CreateProxy<ISpeedUnitOfMeasureProcess>();
            Helpers.UpdateStatus(speedUnitOfMeasureProxy.ToString(), false, asyncComplete, null);

            var dimensionerTypeLocalizationProxy = _factory.CreateProxy<IDimensionerTypeLocalizationProcess>();
            Helpers.UpdateStatus(dimensionerTypeLocalizationProxy.ToString(), false, asyncComplete, null);

            lengthUnitOfMeasureProxy.ExceptionOccurred += (sender, e) =>
            {
                _onException(sender, e);
            };
            lengthUnitOfMeasureProxy.BeginCall(x => x.GetAllUnitsOfMeasure(), unitOfMeasures =>
            {
                // The first unit is selected through the property setter, which also clears any
                // preset that is not being applied.
                LengthUnitOfMeasures = new ObservableCollection<ILengthUnitOfMeasure>(unitOfMeasures);
                LengthUnitOfMeasure = LengthUnitOfMeasures.FirstOrDefault();
                RaisePropertyChanged(() => LengthUnitOfMeasures);
                Helpers.UpdateStatus(lengthUnitOfMeasureProxy.ToString(), true, asyncComplete, complete);
            });

            speedUnitOfMeasureProxy.ExceptionOccurred += (sender, e) =>
            {
                _onException(sender, e);
            };
            speedUnitOfMeasureProxy.BeginCall(x => x.GetAllSpeedUnitsOfMeasure(), speedUnitOfMeasure =>
            {
                SpeedUnitOfMeasures = new ObservableCollection<ISpeedUnitOfMeasure>(speedUnitOfMeasure);
                // A unit picked here may be cleared again by UpdateAllowSpeedUnitOfMeasure if the
                // selected instrument type is not one of the dynamic types.
                SpeedUnitOfMeasure = SpeedUnitOfMeasures.FirstOrDefault();
                RaisePropertyChanged(() => SpeedUnitOfMeasures);
                Helpers.UpdateStatus(speedUnitOfMeasureProxy.ToString(), true, asyncComplete, complete);
            });

            dimensionerTypeLocalizationProxy.ExceptionOccurred += (sender, e) =>
            {
                _onException(sender, e);
            };
            dimensionerTypeLocalizationProxy.BeginCall(x => x.GetTranslations(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code, TranslationFactory.Instance.TranslationSupport.DefaultLanguage.Code), instrumentTypes =>
            {
                DimensioningInstrumentTypes = new ObservableCollection<TypeLocalizationContract>(instrumentTypes);
                // A type that is already selected is kept. With no type selected and no saved
                // type, the first entry is taken. With no selection but a saved type, the entry
                // whose TypeName matches is chosen, or null if none matches; for example, a saved
                // "Dynamic Parcel" selects that entry and enables the speed fields.
                if (_dimensioningInstrumentType == null && (_deviceDimensioningConfiguration == null || _deviceDimensioningConfiguration.Type == null))
                    DimensioningInstrumentType = DimensioningInstrumentTypes.FirstOrDefault();
                else if (_dimensioningInstrumentType == null)
                    DimensioningInstrumentType = _deviceDimensioningConfiguration.Type != null
                                                ? DimensioningInstrumentTypes.FirstOrDefault(x => x.TypeName == _deviceDimensioningConfiguration.Type)
                                                : instrumentTypes.FirstOrDefault();
                RaisePropertyChanged(() => DimensioningInstrumentTypes);
                Helpers.UpdateStatus(dimensionerTypeLocalizationProxy.ToString(), true, asyncComplete, complete);
            });
        }

        /// <summary>
        /// These lists are null until their lookup callbacks or LoadModelConfigurations assign
        /// them. Their setters raise nothing, so the code that assigns them raises the change
        /// itself.
        /// </summary>
        public ObservableCollection<TypeLocalizationContract> DimensioningInstrumentTypes { get; set; }
        public ObservableCollection<IModelDimensioningConfiguration> ModelDimensioningConfigurations { get; set; }
        public ObservableCollection<ILengthUnitOfMeasure> LengthUnitOfMeasures { get; set; }
        public ObservableCollection<ISpeedUnitOfMeasure> SpeedUnitOfMeasures { get; set; }

        /// <summary>
        /// Replacing a dimension goes through RaiseConfigurationPropertyChanged, which clears the
        /// preset unless the guard flag is set.
        /// </summary>
        public DimensionViewModel MaxObjectSize
        {
            get { return _maxObjectSize; }
            set
            {
                _maxObjectSize = value;
                RaiseConfigurationPropertyChanged(() => this.MaxObjectSize);
            }
        }

        public DimensionViewModel MinObjectSize
        {
            get { return _minObjectSize; }
            set
            {
                _minObjectSize = value;
                RaiseConfigurationPropertyChanged(() => this.MinObjectSize);
            }
        }

        public DimensionViewModel Readability
        {
            get { return _readability; }
            set
            {
                _readability = value;
                RaiseConfigurationPropertyChanged(() => this.Readability);
            }
        }

        /// <summary>
        /// Raises only on a real change and uses plain RaisePropertyChanged, so toggling
        /// availability never clears a preset.
        /// </summary>
        public bool AllowSpeedUnitOfMeasure
        {
            get
            {
                return _allowSpeedUnitOfMeasure;
            }
            set
            {
                if (_allowSpeedUnitOfMeasure != value)
                {
                    _allowSpeedUnitOfMeasure = value;
                    RaisePropertyChanged(() => this.AllowSpeedUnitOfMeasure);
                }
            }
        }

        public ILengthUnitOfMeasure LengthUnitOfMeasure
        {
            get
            {
                return _lengthUnitOfMeasure;
            }
            set
            {
                _lengthUnitOfMeasure = value;
                RaiseConfigurationPropertyChanged(() => LengthUnitOfMeasure);
            }
        }

        public ISpeedUnitOfMeasure SpeedUnitOfMeasure
        {
            get
            {
                return _speedUnitOfMeasure;
            }
            set
            {
                _speedUnitOfMeasure = value;
                RaiseConfigurationPropertyChanged(() => this.SpeedUnitOfMeasure);
            }
        }

        /// <summary>
        /// The change check compares references, so a different instance with the same TypeName
        /// still counts as a change. Speed availability is updated before the type's own
        /// notification is raised.
        /// </summary>
        public TypeLocalizationContract DimensioningInstrumentType
        {
            get
            {
                return _dimensioningInstrumentType;
            }
            set
            {
                if (!ReferenceEquals(_dimensioningInstrumentType, value))
                {
                    _dimensioningInstrumentType = value;
                    UpdateAllowSpeedUnitOfMeasure(_dimensioningInstrumentType);
                    RaiseConfigurationPropertyChanged(() => this.DimensioningInstrumentType, false);
                }
            }
        }

        /// <summary>
        /// The setter raises no notification. Because it is public, outside code can also hold off
        /// preset clearing while it sets several values.
        /// </summary>
        public bool ModelDimensioningConfigurationChanging
        {
            get
            {
                return _modelDimensioningConfigurationChanging;
            }
            set
            {
                _modelDimensioningConfigurationChanging = value;
            }
        }

        public string ApprovalNumber
        {
            get
            {
                return _approvalNumber;
            }
            set
            {
                _approvalNumber = value;
                RaiseConfigurationPropertyChanged(() => this.ApprovalNumber);
            }
        }

        /// <summary>
        /// The speed unit, instrument type and length unit are matched by Name or TypeName against
        /// the loaded lists, so the lookup lists must already be filled. A preset with no speed or
        /// length unit keeps the current unit, while a preset with no dimensioner type clears the
        /// type. The type is set after the speed values, so a preset whose type is not dynamic ends
        /// with no speed unit and no maximum speed even if it supplied them. Setting null only
        /// raises notifications and leaves the current values in place as custom ones.
        /// </summary>
        public IModelDimensioningConfiguration ModelDimensioningConfiguration
        {
            get { return _modelDimensioningConfiguration; }
            set
            {
                _modelDimensioningConfiguration = value;
                if (_modelDimensioningConfiguration != null)
                {
                    _modelDimensioningConfigurationChanging = true;
                    this.Readability = CreateDimensionViewModel(value.Readability);
                    this.MaxObjectSize = CreateDimensionViewModel(value.MaxObjectSize);
                    this.MinObjectSize = CreateDimensionViewModel(value.MinObjectSize);
                    this.MaximumSpeed = value.MaxConveyorSpeed;
                    this.ApprovalNumber = value.ApprovalNumber;
                    if (value.ConveyorSpeedUnitOfMeasure != null)
                        this.SpeedUnitOfMeasure = this.SpeedUnitOfMeasures.FirstOrDefault(x => x.Name == value.ConveyorSpeedUnitOfMeasure.Name);
                    if (value.DimensionerType != null)
                        this.DimensioningInstrumentType = DimensioningInstrumentTypes.FirstOrDefault(x => x.TypeName == value.DimensionerType.Type);
                    else
                        this.DimensioningInstrumentType = null;
                    if (value.UnitOfMeasure != null)
                        this.LengthUnitOfMeasure = this.LengthUnitOfMeasures.FirstOrDefault(x => x.Name == value.UnitOfMeasure.Name);
                    _modelDimensioningConfigurationChanging = false;
                }
                RaisePropertyChanged(() => ModelDimensioningConfiguration);
                RaisePropertyChanged(() => this.IsValid);
            }
        }

        /// <summary>
        /// Nullable comparison: null to null is no change, and null to a number or back is a
        /// change, so notifications fire only on a real difference.
        /// </summary>
        public double? MaximumSpeed
        {
            get { return _maximumSpeed; }
            set
            {
                if (_maximumSpeed != value)
                {
                    _maximumSpeed = value;
                    RaiseConfigurationPropertyChanged(() => this.MaximumSpeed);
                }
            }
        }

        /// <summary>
        ///  If the ModelDimensioningConfigurationChanging is false, null the ModelDimensioningConfiguration to have a custom Configuration
        /// </summary>
        private void NullModelIfRequired()
        {
            // Clearing goes through the property, so ModelDimensioningConfiguration and IsValid
            // notifications are raised. The null check stops repeat notifications once the preset
            // is already cleared.
            if (!_modelDimensioningConfigurationChanging && this.ModelDimensioningConfiguration != null)
                ModelDimensioningConfiguration = null;
        }

        /// <summary>
        /// Every configuration setter comes through here. The preset is cleared before the
        /// property's own notification, so bindings that react to it already see a null preset.
        /// </summary>
        public void RaiseConfigurationPropertyChanged<T>(Expression<Func<T>> propertySelector, bool shouldResetmodel = true)
        {
            NullModelIfRequired();
            RaisePropertyChanged(propertySelector);
        }

        /// <summary>
        /// Runs asynchronously and keyed by the device's id. When no stored configuration exists,
        /// the current field values stay and the held entity remains null, so a later save
        /// initializes a new one. loadDeviceProperties runs in both cases.
        /// </summary>
        public void LoadDeviceConfiguration(IDevice device, Action loadDeviceProperties)
        {
            var deviceDimensioningConfigurationProxy = _factory.CreateProxy<IDeviceDimensioningConfigurationProcess>();
            deviceDimensioningConfigurationProxy.ExceptionOccurred += (sender, e) =>
            {
                _onException(sender, e);
            };

            deviceDimensioningConfigurationProxy.BeginCall(x => x.GetDeviceDimensioningConfigurationByDevice(device.EntityId.Id), deviceDimensioningConfiguration =>
            {
                _deviceDimensioningConfiguration = deviceDimensioningConfiguration;
                if (_deviceDimensioningConfiguration != null)
                {
                    LoadConfigurationDimensioningProperties();
                }

                loadDeviceProperties();
            });
        }

        /// <summary>
        /// Re-raises the four properties without changing them, so validation bound to them runs
        /// again.
        /// </summary>
        public void RaiseValidationsPropertyChanged()
        {
            RaisePropertyChanged(() => this.DimensioningInstrumentType);
            RaisePropertyChanged(() => this.SpeedUnitOfMeasure);
            RaisePropertyChanged(() => this.LengthUnitOfMeasure);
            RaisePropertyChanged(() => this.MaximumSpeed);
        }

        /// <summary>
        /// The lookup lists must be loaded before this runs, because units and type are matched
        /// against them. The guard flag is not raised, so a selected preset is cleared by the first
        /// setter. Unlike the preset path, a missing unit clears the selection here, while an empty
        /// Type leaves the current type. Setting the type last can still null the speed unit and
        /// speed for non-dynamic types.
        /// </summary>
        private void LoadConfigurationDimensioningProperties()
        {
            Readability = CreateDimensionViewModel(_deviceDimensioningConfiguration.Readability);
            MaxObjectSize = CreateDimensionViewModel(_deviceDimensioningConfiguration.MaxObjectSize);
            MinObjectSize = CreateDimensionViewModel(_deviceDimensioningConfiguration.MinObjectSize);
            MaximumSpeed = _deviceDimensioningConfiguration.MaxConveyorSpeed;
            ApprovalNumber = _deviceDimensioningConfiguration.ApprovalNumber;

            if (_deviceDimensioningConfiguration.ConveyorSpeedUnitOfMeasure != null)
                SpeedUnitOfMeasure = SpeedUnitOfMeasures.FirstOrDefault(x => x.Name == _deviceDimensioningConfiguration.ConveyorSpeedUnitOfMeasure.Name);
            else
                SpeedUnitOfMeasure = null;

            if (!string.IsNullOrEmpty(_deviceDimensioningConfiguration.Type))
                DimensioningInstrumentType = DimensioningInstrumentTypes.FirstOrDefault(x => x.TypeName == _deviceDimensioningConfiguration.Type);
                
            if (_deviceDimensioningConfiguration.UnitOfMeasure != null)
                LengthUnitOfMeasure = LengthUnitOfMeasures.FirstOrDefault(x => x.Name == _deviceDimensioningConfiguration.UnitOfMeasure.Name);
            else
                LengthUnitOfMeasure = null;
        }

        /// <summary>
        /// Goes through the property setter, so ModelDimensioningConfiguration and IsValid
        /// notifications are raised but current values are kept.
        /// </summary>
        public void SetModelConfigurationToNull()
        {
            ModelDimensioningConfiguration = null;
        }

        /// <summary>
        /// Selects the type automatically only when the list has exactly one entry; with two or
        /// more entries, the user's choice is left alone.
        /// </summary>
        public void UpdateConfiguration()
        {
            this.RaisePropertyChanged(() => this.DimensioningInstrumentTypes);
            if (this.DimensioningInstrumentTypes != null && this.DimensioningInstrumentTypes.Count == 1)
                this.DimensioningInstrumentType = this.DimensioningInstrumentTypes.FirstOrDefault();
        }

        /// <summary>
        /// Both service calls block. A missing entity is first created by
        /// InitializeDeviceDimensioningConfiguration, then filled, then replaced by the saved
        /// entity the service returns, so the next save updates that entity.
        /// </summary>
        public void SaveDeviceConfiguration(IDevice device)
        { 
            var deviceDimensioningConfigurationProxy = _factory.CreateProxy<IDeviceDimensioningConfigurationProcess>();
            if (_deviceDimensioningConfiguration == null)
                _deviceDimensioningConfiguration = deviceDimensioningConfigurationProxy.Call(x => x.InitializeDeviceDimensioningConfiguration());

            ApplyConfigurationDimensioningProperties(device);

            _deviceDimensioningConfiguration = deviceDimensioningConfigurationProxy.Call(x => x.AddUpdateDeviceDimensioningConfiguration(_deviceDimensioningConfiguration, true));
        }

        /// <summary>
        /// DimensioningInstrumentType and the three dimension view models must be non-null here,
        /// because their values are read directly. Tolerance is always written as a zero dimension
        /// (0.0, 0.0, 0.0).
        /// </summary>
        private void ApplyConfigurationDimensioningProperties(IDevice device)
        {
            _deviceDimensioningConfiguration.DeviceId = device.EntityId.Id;
            _deviceDimensioningConfiguration.Type = DimensioningInstrumentType.TypeName;
            _deviceDimensioningConfiguration.ConveyorSpeedUnitOfMeasure = SpeedUnitOfMeasure;
            _deviceDimensioningConfiguration.MaxObjectSize = MaxObjectSize.ToDimension();
            _deviceDimensioningConfiguration.MinObjectSize = MinObjectSize.ToDimension();
            _deviceDimensioningConfiguration.Readability = Readability.ToDimension();
            _deviceDimensioningConfiguration.MaxConveyorSpeed = MaximumSpeed;
            _deviceDimensioningConfiguration.Tolerance = Dimension.CreateDimension(0.0, 0.0, 0.0);
            _deviceDimensioningConfiguration.UnitOfMeasure = LengthUnitOfMeasure;
            _deviceDimensioningConfiguration.ApprovalNumber = ApprovalNumber;
        }

        /// <summary>
        /// Only the type names "Dynamic Pallet" and "Dynamic Parcel" enable the speed fields. When
        /// enabled with no unit selected, the first speed unit is taken, or null if the list is
        /// empty. Any other type, or null, clears both the speed unit and MaximumSpeed. Both
        /// properties are re-raised at the end even if nothing changed, so bound controls refresh
        /// their enabled state.
        /// </summary>
        private void UpdateAllowSpeedUnitOfMeasure(TypeLocalizationContract dimensioningInstrumentType)
        {
            if (dimensioningInstrumentType != null && 
                (dimensioningInstrumentType.TypeName == "Dynamic Pallet" || dimensioningInstrumentType.TypeName == "Dynamic Parcel"))
            {
                AllowSpeedUnitOfMeasure = true;
                if (SpeedUnitOfMeasure == null)
                    SpeedUnitOfMeasure = SpeedUnitOfMeasures.FirstOrDefault();
            }
            else
            {
                AllowSpeedUnitOfMeasure = false;
                SpeedUnitOfMeasure = null;
                MaximumSpeed = null;
            }

            RaisePropertyChanged(() => this.MaximumSpeed);
            RaisePropertyChanged(() => this.SpeedUnitOfMeasure);
        }

        /// <summary>
        /// A null model clears the selected preset and leaves the preset list as it is. Otherwise
        /// the busy callback runs before the lookup by model name and manufacturer. The success
        /// callback calls the idle callback and replaces the whole preset list.
        /// </summary>
        public void LoadModelConfigurations(LightModel model, string manufacturerName)
        {
            if (model != null)
            {
                var proxy = _factory.CreateProxy<IModelDimensioningConfigurationProcess>();
                _setBusy();

                proxy.ExceptionOccurred += (sender, e) =>
                {
                    _onException(sender, e);
                };

                proxy.BeginCall(x => x.GetModelDimensioningConfigurationsByModelNameAndManufacturer(model.Name, manufacturerName), weightConfiguration =>
                {
                    _setIdle();
                    ModelDimensioningConfigurations = new ObservableCollection<IModelDimensioningConfiguration>(weightConfiguration);
                    RaisePropertyChanged(() => ModelDimensioningConfigurations);
                });
            }
            else
            {
                ModelDimensioningConfiguration = null;
            }
        }
    }
}
