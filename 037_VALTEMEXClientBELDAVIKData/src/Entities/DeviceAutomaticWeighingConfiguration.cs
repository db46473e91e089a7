namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using System;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

    /// <summary>
    /// Configuration of one automatic weighing device. It records the weighing type and class, the
    /// lane layout, the lane width and maximum belt speed, whether the device is bidirectional, and
    /// the units for mass, speed and length.
    /// </summary>
    public class DeviceAutomaticWeighingConfiguration : DataEntityBase<IDeviceAutomaticWeighingConfiguration>,
        IDeviceAutomaticWeighingConfiguration
    {
        #region Public Properties

        /// <summary>
        /// This is the server id, which stays null until the server has assigned one.
        /// </summary>
        public virtual long? ServerId { get; set; }

        public virtual IDevice Device { get; set; }

        public virtual IAutomaticWeighingType AutomaticWeighingType { get; set; }

        public virtual int NumberOfLanes { get; set; }

        public virtual String ConfigurationName { get; set; }

        public virtual int WeighingConveyorsPerLanes { get; set; }

        public virtual IAutomaticWeighingClass Class { get; set; }

        public virtual IUnitOfMeasure Mass { get; set; }

        public virtual ISpeedLengthUnitOfMeasure SpeedLength { get; set; }

        public virtual ISpeedTimeUnitOfMeasure SpeedTime { get; set; }

        public virtual ILengthUnitOfMeasure Length { get; set; }

        /// <summary>
        /// This flag is only stored here; nothing in this class sets it.
        /// </summary>
        public virtual bool DataHasChanged { get; set; }

        /// <summary>
        /// Child configurations are kept as one string, and this entity does not parse it.
        /// </summary>
        public virtual String ChildConfigurationsJson { get; set; }

        /// <summary>
        /// The lane width and maximum belt speed are non-nullable decimals, so they default to 0
        /// when unset.
        /// </summary>
        public virtual Decimal LaneWidth { get; set; }

        public virtual Decimal MaxBeltSpeed { get; set; }

        public virtual Boolean IsBidirectional { get; set; }

        #endregion
    }
}
