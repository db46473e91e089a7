/*
 * Builds an editable weighing configuration for one device: the lists of instrument types, classes
 * and units come from service proxies, and the choices a user makes update each other through
 * reactive subscriptions. When the device's model changes, the standard configurations offered for
 * that model and manufacturer are reloaded. Picking one of them copies its values into this view
 * model. A change of instrument type resets the number of ranges, and a change of ranges clears
 * the capacity, D and E values of unused columns and sends a refresh for every binding. The second
 * constructor runs the first one, then loads a saved device configuration through the same
 * setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Features.Edit;
using DSMUtilities;
using DSMUtilities.Localization;
using DynamicData.Binding;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace BELDAVIK.Devices.Features.Configurations
{
    /// <summary>
    /// Holds up to four columns of Capacity, D and E values; the number of columns in use is
    /// Ranges, and columns past that count are kept null.
    /// </summary>
    public class WeighingConfigViewModel : ValidatedViewModel
    {
        /// <summary>
        /// Source of the model type, model, manufacturer and edit permission; this view model
        /// watches its Model property for the whole of its lifetime.
        /// </summary>
        private readonly DeviceViewModel _deviceVm;
        private bool _canEdit;
        private string _Name;
        private IModelWeighingConfiguration _modelConfig;
        private IInstrumentType _instrumentType;
        private int? _ranges;
        private IClass _class;
        private IUnitOfMeasure _unit;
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
        private IList<IModelWeighingConfiguration> _standardConfigs;


        /// <summary>
        /// Sets no title, lists, proxies or subscriptions, so every list property stays null.
        /// </summary>
        public WeighingConfigViewModel() { }
        public WeighingConfigViewModel(DeviceViewModel deviceVm)
        {
            Title = TranslationSupport.GetText("DEVICE_CONFIG_WEIGHING");
            _deviceVm = deviceVm;
            var modelWeighingProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelWeighingConfigurationProcess>();
            var instrumentTypeProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IInstrumentTypeProcess>();
            var modelInstrumentTypeProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IModelTypeInstrumentProcess>();
            var classProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IClassProcess>();
            var unitOfMeasureProxy = DSMUtilities.Proxy.Current.Factory.CreateProxy<IUnitOfMeasureProcess>();
            // Instrument types allowed for the device's model type, looked up by the model type's
            // name; they drive InstrumentTypes, ModelInstrumentType, RangeEnabled and
            // ClassEnabled.
            ModelInstrumentTypes = modelInstrumentTypeProxy.Call(x => x.GetModelTypeInstrumentsByModelName(deviceVm.ModelType.Name).ToList());
            // Fetches every instrument type with text in the current UI language; the join below
            // narrows it to those the model allows.
            var its = instrumentTypeProxy.Call(x =>
                x.GetAllInstrumentTypes(TranslationFactory.Instance.TranslationSupport.CurrentLanguage.Code));
            // Inner join on Code keeps only instrument types that appear in ModelInstrumentTypes;
            // two model entries with the same code would add the same type twice.
            InstrumentTypes = its.Join(ModelInstrumentTypes, i => i.Code, m => m.InstrumentType.Code, (i, m) => i)
                .OrderBy(x => x.Code).ToList();
            // With a single allowed type there is nothing to choose, so it is preselected with one
            // range.
            if (InstrumentTypes?.Count == 1)
            {
                InstrumentType = InstrumentTypes.FirstOrDefault();
                Ranges = 1;
            }
            Classes = classProxy.Call(x => x.GetAllClasses()).OrderBy(x => x.Name).ToList();
            Units = unitOfMeasureProxy.Call(x => x.GetAllUnitOfMeasures()).OrderBy(x => x.Name).ToList();
            // Default unit is the one named "g", matched without regard to case; it stays null if
            // no such unit exists.
            Unit = Units.FirstOrDefault(x => x.Name.Equals("g", StringComparison.OrdinalIgnoreCase));
            CanEdit = _deviceVm.CanEdit;
            // Each non-null Model reloads StandardConfigs by model name and manufacturer name;
            // while Manufacturer is null the call is skipped and the earlier list stays as it was.
            var modelVmDispose = _deviceVm.WhenValueChanged(x => x.Model).Where(x => x != null).Subscribe(m =>
            {
                if(_deviceVm.Manufacturer != null)
                    StandardConfigs = modelWeighingProxy.Call(x => x.GetModelWeighingConfigurationsByModelNameAndManufacturer(m?.Name, _deviceVm.Manufacturer.Name)).ToList();
            });
            // Copies a chosen standard configuration into the editable fields. Ranges must be set
            // before the column values, because the Ranges subscription nulls the columns past the
            // new count. Type, class and unit are matched to the loaded lists by code or name, so
            // a value not found in those lists becomes null.
            var modelConfigDispose = this.WhenValueChanged(x => x.ModelConfig).Where(x => x != null).Subscribe(config =>
            {
                Name = config.Name;
                InstrumentType = InstrumentTypes.FirstOrDefault(x => x.Code == config.InstrumentType?.Code);
                Ranges = config.Ranges;
                Class = Classes.FirstOrDefault(x => x.Name == config.Class?.Name);
                Unit = Units.FirstOrDefault(x => x.Name == config.UnitOfMeasure?.Name);
                Capacity1 = config.Capacity1;
                Capacity2 = config.Capacity2;
                Capacity3 = config.Capacity3;
                Capacity4 = config.Capacity4;
                D1 = config.D1;
                D2 = config.D2;
                D3 = config.D3;
                D4 = config.D4;
                E1 = config.E1;
                E2 = config.E2;
                E3 = config.E3;
                E4 = config.E4;
            });
            var instrumentTypeDispose = this.WhenValueChanged(x => x.InstrumentType).Where(x => x != null).Subscribe(instrumentType =>
            {
                // Code "SR" or "WC" gives one range and any other code gives two; any later
                // assignment to Ranges replaces this default.
                Ranges = instrumentType.Code == "SR" || instrumentType.Code == "WC" ? 1 : 2;
            });
            // Reads the Ranges property rather than the emitted value. Example: Ranges = 2 nulls
            // columns 3 and 4 and keeps columns 1 and 2; a value of 0 or less nulls all four
            // columns.
            var rangeDispose = this.WhenValueChanged(x => x.Ranges).Where(x => x.HasValue).Subscribe(ranges =>
            {
                if(Ranges < 4)
                {
                    Capacity4 = null;
                    D4 = null;
                    E4 = null;
                }
                if (Ranges < 3)
                {
                    Capacity3 = null;
                    D3 = null;
                    E3 = null;
                }
                if (Ranges < 2)
                {
                    Capacity2 = null;
                    D2 = null;
                    E2 = null;
                }
                if (Ranges < 1)
                {
                    Capacity1 = null;
                    D1 = null;
                    E1 = null;
                }
                // An empty property name tells bindings that every property may have changed, so
                // the column flags, values and validation shown are all read again.
                OnPropertyChanged("");
            });
            // The four subscriptions are handed to Disposables together.
            Disposables.AddRange(new[] { modelVmDispose,
                modelConfigDispose, instrumentTypeDispose, rangeDispose });
            // Runs last, after the lists and defaults are in place.
            StartValidationAsync();
        }
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                // Object.Equals on the boxed bools compares their values, so setting the same
                // value raises no notification.
                if (Equals(this._canEdit, value))
                {
                    return;
                }
                this._canEdit = (value);
                OnPropertyChanged("CanEdit");
            }
        }
        /// <summary>
        /// The chained constructor runs first, so the lists are loaded and the subscriptions are
        /// live before the saved values are assigned.
        /// </summary>
        public WeighingConfigViewModel(DeviceViewModel deviceVm, IDeviceWeighingConfiguration config) : this(deviceVm)
        {
            Name = config.Name;
            // Setting InstrumentType fires the subscription that sets Ranges to 1 or 2; the
            // assignment of config.Ranges below replaces that value, so it has to come after this
            // line.
            InstrumentType = InstrumentTypes.FirstOrDefault(x => x.Code == config.InstrumentType?.Code);
            Class = Classes.FirstOrDefault(x => x.Name == config.Class?.Name);
            var unit = Units.FirstOrDefault(x => x.Name == config.UnitOfMeasure?.Name);
            // A saved unit that is not among the loaded units falls back to the unit named "g";
            // Unit is still null if that unit is missing as well.
            if(unit == null)
                unit = Units.FirstOrDefault(x => x.Name.Equals("g", StringComparison.OrdinalIgnoreCase));
            Unit = unit;
            // Set before the column values, because a change of Ranges nulls the columns past the
            // new count and would wipe values already assigned.
            Ranges = config.Ranges;
            Capacity1 = config.Capacity1;
            Capacity2 = config.Capacity2;
            Capacity3 = config.Capacity3;
            Capacity4 = config.Capacity4;
            D1 = config.D1;
            D2 = config.D2;
            D3 = config.D3;
            D4 = config.D4;
            E1 = config.E1;
            E2 = config.E2;
            E3 = config.E3;
            E4 = config.E4;
        }

        public bool Column1Enabled
        {
            // Column 1 is enabled whenever Ranges has any value, 0 included.
            get { return Ranges.HasValue; }
        }
        public bool Column2Enabled
        {
            // A null Ranges makes the comparison false. Example: Ranges = 3 enables columns 1 to 3
            // and disables column 4.
            get { return Column1Enabled == true && Ranges > 1; }
        }
        public bool Column3Enabled
        {
            get { return Column1Enabled == true && Ranges > 2; }
        }
        public bool Column4Enabled
        {
            get { return Column1Enabled == true && Ranges > 3; }
        }
        public bool RangeEnabled
        {
            // False when no allowed instrument type matches the selected one, and also when none
            // is selected.
            get { return ModelInstrumentType?.AllowConfiguration ?? false; }
        }
        public bool ClassEnabled
        {
            // True if any allowed instrument type permits a class, whatever type is currently
            // selected.
            get { return ModelInstrumentTypes.Any(x => x.AllowClass); }
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                // Ordinal comparison, so a change of letter case counts as a new name and raises a
                // notification.
                if (string.Equals(this._Name, value, StringComparison.Ordinal))
                {
                    return;
                }
                this._Name = (value);
                OnPropertyChanged("Name");
            }
        }

        public IModelWeighingConfiguration ModelConfig
        {
            get { return _modelConfig; }
            set
            {
                // Reference comparison; choosing the same configuration object again does not copy
                // its values again.
                if (this._modelConfig == value)
                {
                    return;
                }
                this._modelConfig = (value);
                OnPropertyChanged("ModelConfig");
            }
        }
        public IInstrumentType InstrumentType
        {
            get { return _instrumentType; }
            set
            {
                if (this._instrumentType == value)
                {
                    return;
                }
                this._instrumentType = (value);
                // The three properties raised first are computed from InstrumentType, so bindings
                // to them have to be refreshed as well.
                OnPropertyChanged("ModelInstrumentType");
                OnPropertyChanged("RangeEnabled");
                OnPropertyChanged("NumberOfRanges");
                OnPropertyChanged("InstrumentType");
            }
        }
        public IModelTypeInstrument ModelInstrumentType
        {
            // Matched by instrument type code; gives null when nothing matches or no type is
            // selected.
            get { return ModelInstrumentTypes.FirstOrDefault(x => x.InstrumentType?.Code == InstrumentType?.Code); }
        }
        public int? Ranges
        {
            get { return _ranges; }
            set
            {
                // Equals on boxed nullables treats two nulls as equal and compares the numbers
                // otherwise.
                if (Equals(this._ranges, value))
                {
                    return;
                }
                this._ranges = (value);
                // The four column flags are computed from Ranges, so each is raised along with
                // Ranges.
                OnPropertyChanged("Column1Enabled");
                OnPropertyChanged("Column2Enabled");
                OnPropertyChanged("Column3Enabled");
                OnPropertyChanged("Column4Enabled");
                OnPropertyChanged("Ranges");
            }
        }
        public IClass Class
        {
            get { return _class; }
            set
            {
                if (this._class == value)
                {
                    return;
                }
                this._class = (value);
                OnPropertyChanged("Class");
            }
        }
        public IUnitOfMeasure Unit
        {
            get { return _unit; }
            set
            {
                if (this._unit == value)
                {
                    return;
                }
                this._unit = (value);
                OnPropertyChanged("Unit");
            }
        }
        public decimal? Capacity1
        {
            get { return _capacity1; }
            set
            {
                // Equals on the boxed decimals compares numeric value, and two nulls count as
                // equal, so only a real change notifies; D and E use the same check.
                if (Equals(this._capacity1, value))
                {
                    return;
                }
                this._capacity1 = (value);
                OnPropertyChanged("Capacity1");
            }
        }
        public decimal? Capacity2
        {
            get { return _capacity2; }
            set
            {
                if (Equals(this._capacity2, value))
                {
                    return;
                }
                this._capacity2 = (value);
                OnPropertyChanged("Capacity2");
            }
        }
        public decimal? Capacity3
        {
            get { return _capacity3; }
            set
            {
                if (Equals(this._capacity3, value))
                {
                    return;
                }
                this._capacity3 = (value);
                OnPropertyChanged("Capacity3");
            }
        }
        public decimal? Capacity4
        {
            get { return _capacity4; }
            set
            {
                if (Equals(this._capacity4, value))
                {
                    return;
                }
                this._capacity4 = (value);
                OnPropertyChanged("Capacity4");
            }
        }
        public decimal? D1
        {
            get { return _d1; }
            set
            {
                if (Equals(this._d1, value))
                {
                    return;
                }
                this._d1 = (value);
                OnPropertyChanged("D1");
            }
        }
        public decimal? D2
        {
            get { return _d2; }
            set
            {
                if (Equals(this._d2, value))
                {
                    return;
                }
                this._d2 = (value);
                OnPropertyChanged("D2");
            }
        }
        public decimal? D3
        {
            get { return _d3; }
            set
            {
                if (Equals(this._d3, value))
                {
                    return;
                }
                this._d3 = (value);
                OnPropertyChanged("D3");
            }
        }
        public decimal? D4
        {
            get { return _d4; }
            set
            {
                if (Equals(this._d4, value))
                {
                    return;
                }
                this._d4 = (value);
                OnPropertyChanged("D4");
            }
        }
        public decimal? E1
        {
            get { return _e1; }
            set
            {
                if (Equals(this._e1, value))
                {
                    return;
                }
                this._e1 = (value);
                OnPropertyChanged("E1");
            }
        }
        public decimal? E2
        {
            get { return _e2; }
            set
            {
                if (Equals(this._e2, value))
                {
                    return;
                }
                this._e2 = (value);
                OnPropertyChanged("E2");
            }
        }
        public decimal? E3
        {
            get { return _e3; }
            set
            {
                if (Equals(this._e3, value))
                {
                    return;
                }
                this._e3 = (value);
                OnPropertyChanged("E3");
            }
        }
        public decimal? E4
        {
            get { return _e4; }
            set
            {
                if (Equals(this._e4, value))
                {
                    return;
                }
                this._e4 = (value);
                OnPropertyChanged("E4");
            }
        }

        public IList<IModelTypeInstrument> ModelInstrumentTypes { get; }
        public IList<IInstrumentType> InstrumentTypes { get; }
        public IList<IClass> Classes { get; }
        /// <summary>
        /// Builds a new list on each read: "SR" gives {1}, "WC" gives {1, 2, 3, 4}, and any other
        /// code or no selection gives {2, 3, 4}.
        /// </summary>
        public IList NumberOfRanges
        {
            get
            {
                if (InstrumentType?.Code == "SR")
                    return new List<int> {1};
                if (InstrumentType?.Code == "WC")
                    return new List<int> {1,2,3,4};
                return new List<int> {2,3,4};
            }
        }
        public IList<IUnitOfMeasure> Units { get; }
        /// <summary>
        /// Only the Model subscription assigns this list; it stays null until a model and
        /// manufacturer are both known.
        /// </summary>
        public IList<IModelWeighingConfiguration> StandardConfigs
        {
            get { return _standardConfigs; }
            private set
            {
                if (this._standardConfigs == value)
                {
                    return;
                }
                this._standardConfigs = (value);
                OnPropertyChanged("StandardConfigs");
            }
        }
    }
}
