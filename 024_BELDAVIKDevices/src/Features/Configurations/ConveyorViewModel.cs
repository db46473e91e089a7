/*
 * Edits the weighing setup of one conveyor of a device: its instrument type, its number of ranges,
 * and the capacity, D, E and high-resolution values of up to four ranges. The constructor loads
 * the model's type instruments for the device model name through a proxy. It keeps only the "MI"
 * and "SR" instrument types, sorted by code, and preselects the type when just one remains.
 * Choosing an instrument type sets Ranges, and Ranges switches the range columns on or off and
 * clears the values of ranges beyond the count. Capacity, D and E changes ask attached observers
 * to revalidate, and instrument type changes ask them to update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Core.MVVM.Validation;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;
using DSMUtilities;
using BELDAVIK.Devices.Features.Edit;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class ConveyorViewModel : ValidatedViewModelBase, IConveyorObservable
    {
        /// <summary>
        /// Only codes in this list reach InstrumentTypes, so "WC", although handled by the Ranges
        /// and NumberOfRanges logic, is filtered out here.
        /// </summary>
        private readonly List<string> allowedInstrumentTypes = new List<string> { "MI", "SR" };

        /// <summary>
        /// The sibling conveyors of the same device, injected through SetConveyorsCollection; this
        /// stays null until that call.
        /// </summary>
        private IList<ConveyorViewModel> _conveyors;
        public IList<ConveyorViewModel> Conveyors
        {
            get => _conveyors;
            private set
            {
                if (_conveyors == value)
                    return;

                _conveyors = value;
                OnPropertyChanged(nameof(Conveyors));
            }
        }

        /// <summary>
        /// These observers are notified on instrument type and weighing changes; Attach skips
        /// duplicates, so each observer is called once per notification.
        /// </summary>
        private List<IConveyorObserver> _observers = new List<IConveyorObserver>();

        private int _number;
        private bool _instrumentTypeEnabled = true;

        /// <summary>
        /// deviceVm.ModelType is read for its Name, so it must be set before this constructor runs.
        /// The model type instruments are fetched synchronously, once, and never reloaded
        /// afterwards.
        /// </summary>
        public ConveyorViewModel(DeviceViewModel deviceVm, int conveyorNumber, IEnumerable<IInstrumentType> instrumentTypes)
        {
            var instrumentTypeProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IInstrumentTypeProcess>();
            var modelTypeInstrumentProcess = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelTypeInstrumentProcess>();

            Number = conveyorNumber;
            ModelInstrumentTypes = modelTypeInstrumentProcess.Call(x => x.GetModelTypeInstrumentsByModelName(deviceVm.ModelType.Name).ToList());
            InstrumentTypes = instrumentTypes
                .Where(x => allowedInstrumentTypes.Contains(x.Code))
                .OrderBy(x => x.Code)
                .ToList();

            // When a single type is allowed, its code is selected automatically. The
            // InstrumentTypeCode setter would set Ranges to 2 for "MI", but Ranges = 1 then
            // overrides it, so a lone "MI" ends with 1 range and a lone "SR" stays at 1.
            if (InstrumentTypes?.Count == 1)
            {
                InstrumentTypeCode = InstrumentTypes.FirstOrDefault()?.Code;
                Ranges = 1;
            }

           // Validation is initialised last, so it sees the number, instrument type and ranges
           // already assigned above.
           InitValidation();
        }

        /// <summary>
        /// Re-runs validation and refreshes the SumScale binding, so this conveyor can be rechecked
        /// after a change to another one.
        /// </summary>
        internal void ValidateConveyors()
        {
            InitValidation();
            OnPropertyChanged(nameof(SumScale));
        }
        public void Attach(IConveyorObserver observer)
        {
            if (!_observers.Contains(observer))
                _observers.Add(observer);
        }
        public void Detach(IConveyorObserver observer)
        {
            _observers.Remove(observer);
        }
        /// <summary>
        /// Passes this conveyor to each observer, so the observer knows which conveyor's type
        /// changed.
        /// </summary>
        public void InstrumentTypeChanged()
        {
            foreach (var observer in _observers)
                observer.UpdateInstrumentType(this);
        }

        /// <summary>
        /// Fired by the Capacity, D and E setters, including when UpdateRanges clears them, but not
        /// by the HighResolution setters.
        /// </summary>
        public void WeighingConfigurationChanged()
        {
            foreach (var observer in _observers)
                observer.ValidateConfiguration();
        }

        public int Number
        {
            get => _number;
            set
            {
                if (Equals(_number, value))
                    return;

                _number = value;
                OnPropertyChanged(nameof(Number));
            }
        }

        /// <summary>
        /// The column flags derive from Ranges: null disables all four, 0 enables only column 1,
        /// and 3 enables columns 1 to 3 with column 4 off.
        /// </summary>
        public bool Column1Enabled => Ranges != null;
        public bool Column2Enabled => Column1Enabled && Ranges > 1;
        public bool Column3Enabled => Column1Enabled && Ranges > 2;
        public bool Column4Enabled => Column1Enabled && Ranges > 3;
        public bool RangeEnabled => true;

        private decimal _length;
        public decimal Length
        {
            get => _length;
            set
            {
                if (Equals(_length, value))
                    return;

                _length = value;
                OnPropertyChanged(nameof(Length));
            }
        }

        private string _parentLengthUoM;
        public string ParentLengthUoM
        {
            get => _parentLengthUoM;
            set
            {
                if (_parentLengthUoM != value)
                {
                    _parentLengthUoM = value;
                    // Length is re-announced alongside the unit, so bindings showing the length
                    // refresh with the new unit; the stored Length value itself is not converted.
                    OnPropertyChanged(nameof(Length));
                    OnPropertyChanged(nameof(ParentLengthUoM));
                }
            }
        }

        private int? _ranges;
        /// <summary>
        /// Number of ranges (defines how weighing range columns are enabled / disabled)
        /// </summary>
        public int? Ranges
        {
            get => _ranges;
            set
            {
                if (_ranges == value)
                    return;

                if (_ranges != value)
                {
                    _ranges = value;

                    // The column flags are announced before Ranges, and only then are the surplus
                    // range values cleared.
                    OnPropertyChanged(nameof(Column1Enabled));
                    OnPropertyChanged(nameof(Column2Enabled));
                    OnPropertyChanged(nameof(Column3Enabled));
                    OnPropertyChanged(nameof(Column4Enabled));
                    OnPropertyChanged(nameof(Ranges));

                    UpdateRanges(_ranges);
                }
            }
        }

        /// <summary>
        /// Erase ranges which are not necessary anymore
        /// </summary>
        /// <param name="ranges">number of configured ranges</param>
        private void UpdateRanges(int? ranges)
        {
            // These comparisons are lifted on int?, so a null count makes every test false and
            // nothing is cleared. With ranges = 2, ranges 3 and 4 are cleared and ranges 1 and 2
            // are kept. Each cleared Capacity, D or E that held a value also triggers
            // WeighingConfigurationChanged.
            if(ranges < 4)
            {
                Capacity4 = null;
                D4 = null;
                E4 = null;
                HighResolutionD4 = null;
            }

            if (ranges < 3)
            {
                Capacity3 = null;
                D3 = null;
                E3 = null;
                HighResolutionD3 = null;
            }

            if (ranges < 2)
            {
                Capacity2 = null;
                D2 = null;
                E2 = null;
                HighResolutionD2 = null;
            }

            if (ranges < 1)
            {
                Capacity1 = null;
                D1 = null;
                E1 = null;
                HighResolutionD1 = null;
            }

            OnPropertyChanged("");
        }

        private string _instrumentTypeCode;
        public string InstrumentTypeCode
        {
            get => _instrumentTypeCode;
            set
            {
                // Dependent values are announced first. Then the code sets Ranges: 1 for "SR" or
                // "WC" and 2 for any other code such as "MI", while a null code leaves Ranges
                // unchanged. Observers are told last, once the new code and ranges are in place.
                if (_instrumentTypeCode != value)
                {
                    _instrumentTypeCode = value;
                    OnPropertyChanged(nameof(ModelInstrumentType));
                    OnPropertyChanged(nameof(NumberOfRanges));
                    if (_instrumentTypeCode != null)
                        Ranges = (_instrumentTypeCode == "SR" 
                            || _instrumentTypeCode == "WC") ? 1 : 2;

                    OnPropertyChanged(nameof(InstrumentTypeCode));
                    InstrumentTypeChanged();
                }
            }
        }
        public IList<IModelTypeInstrument> ModelInstrumentTypes { get; }
        /// <summary>
        /// This value is computed on every read from the loaded model instruments, taking the first
        /// one whose instrument type code equals InstrumentTypeCode; it is null when none matches.
        /// </summary>
        public IModelTypeInstrument ModelInstrumentType 
            => ModelInstrumentTypes.FirstOrDefault(x => x.InstrumentType?.Code == InstrumentTypeCode);
        public IList<IInstrumentType> InstrumentTypes { get; }

        private decimal? _capacity1;
        public decimal? Capacity1
        {
            get => _capacity1;
            set
            {
                if (_capacity1 == value)
                    return;

                if (_capacity1 != value)
                {
                    _capacity1 = value;

                    // D1 and E1 are announced as well, so bindings or validation rules depending
                    // on the capacity refresh them; the same pattern is used for ranges 2 to 4.
                    OnPropertyChanged(nameof(Capacity1));
                    OnPropertyChanged(nameof(D1));
                    OnPropertyChanged(nameof(E1));

                    WeighingConfigurationChanged();
                }
            }
        }

        private decimal? _capacity2;
        public decimal? Capacity2
        {
            get => _capacity2;
            set
            {
                if (_capacity2 == value)
                    return;

                if (_capacity2 != value)
                {
                    _capacity2 = value;

                    OnPropertyChanged(nameof(Capacity2));
                    OnPropertyChanged(nameof(D2));
                    OnPropertyChanged(nameof(E2));

                    WeighingConfigurationChanged();
                }
            }
        }

        private decimal? _capacity3;
        public decimal? Capacity3
        {
            get => _capacity3;
            set
            {
                if (_capacity3 == value)
                    return;

                if (_capacity3 != value)
                {
                    _capacity3 = value;

                    OnPropertyChanged(nameof(Capacity3));
                    OnPropertyChanged(nameof(D3));
                    OnPropertyChanged(nameof(E3));

                    WeighingConfigurationChanged();
                }
            }
        }

        private decimal? _capacity4;
        public decimal? Capacity4
        {
            get => _capacity4;
            set
            {
                if (_capacity4 == value)
                    return;

                if (_capacity4 != value)
                {
                    _capacity4 = value;

                    OnPropertyChanged(nameof(Capacity4));
                    OnPropertyChanged(nameof(D4));
                    OnPropertyChanged(nameof(E4));

                    WeighingConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// A D value announces only itself, but it still asks observers to revalidate the weighing
        /// configuration.
        /// </summary>
        private decimal? d1;
        public decimal? D1
        {
            get => d1;
            set
            {
                if (d1 == value)
                    return;

                d1 = value;
                OnPropertyChanged(nameof(D1));
                WeighingConfigurationChanged();
            }
        }

        private decimal? d2;
        public decimal? D2
        {
            get => d2;
            set
            {
                if (d2 == value)
                    return;

                d2 = value;
                OnPropertyChanged(nameof(D2));
                WeighingConfigurationChanged();
            }
        }

        private decimal? d3;
        public decimal? D3
        {
            get => d3;
            set
            {
                if (d3 == value)
                    return;

                d3 = value;
                OnPropertyChanged(nameof(D3));
                WeighingConfigurationChanged();
            }
        }

        private decimal? d4;
        public decimal? D4
        {
            get => d4;
            set
            {
                if (d4 == value)
                    return;

                d4 = value;
                OnPropertyChanged(nameof(D4));
                WeighingConfigurationChanged();
            }
        }

        private decimal? _e1;
        public decimal? E1
        {
            get => _e1;
            set
            {
                if (_e1 == value)
                    return;

                if (_e1 != value)
                {
                    _e1 = value;

                    // Changing E also re-announces D of the same range, so the D display refreshes
                    // when E changes.
                    OnPropertyChanged(nameof(D1));
                    OnPropertyChanged(nameof(E1));

                    WeighingConfigurationChanged();
                }
            }
        }

        private decimal? _e2;
        public decimal? E2
        {
            get => _e2;
            set
            {
                if (_e2 == value)
                    return;

                if (_e2 != value)
                {
                    _e2 = value;

                    OnPropertyChanged(nameof(D2));
                    OnPropertyChanged(nameof(E2));

                    WeighingConfigurationChanged();
                }
            }
        }

        private decimal? _e3;
        public decimal? E3
        {
            get => _e3;
            set
            {
                if (_e3 == value)
                    return;

                if (_e3 != value)
                {
                    _e3 = value;

                    OnPropertyChanged(nameof(D3));
                    OnPropertyChanged(nameof(E3));

                    WeighingConfigurationChanged();
                }
            }
        }

        private decimal? _e4;
        public decimal? E4
        {
            get => _e4;
            set
            {
                if (_e4 == value)
                    return;

                if (_e4 != value)
                {
                    _e4 = value;

                    OnPropertyChanged(nameof(D4));
                    OnPropertyChanged(nameof(E4));

                    WeighingConfigurationChanged();
                }
            }
        }

        /// <summary>
        /// High-resolution values only notify their own binding; observers are not asked to
        /// revalidate, and UpdateRanges is the only code here that clears them.
        /// </summary>
        private decimal? _highResolutionD1;
        public decimal? HighResolutionD1
        {
            get => _highResolutionD1;
            set
            {
                if (_highResolutionD1 == value)
                    return;

                _highResolutionD1 = value;
                OnPropertyChanged(nameof(HighResolutionD1));
            }
        }

        private decimal? _highResolutionD2;
        public decimal? HighResolutionD2
        {
            get => _highResolutionD2;
            set
            {
                if (_highResolutionD2 == value)
                    return;

                _highResolutionD2 = value;
                OnPropertyChanged(nameof(HighResolutionD2));
            }
        }

        private decimal? _highResolutionD3;
        public decimal? HighResolutionD3
        {
            get => _highResolutionD3;
            set
            {
                if (_highResolutionD3 == value)
                    return;

                _highResolutionD3 = value;
                OnPropertyChanged(nameof(HighResolutionD3));
            }
        }

        private decimal? _highResolutionD4;
        public decimal? HighResolutionD4
        {
            get => _highResolutionD4;
            set
            {
                if (_highResolutionD4 == value)
                    return;

                _highResolutionD4 = value;
                OnPropertyChanged(nameof(HighResolutionD4));
            }
        }

        /// <summary>
        /// Plain flag; ValidateConveyors re-raises its notification after validation reruns.
        /// </summary>
        private bool _sumScale;
        public bool SumScale
        {
            get => _sumScale;
            set
            {
                if (Equals(_sumScale, value))
                    return;

                _sumScale = value;
                OnPropertyChanged(nameof(SumScale));
            }
        }

        /// <summary>
        /// The enabled state is only set from outside; nothing in this class changes it.
        /// </summary>
        private bool _sumScaleEnabled;
        public bool SumScaleEnabled
        {
            get => _sumScaleEnabled;
            set
            {
                if (Equals(_sumScaleEnabled, value))
                    return;

                _sumScaleEnabled = value;
                OnPropertyChanged(nameof(SumScaleEnabled));
            }
        }

        public bool InstrumentTypeEnabled
        {
            get => _instrumentTypeEnabled;
            set
            {
                if (Equals(_instrumentTypeEnabled, value))
                    return;

                _instrumentTypeEnabled = value;
                OnPropertyChanged(nameof(InstrumentTypeEnabled));
            }
        }

        /// <summary>
        /// Internal hook for the owning code to hand every conveyor the shared sibling list after
        /// all conveyors exist.
        /// </summary>
        internal void SetConveyorsCollection(IList<ConveyorViewModel> conveyorsCollection)
        {
            Conveyors = conveyorsCollection;
        }
        /// <summary>
        /// The choices follow the type: "SR" offers only 1, "WC" offers 1 to 4, and any other code,
        /// null included, offers 2 to 4. A new list is built on each read.
        /// </summary>
        public IList<int> NumberOfRanges 
            => InstrumentTypeCode switch
            {
                "SR" => new List<int>{ 1 },
                "WC" => new List<int>{ 1, 2, 3, 4 },
                _ => new List<int> { 2, 3, 4 }
            };
    }
}
