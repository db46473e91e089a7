/*
 * Stores the automatic weighing setup of one device: its weighing type and class, lane count,
 * conveyors per lane, units for mass, speed length, speed time and length, a name, belt speed,
 * lane width, a bidirectional flag and a JSON string of child configurations. Each of these
 * thirteen settings keeps a private field and is written through DataChangeCheck with that field
 * passed by reference, so the base class handles every change. ServerId and DeviceId are
 * auto-properties and take no part in that handling. No value is parsed, converted between units
 * or range-checked here.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Represents the automatic weighing configuration of a device in the application.
    /// </summary>
    public class DeviceAutomaticWeighingConfiguration : DataChangedEntityBase<IDeviceAutomaticWeighingConfiguration>, IDeviceAutomaticWeighingConfiguration
    {
        /// <summary>
        /// Backing fields for the change-checked settings. Assigning them directly instead of
        /// through the properties skips DataChangeCheck.
        /// </summary>
        private IAutomaticWeighingType _automaticWeighingType;
        private int _numberOfLanes;
        private int _weighingConveyorsPerLanes;
        private IAutomaticWeighingClass _class;
        private IUnitOfMeasure _mass;
        private ISpeedLengthUnitOfMeasure _speedLength;
        private ISpeedTimeUnitOfMeasure _speedTime;
        private ILengthUnitOfMeasure _length;
        /// <summary>
        /// Kept as a raw string. This class never deserializes or inspects it, so whatever text is
        /// set is stored as given.
        /// </summary>
        private string _childConfigurationsJson;
        private string _configurationName;
        private decimal _maxBeltSpeed;
        private decimal _laneWidth;
        private bool _isBidirectional;

        #region IDeviceAutomaticWeighingConfiguration Members

        /// <inheritdoc/>
        public long? ServerId { get; set; }

        /// <inheritdoc/>
        public long DeviceId { get; set; }

        /// <inheritdoc/>
        public IAutomaticWeighingType AutomaticWeighingType
        {
            get => _automaticWeighingType;
            set => DataChangeCheck(ref _automaticWeighingType, value);
        }

        /// <inheritdoc/>
        public int NumberOfLanes
        {
            get => _numberOfLanes;
            // No bound is applied, so zero or a negative lane count goes to DataChangeCheck
            // unchanged.
            set => DataChangeCheck(ref _numberOfLanes, value);
        }

        /// <inheritdoc/>
        public int WeighingConveyorsPerLanes
        {
            get => _weighingConveyorsPerLanes;
            set => DataChangeCheck(ref _weighingConveyorsPerLanes, value);
        }

        /// <inheritdoc/>
        public IAutomaticWeighingClass Class
        {
            get => _class;
            set => DataChangeCheck(ref _class, value);
        }

        /// <inheritdoc/>
        public IUnitOfMeasure Mass
        {
            get => _mass;
            set => DataChangeCheck(ref _mass, value);
        }

        /// <inheritdoc/>
        public ISpeedLengthUnitOfMeasure SpeedLength
        {
            get => _speedLength;
            set => DataChangeCheck(ref _speedLength, value);
        }

        /// <inheritdoc/>
        public ISpeedTimeUnitOfMeasure SpeedTime
        {
            get => _speedTime;
            set => DataChangeCheck(ref _speedTime, value);
        }

        /// <inheritdoc/>
        public ILengthUnitOfMeasure Length
        {
            get => _length;
            set => DataChangeCheck(ref _length, value);
        }

        /// <inheritdoc/>
        public string ChildConfigurationsJson
        {
            get => _childConfigurationsJson;
            set => DataChangeCheck(ref _childConfigurationsJson, value);
        }

        /// <inheritdoc/>
        public string ConfigurationName
        {
            get => _configurationName;
            set => DataChangeCheck(ref _configurationName, value);
        }

        /// <inheritdoc/>
        public decimal MaxBeltSpeed
        {
            get => _maxBeltSpeed;
            // Stored as a bare decimal. This class does not apply the SpeedLength or SpeedTime
            // unit properties to it or convert it in any way.
            set => DataChangeCheck(ref _maxBeltSpeed, value);
        }

        /// <inheritdoc/>
        public decimal LaneWidth
        {
            get => _laneWidth;
            set => DataChangeCheck(ref _laneWidth, value);
        }

        /// <inheritdoc/>
        public bool IsBidirectional
        {
            get => _isBidirectional;
            set => DataChangeCheck(ref _isBidirectional, value);
        }
        #endregion

        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Always valid, so a configuration with no weighing type, zero lanes or an empty name
            // passes.
            return new ValidationResult { IsValid = true };
        }

        #endregion
    }
}
