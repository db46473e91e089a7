/*
 * Holds the editable dimensioning settings of one device for a data-bound form, and raises a
 * change notification for each value. The constructor fetches dimensioner types, length units and
 * speed units once through service proxies. Reactive subscriptions then keep the settings
 * consistent: a model change on the device reloads the standard configurations for that model and
 * manufacturer, choosing one of those configurations copies its values into the editable
 * properties, and choosing a dimensioner type sets or clears the speed fields. The second
 * constructor runs the first and then applies a stored device configuration over the defaults.
 * Object sizes are held as three NullableDimension instances, and each one's height, width and
 * length is exposed as a separate property.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using BELDAVIK.Core.Extensions;
using BELDAVIK.Core.MVVM;
using BELDAVIK.Devices.Dto;
using BELDAVIK.Devices.Features.Edit;
using BELDAVIK.Devices.Mapping;
using DSMUtilities;
using DSMUtilities.Localization;
using DynamicData.Binding;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Processes;

namespace BELDAVIK.Devices.Features.Configurations
{
    public class DimensioningConfigViewModel : ValidatedViewModel
    {
        /// <summary>
        /// The device whose Model and Manufacturer decide which standard configurations are loaded;
        /// it is also the source of CanEdit.
        /// </summary>
        private readonly DeviceViewModel _deviceVm;

        private bool _canEdit;

        private IModelDimensioningConfiguration _modelConfig;
        private IDimensionerType                _dimensionerType;

        private ILengthUnitOfMeasure            _unit;
        private ISpeedUnitOfMeasure             _speedUnit;
        private double?                         _maxSpeed;

        private string                          _approvalNumber;

        private NullableDimension               _min;
        private NullableDimension               _max;
        private NullableDimension               _readability;

        /// <summary>
        /// Standard configurations for the device's current model and manufacturer; it stays null
        /// until a model is set while a manufacturer is present.
        /// </summary>
        private IList<IModelDimensioningConfiguration> _standardConfigs;

        #region Checks

        public bool CanEdit
        {
            get => _canEdit;
            set
            {
                // Notifies only on a real change, the same pattern the other setters follow.
                if (Equals(_canEdit, value)) return;
                _canEdit = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Creates an instance with no device: no service is called, no subscription exists, and
        /// the lists and dimensions stay null.
        /// </summary>
        public DimensioningConfigViewModel()
        {
        }

        public DimensioningConfigViewModel(DeviceViewModel deviceVm)
        {
            Title = TranslationSupport.GetText("DEVICE_CONFIG_DIMENSIONING");

            _deviceVm       = deviceVm;
            // Copied once here; later CanEdit changes on the device are not followed.
            CanEdit         = deviceVm.CanEdit;

            // One proxy per lookup service; the model configuration proxy is captured by the model
            // subscription below and called again on each model change.
            var modelDimensioningProxy = Proxy.Current.Factory.CreateProxy<IModelDimensioningConfigurationProcess>();
            var dimensionerTypeProcess = Proxy.Current.Factory.CreateProxy<IDimensionerTypeProcess>();
            var speedUnitProcess       = Proxy.Current.Factory.CreateProxy<ISpeedUnitOfMeasureProcess>();
            var unitOfMesureProcess    = Proxy.Current.Factory.CreateProxy<ILengthUnitOfMeasureProcess>();

            ApprovalNumberItems = GetApprovalNumberItems();
            // Types are sorted by Type and length units by Name; each list is loaded once here and
            // never reloaded.
            DimensionerTypes    = dimensionerTypeProcess.Call(x => x.GetAllDimensionerType())
                                                              .OrderBy(x => x.Type)
                                                              .ToList();

            Units               = unitOfMesureProcess.Call(x => x.GetAllUnitsOfMeasure())
                                                              .OrderBy(x => x.Name)
                                                              .ToList();
            // The default length unit is the one named "cm" in any letter case, or null if the
            // list has none; the second constructor or a chosen model config may replace it.
            Unit                = Units.FirstOrDefault(x => x.Name.Equals("cm", StringComparison.OrdinalIgnoreCase));

            // Speed units are ordered with the four named units first, in fixed order, and the
            // rest by entity id. Names are compared lowercased, so "M/MIN" gets key 1. A null name
            // is treated as empty and falls to its id, so a unit with id 9 gets key 9.
            SpeedUnits          = speedUnitProcess.Call(x => x.GetAllSpeedUnitsOfMeasure())
                                                        .OrderBy(u =>
                                                        {
                                                            switch ((u.Name ?? "").ToLowerInvariant())
                                                            {
                                                                case "ft/min": return 0L;
                                                                case "m/min": return 1L;
                                                                case "mph": return 2L;
                                                                case "k/ph": return 3L;
                                                                default: return u.EntityId.Id;
                                                            }
                                                        })
                                                        .ToList();

            // Empty dimensions exist before any config is applied, so the per-axis getters have an
            // instance to read and the setters one to write into.
            Min                 = new NullableDimension();
            Max                 = new NullableDimension();
            Readability         = new NullableDimension();
            

            // Only non-null models trigger a lookup; without a manufacturer, the previous
            // StandardConfigs is kept unchanged.
            var modelSubscription = _deviceVm.WhenValueChanged(x => x.Model)
                                             .Where(x => x != null)
                                             .Subscribe(m =>
                                             {
                                                if (_deviceVm.Manufacturer != null)
                                                {
                                                        // The lookup is keyed by the model's name and the
                                                        // manufacturer's name.
                                                        StandardConfigs = modelDimensioningProxy.Call(x => x.GetModelDimensioningConfigurationsByModelNameAndManufacturer(m?.Name, _deviceVm.Manufacturer.Name))
                                                                                                .ToList();
                                                }
                                             });

            // Copies a chosen standard configuration into the editable properties. Types, units
            // and the approval number are matched by name or value against the loaded lists, so
            // each selection is the list's own instance, or null when there is no match.
            var selectedConfigSubscription = this.WhenValueChanged(x => x.ModelConfig)
                                                 .Where(x => x != null)
                                                 .Subscribe(config =>
                                                 {
                                                     // Setting DimensionerType first fires the
                                                     // subscription below, which resets SpeedUnit and
                                                     // MaxSpeed; the next lines then overwrite those with
                                                     // the configuration's values, so this order must
                                                     // stay.
                                                     DimensionerType     = DimensionerTypes.FirstOrDefault(x => x.Type == config.DimensionerType?.Type);
                                                     Unit                = Units.FirstOrDefault(x => x.Name == config.UnitOfMeasure?.Name);
                                                     SpeedUnit           = SpeedUnits.FirstOrDefault(x => x.Name == config.ConveyorSpeedUnitOfMeasure?.Name);
                                                     MaxSpeed            = config.MaxConveyorSpeed;
                                                     // ApprovalNumber becomes null when the
                                                     // configuration's number is not in the fixed list.
                                                     ApprovalNumber      = ApprovalNumberItems.FirstOrDefault(d => d == config.ApprovalNumber);

                                                     // Replacing Min, Max and Readability also announces
                                                     // their per-axis properties through the setters.
                                                     Min                 = config.MinObjectSize.ToNullableDimension();
                                                     Max                 = config.MaxObjectSize.ToNullableDimension();
                                                     Readability         = config.Readability.ToNullableDimension();
                                             });

            // Keeps the speed fields in step with the type: the two dynamic types get the first
            // speed unit and a max speed of 0, and any other type clears both to null. Type names
            // are compared case-sensitively.
            var dimensionerTypeSubscription = this.WhenValueChanged(x => x.DimensionerType)
                                              .Where(x => x != null)
                                              .Subscribe(i => 
                                              {
                                                  if ( i.Type.Equals("Dynamic Pallet") ||
                                                       i.Type.Equals("Dynamic Parcel") )
                                                  {
                                                      // Given the sort above, the first unit is ft/min
                                                      // when that unit is present.
                                                      SpeedUnit = SpeedUnits.FirstOrDefault();
                                                      MaxSpeed  = 0;
                                                  }
                                                  else
                                                  {
                                                      MaxSpeed  = null;
                                                      SpeedUnit = null;
                                                  }
                                              });

            // The three subscriptions are kept only in the inherited Disposables collection.
            Disposables.AddRange(new[] { modelSubscription, dimensionerTypeSubscription, selectedConfigSubscription });
            // Started last, after the lists, defaults and subscriptions are in place.
            StartValidationAsync();
        }

        /// <summary>
        /// Runs the first constructor, so the lists and subscriptions exist, then applies a stored
        /// device configuration over the defaults.
        /// </summary>
        public DimensioningConfigViewModel(DeviceViewModel deviceVm, IDeviceDimensioningConfiguration config) : this(deviceVm)
        {
            // Fires the dimensioner subscription, which sets speed defaults; MaxSpeed and
            // SpeedUnit are assigned after this so the stored values win.
            DimensionerType     = DimensionerTypes.FirstOrDefault(x => x.Type == config.Type);
            ApprovalNumberItems = GetApprovalNumberItems();
            // Falls back to "cm" when the stored unit name matches nothing in Units.
            Unit                = Units.FirstOrDefault(x => x.Name == config.UnitOfMeasure?.Name) ?? Units.FirstOrDefault(x => x.Name.Equals("cm", StringComparison.OrdinalIgnoreCase));
            
            MaxSpeed            = config.MaxConveyorSpeed;
            // Falls back to the first unit in the sorted speed list when the stored name matches
            // none.
            SpeedUnit           = SpeedUnits.FirstOrDefault(x => x.Name == config.ConveyorSpeedUnitOfMeasure?.Name) ?? SpeedUnits.FirstOrDefault();
            ApprovalNumber      = config.ApprovalNumber;

            Min                 = config.MinObjectSize.ToNullableDimension();
            Max                 = config.MaxObjectSize.ToNullableDimension();
            Readability         = config.Readability.ToNullableDimension();
            // The final approval number is the matching list entry, or null when the stored number
            // is not one of ApprovalNumberItems.
            ApprovalNumber      = ApprovalNumberItems.FirstOrDefault(d => d == config.ApprovalNumber);
        }

        #region Enabled Checks

        /// <summary>
        /// Uses the same two type names as the dimensioner subscription; a null type disables
        /// speed.
        /// </summary>
        public bool SpeedEnabled => DimensionerType != null &&  (DimensionerType.Type.Equals("Dynamic Pallet") || 
                                                                 DimensionerType.Type.Equals("Dynamic Parcel") ); 

        #endregion

        #region Dimensioning control element properties

        /// <summary>
        /// The standard configuration picked from StandardConfigs; a non-null value triggers
        /// copying its values into the editable properties.
        /// </summary>
        public IModelDimensioningConfiguration ModelConfig
        {
            get => _modelConfig;
            set
            {
                if (_modelConfig == value) return;
                _modelConfig = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Selected dimensioner type
        /// </summary>
        public IDimensionerType DimensionerType
        {
            get => _dimensionerType;
            set
            {
                if (_dimensionerType == value) return;
                _dimensionerType = value;
                    // SpeedEnabled depends on this value, so its change is announced as well.
                    OnPropertyChanged(nameof(SpeedEnabled));
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Unit of measure of the current configured dimensioner type
        /// </summary>
        public ILengthUnitOfMeasure Unit
        {
            get => _unit;
            set
            {
                if (_unit == value) return;
                _unit = value;
                OnPropertyChanged();
            }
        }

        public ISpeedUnitOfMeasure SpeedUnit
        {
            get => _speedUnit;
            set
            {
                if (_speedUnit == value) return;
                _speedUnit = value;
                OnPropertyChanged();
            }
        }

        public double? MaxSpeed
        {
            get => _maxSpeed;
            set
            {
                // Equals compares the nullable values, so null equals null and 0 equals 0, and
                // neither raises a notification.
                if (Equals(_maxSpeed, value)) return;
                _maxSpeed = value;
                OnPropertyChanged();
            }
        }

        public string ApprovalNumber
        {
            get => _approvalNumber;
            set
            {
                // Two nulls count as equal here, so clearing an already null value raises nothing.
                if (string.Equals(_approvalNumber, value)) return;
                _approvalNumber = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Replacing the whole dimension also announces the three per-axis properties bound to it.
        /// </summary>
        public NullableDimension Min
        {
            get => _min;
            set
            {
                if (_min == value) return;
                _min = value;
                OnPropertyChanged(nameof(MinHeight));
                OnPropertyChanged(nameof(MinWidth));
                OnPropertyChanged(nameof(MinLength));
                OnPropertyChanged();
            }
        }

        public NullableDimension Max
        {
            get => _max;
            set
            {
                if (_max == value) return;
                _max = value;
                OnPropertyChanged(nameof(MaxHeight));
                OnPropertyChanged(nameof(MaxWidth));
                OnPropertyChanged(nameof(MaxLength));
                OnPropertyChanged();
            }
        }

        public NullableDimension Readability
        {
            get => _readability;
            set
            {
                if (_readability == value) return;
                _readability = value;
                OnPropertyChanged(nameof(ReadabilityHeight));
                OnPropertyChanged(nameof(ReadabilityWidth));
                OnPropertyChanged(nameof(ReadabilityLength));
                OnPropertyChanged();
            }
        }

        // MIN
        public double? MinHeight
        {
            // The per-axis setters write into the current Min instance in place and announce only
            // that axis, not Min itself.
            get => Min.Height;
            set
            {
                if (Equals(MinHeight, value)) return;
                Min.Height = value;
                OnPropertyChanged();
            }
        }
        public double? MinWidth
        {
            get => Min.Width;
            set
            {
                if (Equals(MinWidth, value)) return;
                Min.Width = value;
                OnPropertyChanged();
            }
        }
        public double? MinLength
        {
            get => Min.Length;
            set
            {
                if (Equals(MinLength, value)) return;
                Min.Length = value;
                OnPropertyChanged();
            }
        }
        // MAX
        public double? MaxHeight
        {
            // Same in-place pattern as the Min axes, applied to the current Max instance.
            get => Max.Height;
            set
            {
                if (Equals(MaxHeight, value)) return;
                Max.Height = value;
                OnPropertyChanged();
            }
        }
        public double? MaxWidth
        {
            get => Max.Width;
            set
            {
                if (Equals(MaxWidth, value)) return;
                Max.Width = value;
                OnPropertyChanged();
            }
        }
        public double? MaxLength
        {
            get => Max.Length;
            set
            {
                if (Equals(MaxLength, value)) return;
                Max.Length = value;
                OnPropertyChanged();
            }
        }
        // Readability
        public double? ReadabilityHeight
        {
            // Same in-place pattern again, applied to the current Readability instance.
            get => Readability.Height;
            set
            {
                if (Equals(ReadabilityHeight, value)) return;
                Readability.Height = value;
                OnPropertyChanged();
            }
        }
        public double? ReadabilityWidth
        {
            get => Readability.Width;
            set
            {
                if (Equals(ReadabilityWidth, value)) return;
                Readability.Width = value;
                OnPropertyChanged();
            }
        }
        public double? ReadabilityLength
        {
            get => Readability.Length;
            set
            {
                if (Equals(ReadabilityLength, value)) return;
                Readability.Length = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Private setter: only the model subscription replaces this list.
        /// </summary>
        public IList<IModelDimensioningConfiguration> StandardConfigs
        {
            get => _standardConfigs;
            private set
            {
                if (_standardConfigs == value) return;
                _standardConfigs = value;
                OnPropertyChanged();
            }
        }

        #region Lists for dimensioning control elements

        public IList<IDimensionerType> DimensionerTypes { get; }
        public IList<ILengthUnitOfMeasure> Units { get; }
        public IList<ISpeedUnitOfMeasure> SpeedUnits { get; }

        /// <summary>
        /// Fixed choices for ApprovalNumber; the property itself still accepts any string assigned
        /// directly.
        /// </summary>
        public IList<string> ApprovalNumberItems { get; }
        /// <summary>
        /// Builds a new fixed list of selectable approval numbers on each call, with an empty first
        /// entry.
        /// </summary>
        private IList<string> GetApprovalNumberItems()
        {
            var items                   = new List<string>();

                items.Add(string.Empty);
                items.Add("N-20/3507");
                items.Add("18-021A1");
                items.Add("NMI 13/1/36 (Australia)");         // AUSTRALIA
                items.Add("AM-6214C (Canada)");

            return items;
        }

        #endregion
    }
}
