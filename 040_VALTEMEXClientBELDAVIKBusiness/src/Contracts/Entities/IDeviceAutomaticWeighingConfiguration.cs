namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Automatic weighing configuration interface.
    /// </summary>
    public interface IDeviceAutomaticWeighingConfiguration : IEntity<IDeviceAutomaticWeighingConfiguration>
    {
        /// <summary>
        /// Nullable: null means the configuration has no server-side id yet.
        /// </summary>
        long? ServerId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets ID of a device that this configuration belongs to.
        /// </summary>
        long DeviceId
        {
            // A plain id, not a navigation to IDevice, so it is always non-null and must match an
            // existing device's id.
            get; set;
        }

        /// <summary>
        /// Gets or sets type entity.
        /// </summary>
        IAutomaticWeighingType AutomaticWeighingType
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets count of lanes.
        /// </summary>
        int NumberOfLanes
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets count of weighing conveyors.
        /// </summary>
        int WeighingConveyorsPerLanes
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets type class entity.
        /// </summary>
        IAutomaticWeighingClass Class
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets unit of mass measure.
        /// </summary>
        IUnitOfMeasure Mass
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets unit of SpeedLength.
        /// </summary>
        ISpeedLengthUnitOfMeasure SpeedLength
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets unit of SpeedTime.
        /// </summary>
        ISpeedTimeUnitOfMeasure SpeedTime
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets unit of LengthUnfOfMeasure.
        /// </summary>
        ILengthUnitOfMeasure Length
        {
            get; set;
        }

        /// <summary>
        /// Child configurations kept as serialized JSON text; callers own parsing and writing it.
        /// </summary>
        string ChildConfigurationsJson
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets configuration name
        /// </summary>
        string ConfigurationName { get; set; }

        /// <summary>
        /// Gets or sets max belt speed.
        /// </summary>
        decimal MaxBeltSpeed
        {
            // Unit comes from SpeedLength and SpeedTime, not from the value itself.
            get; set;
        }

        /// <summary>
        /// Gets or sets lane width.
        /// </summary>
        decimal LaneWidth
        {
            // Interpreted in the Length unit set above.
            get; set;
        }

        /// <summary>
        /// Gets or sets configuration to BiDirectionl.
        /// </summary>
        bool IsBidirectional
        {
            get; set;
        }
    }
}
