/*
 * Edits the automatic weighing configuration of a device: weighing type, accuracy class, mass,
 * speed and length units, lanes, belt speed and a set of per-conveyor child view models. The
 * constructor loads the lookup lists through service proxies, filters the class list by the chosen
 * weighing type, and reloads the standard model configurations whenever the device's model
 * changes. A saved device configuration or a chosen standard model fills the scalar properties
 * first. Then ConveyorsCount rebuilds the conveyors, and LoadChildsConfiguration fills them from
 * JSON. GetChildDtos maps the conveyors back to Conveyor DTOs, and the selected conveyor reports
 * instrument-type changes back through UpdateInstrumentType.
 */
using VALTEMEX.Data.Core;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.WPF.Core.Common;
using DSMApplication.Service.StorageModels.AutomatedWeighingDevice;
using DSMUtilities;
using DSMUtilities.Localization;
using DynamicData.Binding;
using FluentValidation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using VALTEMEX.Service.Proxy;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Data;
using BELDAVIK.Core.MVVM.Validation;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class AutomaticWeighingConfigViewModel : ValidatedViewModelBase, IConveyorObserver
    {
        /// <summary>
        /// Only service weighing types whose Code is in this list reach AutomaticWeighingTypes; all
        /// other types are dropped in the constructor.
        /// </summary>
        private readonly List<string> availableAWITypeList = new List<string> { CheckweigherCode, CatchweigherCode };

        /// <summary>
        /// Matched against each unit's Key, not its Name, when MassList is built.
        /// </summary>
        private readonly List<string> availableWeightUnitOfMeasureList = new List<string>() { "kg", "g", "lb", "oz" };
        /// <summary>
        /// Matched against each unit's Key when LengthList is built.
        /// </summary>
        private readonly List<string> availableLengthUnitOfMeasureList = new List<string>() { "ft", "m", "in", "cm", "mm" };

        /// <summary>
        /// Class names shown by ClassesView when the type is Checkweigher. Matching is by exact
        /// Name string, so "II" and "III" pass for both types.
        /// </summary>
        private readonly List<string> availableCheckweighersClasses = new List<string> { "XIII (1)",
                                                                                              "XI (0,1)",
                                                                                              "XI (0,2)",
                                                                                              "XI (0,5)",
                                                                                              "XII (0,2)",
                                                                                              "XII (0,5)",
                                                                                              "XIIII (2)",
                                                                                              "II",
                                                                                              "III" };

        /// <summary>
        /// Class names shown by ClassesView when the type is Catchweigher.
        /// </summary>
        private readonly List<string> availableCatchweigherClasses = new List<string> { "Y(a)",
                                                                                             "YI",
                                                                                             "YII",
                                                                                             "Y(b)",
                                                                                             "II",
                                                                                             "III",
                                                                                             "IIIs" };



        /// <summary>
        /// Used as Enumerable.Range(start, count), so the lane list runs from Min to Min+Max-1.
        /// With 1 and 16 that is 1..16. These statics are read by each new instance's field
        /// initializers.
        /// </summary>
        public static int MaxNumberOfLanes = 16;
        public static int MinNumberOfLanes = 1;

        /// <summary>
        /// Gives the conveyor-count list 1..4 in the same way as the lane limits.
        /// </summary>
        public static int MaxConveyorsCount = 4;
        public static int MinConveyorsCount= 1;

        /// <summary>
        /// Supplies the Model and Manufacturer used to fetch standard configurations, and is passed
        /// to every new ConveyorViewModel.
        /// </summary>
        private readonly DeviceViewModel _deviceVm;

        private const string CatchweigherCode = "Catchweigher";
        private const string CheckweigherCode = "Checkweigher";

        /// <summary>
        /// Loaded once in the constructor and handed to every conveyor created by
        /// RecreateConveyors.
        /// </summary>
        private readonly List<IInstrumentType> instrumentTypes;
        
        /// <summary>
        /// Translated suffix appended to every speed-length unit label by SetSpeedItemsDescription.
        /// </summary>
        private string SPEED_TIME_PER_MINUTE = TranslationDictionary.GetText("PER_MINUTE");

        private string _title;
        private string _name;
        private IModelAutomaticWeighingConfiguration _modelConfig;

        private IAutomaticWeighingType _automaticWeighingType;
        private bool isCatchweigher;
        private IAutomaticWeighingClass _class;
        private IUnitOfMeasure _mass;
        private ISpeedLengthUnitOfMeasure _speedLength;
        private ISpeedTimeUnitOfMeasure _speedTime;
        private ILengthUnitOfMeasure _length;
        private IList<IModelAutomaticWeighingConfiguration> _standardConfigs;
        /// <summary>
        /// Enumerable.Range(1, 16) yields 1..16, the choices offered for Lanes.
        /// </summary>
        private IList<int> _numberOfLanes = Enumerable.Range(MinNumberOfLanes, MaxNumberOfLanes).ToList();
        private IList<int> _conveyorsCountList = Enumerable.Range(MinConveyorsCount, MaxConveyorsCount).ToList();

        private int? _lanes;
        private decimal? _laneWidth;
        private bool _isBidirectional;


        private decimal? _maxBeltSpeed;
        private int? _conveyorsCount;
        private string _beltSpeedUoM;
        private string _lengthWidthUoM;

        /// <summary>
        /// Starts non-null and is mutated in place by RecreateConveyors and ClearConveyors, which
        /// both rely on it being set.
        /// </summary>
        private ObservableCollection<ConveyorViewModel> _conveyorsCollection = new ObservableCollection<ConveyorViewModel>();
        private ConveyorViewModel _selectedConveyor;

        /// <summary>
        /// Leaves the lookup lists and ClassesView unset; only fields with initializers get values.
        /// </summary>
        public AutomaticWeighingConfigViewModel()
        {
        }

        /// <summary>
        /// Loads all lookup data, wires the class filter and model subscription, then selects the
        /// single speed-time unit. The order matters: SpeedTime is set before the per-minute suffix
        /// is appended, and SpeedLength is still null then, so BeltSpeedUoM later picks up the
        /// suffixed label.
        /// </summary>
        public AutomaticWeighingConfigViewModel(DeviceViewModel deviceVm)
            : this()
        {
            Title = TranslationSupport.GetText("DEVICE_CONFIG_AUTOMATIC_WEIGHING");
            _deviceVm = deviceVm;

            var modelAutomaticWeighingProxy = Proxy.Current.Factory.CreateProxy<IModelAutomaticWeighingConfigurationProcess>();
            var automaticWeighingTypesProxy = Proxy.Current.Factory.CreateProxy<IAutomaticWeighingTypeProcess>();
            var instrumentTypeProxy = Proxy.Current.Factory.CreateProxy<IInstrumentTypeProcess>();
            var classesProxy = Proxy.Current.Factory.CreateProxy<IAutomaticWeighingClassProcess>();
            var unitOfMeasuresProxy = Proxy.Current.Factory.CreateProxy<IUnitOfMeasureProcess>();
            var speedLengthUnitOfMeasureProcess = Proxy.Current.Factory.CreateProxy<ISpeedLengthUnitOfMeasureProcess>();
            var speedTimeUnitOfMeasureProcess = Proxy.Current.Factory.CreateProxy<ISpeedTimeUnitOfMeasureProcess>();
            var lengthUnitOfMeasureProcess = Proxy.Current.Factory.CreateProxy<ILengthUnitOfMeasureProcess>();

            // Language code passed to calls that return localized type names.
            var currentLanguage = TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code;

            // Sorted by Code, then reduced to the two codes in availableAWITypeList.
            this.AutomaticWeighingTypes = automaticWeighingTypesProxy.Call(x => x.GetAllAutomaticWeighingTypes(currentLanguage)).OrderBy(x => x.Code).Where(d => this.availableAWITypeList.Contains(d.Code)).ToList();
            // Kept unfiltered; the filter lives on ClassesView, so Classes stays a full lookup for
            // matching saved class names.
            this.Classes = classesProxy.Call(x => x.GetAllClasses());

            //used for filtering classes
            this.ClassesView = CollectionViewSource.GetDefaultView(Classes);
            // With no type chosen every class shows. Catchweigher and Checkweigher each show only
            // their own name list, and any other type code shows none. For example, "YI" appears
            // only for Catchweigher, while "II" appears for both.
            this.ClassesView.Filter = (obj) =>
            {
                if (this.AutomaticWeighingType == null)
                    return true;
                else
                {
                    if (this.AutomaticWeighingType.Code == CatchweigherCode)
                    {
                        var awiClass = obj as IAutomaticWeighingClass;
                        return awiClass != null && this.availableCatchweigherClasses.Contains(awiClass.Name);
                    }

                    if (this.AutomaticWeighingType.Code == CheckweigherCode)
                    {
                        var awiClass = obj as IAutomaticWeighingClass;
                        return awiClass != null && availableCheckweighersClasses.Contains(awiClass.Name);
                    }
                    return false;
                }
            };

            instrumentTypes = instrumentTypeProxy.Call(x => x.GetAllInstrumentTypes(currentLanguage)).ToList();
            // Units with blank names are dropped, the rest are sorted by Name and kept only if
            // their Key is in the allowed list.
            this.MassList = unitOfMeasuresProxy.Call(x => x.GetAllUnitOfMeasures()).Where(x => !string.IsNullOrWhiteSpace(x.Name)).OrderBy(x => x.Name).Where(d => availableWeightUnitOfMeasureList.Contains(d.Key)).ToList();
            this.SpeedLengthList = speedLengthUnitOfMeasureProcess.Call(x => x.GetAllSpeedLengthUnitOfMeasures()).OrderBy(x => x.UnitOfMeasure).ToList();
            this.SpeedTimeList = speedTimeUnitOfMeasureProcess.Call(x => x.GetAllSpeedTimeUnitOfMeasures()).OrderBy(x => x.UnitOfMeasure).ToList();
            this.LengthList = lengthUnitOfMeasureProcess.Call(x => x.GetAllUnitsOfMeasure()).OrderBy(x => x.Name).Where(d => availableLengthUnitOfMeasureList.Contains(d.Key)).ToList();

            // With true the subscription fires at once with the current Model, so StandardConfigs
            // loads immediately when a model is already set. Null models are skipped, and with no
            // Manufacturer the previous StandardConfigs is left unchanged.
            var modelChangedDisposable = _deviceVm.WhenValueChanged(x => x.Model, true).Where(x => x != null)
                .Subscribe(m =>
                {
                    if (_deviceVm.Manufacturer == null)
                        return;

                    this.StandardConfigs = modelAutomaticWeighingProxy.Call(x => x.GetModelAutomaticWeighingConfigurationsByModelNameAndManufacturer(m?.Name, this._deviceVm.Manufacturer.Name)).ToList();
                });

            // Re-runs the class filter on every type change. Both subscriptions go into
            // Disposables so they end with this view model.
            var selectedTypeChanged = this.WhenValueChanged(x => x.AutomaticWeighingType, true).Subscribe(_ => this.ClassesView.Refresh());
            Disposables.AddRange(new[] { modelChangedDisposable, selectedTypeChanged });

            base.InitValidation();
            // Single throws unless the service returns exactly one speed-time unit; setting it
            // also recomputes BeltSpeedUoM.
            SpeedTime = SpeedTimeList.Single();
            SetSpeedItemsDescription();
        }

        /// <summary>
        /// Restores a saved configuration. ConveyorsCount is set before LoadChildsConfiguration so
        /// the conveyors exist to be filled. Length is set after the conveyors exist so it reaches
        /// them as ParentLengthUoM. IsBidirectional comes last because the AutomaticWeighingType
        /// setter resets it to false.
        /// </summary>
        public AutomaticWeighingConfigViewModel(DeviceViewModel deviceVm, IDeviceAutomaticWeighingConfiguration config)
            : this(deviceVm)
        {
            Lanes = config.NumberOfLanes;
            ConveyorsCount = config.WeighingConveyorsPerLanes;
            // Lookups go by Code, Name or id rather than by reference, since the saved objects are
            // separate instances; no match leaves the property null.
            AutomaticWeighingType = AutomaticWeighingTypes.FirstOrDefault(x => x.Code == config.AutomaticWeighingType?.Code);
            Class = Classes.FirstOrDefault(x => x.Name == config.Class?.Name);
            Mass = MassList.FirstOrDefault(x => x.Name == config.Mass?.Name);

            // Single throws unless exactly one list entry has the saved speed-length id.
            SpeedLength = SpeedLengthList.Single(x => x.EntityId.Id == config.SpeedLength?.EntityId.Id);
            SpeedTime = SpeedTimeList.Single();
            Length = LengthList.FirstOrDefault(x => x.Name == config.Length?.Name);
            // A stored belt speed of zero is shown as an empty value instead of 0.
            if (config.MaxBeltSpeed == 0)
            {
                MaxBeltSpeed = null;
            }
            else
            {
                MaxBeltSpeed = config.MaxBeltSpeed;
            }
            
            LaneWidth = config.LaneWidth;
            LoadChildsConfiguration(config.ChildConfigurationsJson);
            
            IsBidirectional = config.IsBidirectional;
            
            // Selecting the first conveyor attaches this view model as its observer.
            if (ConveyorsCollection.Any())
            {
                SelectedConveyor = ConveyorsCollection.First();
            }
        }

        /// <summary>
        /// An empty conveyor collection adds no failures, so validity then rests on the base rules
        /// alone.
        /// </summary>
        public override bool IsValid =>
           base.IsValid && (ConveyorsCollection == null || ConveyorsCollection.All(x => x.IsValid));

        public string Title
        {
            get { return _title; }
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (string.Equals(_name, value, StringComparison.Ordinal)) return;
                _name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Choosing a non-null standard configuration copies its values over the current ones.
        /// Clearing it to null leaves the current values in place.
        /// </summary>
        public IModelAutomaticWeighingConfiguration ModelConfig
        {
            get
            {
                return _modelConfig;
            }
            set
            {
                if (value != _modelConfig)
                {
                    _modelConfig = value;
                    OnPropertyChanged("ModelConfig");
                    if (_modelConfig != null)
                        AssignValuesFromModel(_modelConfig);
                }
            }
        }

        /// <summary>
        /// Copies a standard model into the editor. Unlike the saved-config constructor, it leaves
        /// MaxBeltSpeed, LaneWidth and IsBidirectional alone, apart from the reset that a type
        /// change triggers. If ConveyorsCount is unchanged, the existing conveyors are kept and
        /// only overwritten where the JSON has matching numbers.
        /// </summary>
        private void AssignValuesFromModel(IModelAutomaticWeighingConfiguration model)
        {
            AutomaticWeighingType = AutomaticWeighingTypes.FirstOrDefault(x => x.Code == model.AutomaticWeighingType?.Code);
            Class = Classes.FirstOrDefault(x => x.Name == model.Class?.Name);
            Mass = MassList.FirstOrDefault(x => x.Name == model.Mass?.Name);
            SpeedLength = SpeedLengthList.Single(x => x.EntityId.Id == model.SpeedLength?.EntityId.Id);
            SpeedTime = SpeedTimeList.Single();
            Length = LengthList.FirstOrDefault(x => x.Name == model.Length?.Name);
            Lanes = model.NumberOfLanes;
            ConveyorsCount = model.WeighingConveyorsPerLanes;
            LoadChildsConfiguration(model.ChildConfigurationsJson);
        }

        /// <summary>
        /// Every change recomputes IsCatchweigher and clears IsBidirectional. ClassesView is
        /// refreshed separately by the subscription made in the constructor.
        /// </summary>
        public IAutomaticWeighingType AutomaticWeighingType
        {
            get { return _automaticWeighingType; }
            set
            {
                if (_automaticWeighingType != value)
                {
                    _automaticWeighingType = value;
                    OnPropertyChanged("AutomaticWeighingType");
                    IsCatchweigher = value?.Code == CatchweigherCode;
                    IsBidirectional = false;
                }
            }
        }

        public bool IsCatchweigher
        {
            get { return isCatchweigher; }
            set
            {
                if (isCatchweigher != value)
                {
                    isCatchweigher = value;
                    OnPropertyChanged("IsCatchweigher");
                }
            }
        }

        public IAutomaticWeighingClass Class
        {
            get { return _class; }
            set
            {
                if (_class == value) return;
                _class = value;
                OnPropertyChanged("Class");
            }
        }

        public IUnitOfMeasure Mass
        {
            get { return _mass; }
            set
            {
                if (_mass == value) return;
                _mass = value;
                OnPropertyChanged("Mass");
            }
        }

        /// <summary>
        /// Changing the speed unit recomputes the BeltSpeedUoM label.
        /// </summary>
        public ISpeedLengthUnitOfMeasure SpeedLength
        {
            get { return _speedLength; }
            set
            {
                if (_speedLength != value)
                {
                    _speedLength = value;
                    OnPropertyChanged("SpeedLength");
                    SetMaxBeltSpeedUoM();
                }
            }
        }

        /// <summary>
        /// LengthUoM takes the unit's Key (for example "mm"), while conveyors receive the unit's
        /// Name.
        /// </summary>
        private void SetLengthUoM()
        {
            if (this.Length != null)
            {
                this.LengthUoM = this.Length.Key;
            }
            else
            {
                this.LengthUoM = null;
            }
        }

        private void SetSpeedItemsDescription()
        {
            foreach (var speedItem in this.SpeedLengthList)
            {
                // A char plus a string concatenates, so a label such as "m" becomes "m", a space,
                // and the translated per-minute text.
                speedItem.UnitOfMeasure += ' ' + SPEED_TIME_PER_MINUTE;
            }
        }

        /// <summary>
        /// BeltSpeedUoM is set only when both speed units are chosen; otherwise it is cleared to
        /// null.
        /// </summary>
        private void SetMaxBeltSpeedUoM()
        {
            if (SpeedTime != null && SpeedLength != null)
                BeltSpeedUoM = SpeedLength.UnitOfMeasure;
            else
            {
                BeltSpeedUoM = null;
            }
        }

        public ISpeedTimeUnitOfMeasure SpeedTime
        {
            get { return _speedTime; }
            set
            {
                if (_speedTime != value)
                {
                    _speedTime = value;
                    OnPropertyChanged("SpeedTime");
                    SetMaxBeltSpeedUoM();
                }
            }
        }

        /// <summary>
        /// The new unit is pushed to the conveyors before LengthUoM is updated, and the LengthUoM
        /// setter also raises LaneWidth.
        /// </summary>
        public ILengthUnitOfMeasure Length
        {
            get { return _length; }
            set
            {
                if (_length != value)
                {
                    _length = value;
                    OnPropertyChanged("Length");

                    this.UpdateLengthUoMInChilds(_length);

                    this.SetLengthUoM();
                }
            }
        }

        /// <summary>
        /// Updates child configurations for new value of Length Uom
        /// </summary>
        /// <param name="updated"></param>
        private void UpdateLengthUoMInChilds(ILengthUnitOfMeasure updated)
        {
            // A null Length leaves each conveyor's ParentLengthUoM as it was, whereas
            // RecreateConveyors assigns null in that case.
            if (updated == null || this.ConveyorsCollection == null) return;

            foreach (var element in this.ConveyorsCollection)
            {
                element.ParentLengthUoM = updated.Name;
            }
        }

        public IList<IAutomaticWeighingType> AutomaticWeighingTypes { get; }

        public IList<IAutomaticWeighingClass> Classes { get; }

        public ICollectionView ClassesView { get; }

        public IList<IUnitOfMeasure> MassList { get; }

        public IList<ISpeedLengthUnitOfMeasure> SpeedLengthList { get; }

        public IList<ISpeedTimeUnitOfMeasure> SpeedTimeList { get; }

        public IList<ILengthUnitOfMeasure> LengthList { get; }

        /// <summary>
        /// Written only by the model subscription in the constructor.
        /// </summary>
        public IList<IModelAutomaticWeighingConfiguration> StandardConfigs
        {
            get { return _standardConfigs; }
            private set
            {
                if (_standardConfigs == value) return;
                _standardConfigs = value;
                OnPropertyChanged("StandardConfigs");
            }
        }

        public IList<int> NumberOfLanes
        {
            get { return _numberOfLanes; }
            set
            {
                if (_numberOfLanes == value) return;
                _numberOfLanes = value;
                OnPropertyChanged("NumberOfLanes");
            }
        }

        public IList<int> ConveyorsCountList
        {
            get { return _conveyorsCountList; }
            set
            {
                if (_conveyorsCountList == value) return;
                _conveyorsCountList = value;
                OnPropertyChanged("ConveyorsCountList");
            }
        }

        public int? Lanes
        {
            get { return _lanes; }
            set
            {
                if (_lanes == value) return;
                if (_lanes != value)
                {
                    _lanes = value;
                    OnPropertyChanged("Lanes");
                }
            }
        }

        public decimal? LaneWidth
        {
            get { return _laneWidth; }
            set
            {
                if (_laneWidth == value) return;
                if (_laneWidth != value)
                {
                    _laneWidth = value;
                    OnPropertyChanged("LaneWidth");
                }
            }
        }

        /// <summary>
        /// Reset to false by every AutomaticWeighingType change.
        /// </summary>
        public bool IsBidirectional
        {
            get { return _isBidirectional; }
            set
            {
                if (_isBidirectional != value)
                {
                    _isBidirectional = value;
                    OnPropertyChanged("IsBidirectional");
                }
            }
        }

        /// <summary>
        /// Null stands for no belt speed; a saved zero is loaded as null.
        /// </summary>
        public decimal? MaxBeltSpeed
        {
            get { return _maxBeltSpeed; }
            set
            {
                if (_maxBeltSpeed == value) return;
                if (_maxBeltSpeed != value)
                {
                    _maxBeltSpeed = value;
                    OnPropertyChanged("MaxBeltSpeed");
                }
            }
        }

        /// <summary>
        /// Any change, including to null, discards all conveyors and their entered data and builds
        /// new ones. Null leaves the collection empty.
        /// </summary>
        public int? ConveyorsCount
        {
            get { return _conveyorsCount; }
            set
            {
                if (_conveyorsCount == value) return;
                if (_conveyorsCount != value)
                {
                    _conveyorsCount = value;
                    OnPropertyChanged("ConveyorsCount");
                    RecreateConveyors();
                }
            }
        }

        public string BeltSpeedUoM
        {
            get { return _beltSpeedUoM; }
            set
            {
                if (_beltSpeedUoM != value)
                {
                    _beltSpeedUoM = value;
                    OnPropertyChanged("BeltSpeedUoM");
                }
            }
        }

        /// <summary>
        /// Also raises LaneWidth so anything bound to the lane width re-reads it when the unit
        /// changes.
        /// </summary>
        public string LengthUoM
        {
            get { return _lengthWidthUoM; }
            set
            {
                if (_lengthWidthUoM != value)
                {
                    _lengthWidthUoM = value;
                    OnPropertyChanged("LengthUoM");
                    OnPropertyChanged("LaneWidth");
                }
            }
        }

        /// <summary>
        /// IsValid and ConveyorDtoList are derived from this collection, so both are raised along
        /// with it.
        /// </summary>
        public ObservableCollection<ConveyorViewModel> ConveyorsCollection
        {
            get
            {
                return _conveyorsCollection;
            }
            set
            {
                if (_conveyorsCollection == value)
                    return;

                _conveyorsCollection = value;

                OnPropertyChanged("IsValid");
                OnPropertyChanged("ConveyorDtoList");
                OnPropertyChanged("ConveyorsCollection");
            }
        }

        /// <summary>
        /// Rebuilds conveyors numbered from 1. When there are three or more, the last one gets
        /// SumScaleEnabled. For example, a count of 4 gives conveyors 1..4 with the sum scale
        /// enabled on 4, and a count of 2 enables it on none. First needs at least one conveyor, so
        /// a count of zero or less throws there.
        /// </summary>
        private void RecreateConveyors()
        {
            ClearConveyors();
            if (ConveyorsCount != null)
            {
                for (var i = 0; i < ConveyorsCount; i++)
                {
                    ConveyorViewModel conveyor = new ConveyorViewModel(_deviceVm, i + 1, instrumentTypes);
                    if ((ConveyorsCount >= 3) && (conveyor.Number == ConveyorsCount))
                    {
                        conveyor.SumScaleEnabled = true;
                    }
                    // Uses the Name of the current length unit, or null if none is chosen.
                    conveyor.ParentLengthUoM = this.Length?.Name;
                    ConveyorsCollection.Add(conveyor);
                }

                SelectedConveyor = ConveyorsCollection?.First();
            }
            
            // The collection instance is unchanged, so the property is raised explicitly for
            // bindings to the property itself.
            OnPropertyChanged("ConveyorsCollection");

            // Each conveyor gets a reference to the shared collection of its siblings.
            ConveyorsCollection.ForEach(x => {
                x.SetConveyorsCollection(ConveyorsCollection);
            });
        }

        /// <summary>
        /// Detaches this observer from every conveyor before the collection is emptied.
        /// </summary>
        private void ClearConveyors()
        {
            foreach (var conveyor in ConveyorsCollection)
            {
                conveyor.Detach(this);
            }

            ConveyorsCollection.Clear();
        }

        /// <summary>
        /// This view model stays attached to the selected conveyor only. Switching the selection
        /// detaches it from the old conveyor before attaching it to the new one.
        /// </summary>
        public ConveyorViewModel SelectedConveyor
        {
            get { return _selectedConveyor; }
            set
            {
                if (_selectedConveyor != value)
                {
                    if (_selectedConveyor != null)
                    {
                        _selectedConveyor.Detach(this);
                    }

                    _selectedConveyor = value;
                    OnPropertyChanged("SelectedConveyor");

                    if (_selectedConveyor != null)
                    {
                        _selectedConveyor.Attach(this);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read; nothing is cached.
        /// </summary>
        public List<Conveyor> ConveyorDtoList => GetChildDtos();

        /// <summary>
        /// Produces one DTO per conveyor in collection order, or null when the collection itself is
        /// null. The range enumeration is materialized here with ToArray.
        /// </summary>
        public List<Conveyor> GetChildDtos()
        {
            if (ConveyorsCollection == null)
                return null;

            var result = new List<Conveyor>();
            foreach (var conveyor in ConveyorsCollection)
            {
                var conveyorDto = new Conveyor
                {
                    Number = conveyor.Number,
                    Length = conveyor.Length,
                    Ranges = MapRanges(conveyor).ToArray(),
                    InstrumentType = GetInstrumentTypeByCode(conveyor.InstrumentTypeCode),
                    SumScale = conveyor.SumScale
                };

                result.Add(conveyorDto);
            }
            return result;
        }

        private InstrumentType GetInstrumentTypeByCode(string code)
        {
            // Any unknown or null code maps to SingleRange, which pairs with "SR" in
            // GetInstrumentTypeCode.
            switch (code)
            {
                case "MI": return InstrumentType.MultiInterval;
                case "MR": return InstrumentType.MultipleRange;
                case "WC": return InstrumentType.WindowComparator;
                default: return InstrumentType.SingleRange;
            }
        }

        /// <summary>
        /// Inverse of GetInstrumentTypeByCode. For example, "MR" maps to MultipleRange and back to
        /// "MR", while an unknown code "XX" maps to SingleRange and comes back as "SR".
        /// </summary>
        private string GetInstrumentTypeCode(InstrumentType instrumentType)
        {
            switch (instrumentType)
            {
                case InstrumentType.MultiInterval: return "MI";
                case InstrumentType.MultipleRange: return "MR";
                case InstrumentType.WindowComparator: return "WC";
                default: return "SR";
            }
        }

        /// <summary>
        /// Fills existing conveyors from JSON, matched by Number. JSON entries with no conveyor of
        /// that number are ignored, and conveyors without an entry keep their values. The conveyors
        /// must therefore already be built through ConveyorsCount.
        /// </summary>
        public void LoadChildsConfiguration(string childConfigurationJson)
        {
            var data = JsonConvert.DeserializeObject<AutomatedWeighingConfig>(childConfigurationJson);

            foreach (var element in data.Conveyors)
            {
                var vm = ConveyorsCollection.FirstOrDefault(x => x.Number == element.Number);

                if (vm != null)
                {
                    vm.Length = element.Length;
                    // The code is kept only if this conveyor offers it in InstrumentTypes;
                    // otherwise the conveyor's code becomes null.
                    vm.InstrumentTypeCode = vm.InstrumentTypes.FirstOrDefault(x => x.Code == GetInstrumentTypeCode(element.InstrumentType))?.Code;
                    // A null range array counts as zero ranges.
                    vm.Ranges = element.Ranges?.Length ?? 0;
                    vm.SumScale = element.SumScale;
                    // Counts the JSON entries, not the conveyors. For example, three entries
                    // numbered 1..3 enable the sum scale on conveyor 3.
                    if ((data.Conveyors.Count() >= 3) && (element.Number == data.Conveyors.Count()))
                    {
                        vm.SumScaleEnabled = true;
                    }

                    MapRanges(element.Ranges, vm);
                }
            }
        }

        /// <summary>
        /// Writes at most four ranges into the numbered slots; entries past the fourth are ignored.
        /// Slots beyond the array length are not cleared. HighResolutionD is written only for a
        /// HighResolutionRange, and otherwise keeps its previous value.
        /// </summary>
        private static void MapRanges(Range[] ranges, ConveyorViewModel conveyorViewModel)
        {
            if (ranges == null) return;

            if (ranges.Length >= 1)
            {
                conveyorViewModel.Capacity1 = ranges[0].Capacity;
                conveyorViewModel.D1 = ranges[0].D;
                conveyorViewModel.E1 = ranges[0].E;
                if (ranges[0] is HighResolutionRange highResolutionRange)
                {
                    conveyorViewModel.HighResolutionD1 = highResolutionRange.HighResolutionD;
                }
            }

            if (ranges.Length >= 2)
            {
                conveyorViewModel.Capacity2 = ranges[1].Capacity;
                conveyorViewModel.D2 = ranges[1].D;
                conveyorViewModel.E2 = ranges[1].E;
                if (ranges[1] is HighResolutionRange highResolutionRange)
                {
                    conveyorViewModel.HighResolutionD2 = highResolutionRange.HighResolutionD;
                }
            }

            if (ranges.Length >= 3)
            {
                conveyorViewModel.Capacity3 = ranges[2].Capacity;
                conveyorViewModel.D3 = ranges[2].D;
                conveyorViewModel.E3 = ranges[2].E;
                if (ranges[2] is HighResolutionRange highResolutionRange)
                {
                    conveyorViewModel.HighResolutionD3 = highResolutionRange.HighResolutionD;
                }
            }

            if (ranges.Length >= 4)
            {
                conveyorViewModel.Capacity4 = ranges[3].Capacity;
                conveyorViewModel.D4 = ranges[3].D;
                conveyorViewModel.E4 = ranges[3].E;
                if (ranges[3] is HighResolutionRange highResolutionRange)
                {
                    conveyorViewModel.HighResolutionD4 = highResolutionRange.HighResolutionD;
                }
            }
        }

        /// <summary>
        /// Yields one range per slot whose Capacity is set; that slot's D must then be set too,
        /// because .Value is read. A set HighResolutionD yields a HighResolutionRange. Slots are
        /// read independently: if only Capacity2 is set, the result has one range, and on reload it
        /// lands in slot 1.
        /// </summary>
        private static IEnumerable<Range> MapRanges(ConveyorViewModel conveyorViewModel)
        {
            if (conveyorViewModel.Capacity1 != null)
            {
                yield return !conveyorViewModel.HighResolutionD1.HasValue ? new Range()
                {
                    Capacity = conveyorViewModel.Capacity1.Value,
                    D = conveyorViewModel.D1.Value,
                    E = conveyorViewModel.E1
                } : new HighResolutionRange()
                {
                    Capacity = conveyorViewModel.Capacity1.Value,
                    D = conveyorViewModel.D1.Value,
                    E = conveyorViewModel.E1,
                    HighResolutionD = conveyorViewModel.HighResolutionD1.Value
                };
            }

            if (conveyorViewModel.Capacity2 != null)
            {
                yield return !conveyorViewModel.HighResolutionD2.HasValue ? new Range()
                {
                    Capacity = conveyorViewModel.Capacity2.Value,
                    D = conveyorViewModel.D2.Value,
                    E = conveyorViewModel.E2
                } : new HighResolutionRange()
                {
                    Capacity = conveyorViewModel.Capacity2.Value,
                    D = conveyorViewModel.D2.Value,
                    E = conveyorViewModel.E2,
                    HighResolutionD = conveyorViewModel.HighResolutionD2.Value
                };
            }

            if (conveyorViewModel.Capacity3 != null)
            {
                yield return !conveyorViewModel.HighResolutionD3.HasValue ? new Range()
                {
                    Capacity = conveyorViewModel.Capacity3.Value,
                    D = conveyorViewModel.D3.Value,
                    E = conveyorViewModel.E3
                } : new HighResolutionRange()
                {
                    Capacity = conveyorViewModel.Capacity3.Value,
                    D = conveyorViewModel.D3.Value,
                    E = conveyorViewModel.E3,
                    HighResolutionD = conveyorViewModel.HighResolutionD3.Value
                };
            }

            if (conveyorViewModel.Capacity4 != null)
            {
                yield return !conveyorViewModel.HighResolutionD4.HasValue ? new Range()
                {
                    Capacity = conveyorViewModel.Capacity4.Value,
                    D = conveyorViewModel.D4.Value,
                    E = conveyorViewModel.E4
                } : new HighResolutionRange()
                {
                    Capacity = conveyorViewModel.Capacity4.Value,
                    D = conveyorViewModel.D4.Value,
                    E = conveyorViewModel.E4,
                    HighResolutionD = conveyorViewModel.HighResolutionD4.Value
                };
            }
        }

        /// <summary>
        /// Delegates to each conveyor's own validation; an empty collection does nothing.
        /// </summary>
        public void ValidateConfiguration()
        {
            ConveyorsCollection.ForEach(x => x.ValidateConveyors());
        }

        /// <summary>
        /// Copies the notifying conveyor's instrument code to every other conveyor and locks their
        /// selectors. For example, if conveyor 2 of 3 picks "MR", conveyors 1 and 3 become "MR" and
        /// disabled. Single throws if a conveyor's list lacks that code or holds it more than once.
        /// </summary>
        public void UpdateInstrumentType(IConveyorObservable observable)
        {
            foreach (var item in this.ConveyorsCollection.Where(d => d.Number != observable.Number))
            {
                item.InstrumentTypeEnabled = false;
                item.InstrumentTypeCode = item.InstrumentTypes.Select(d => d.Code).Single(d => d == observable.InstrumentTypeCode);
            }
        }
    }
}
