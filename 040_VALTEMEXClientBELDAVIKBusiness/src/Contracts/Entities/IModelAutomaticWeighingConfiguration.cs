namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;

    /// <summary>
    /// Automatic weighing configuration interface.
    /// </summary>
    public interface IModelAutomaticWeighingConfiguration : IEntity<IModelAutomaticWeighingConfiguration>
    {
        /// <summary>
        /// Name of this configuration.
        /// </summary>
        string Name
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets instrument.
        /// </summary>
        IModel Model
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets type entity.
        /// </summary>
        IAutomaticWeighingType AutomaticWeighingType
        {
            get; set;
        }

        int NumberOfLanes
        {
            get; set;
        }

        /// <summary>
        /// Nullable int, unlike the long? server ids on the device configurations.
        /// </summary>
        int? ServerId
        {
            get; set;
        }

        int WeighingConveyorsPerLanes
        {
            get; set;
        }

        IAutomaticWeighingClass Class
        {
            get; set;
        }

        IUnitOfMeasure Mass
        {
            get; set;
        }

        ISpeedLengthUnitOfMeasure SpeedLength
        {
            get; set;
        }

        ISpeedTimeUnitOfMeasure SpeedTime
        {
            get; set;
        }

        ILengthUnitOfMeasure Length
        {
            get; set;
        }

        /// <summary>
        /// Child configurations as serialized JSON text; callers own parsing and writing it.
        /// </summary>
        string ChildConfigurationsJson
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets max belt speed.
        /// </summary>
        decimal MaxBeltSpeed
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets lane width.
        /// </summary>
        decimal LaneWidth
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets configuration to BiDirectional.
        /// </summary>
        bool IsBidirectional
        {
            get; set;
        }
    }
}
