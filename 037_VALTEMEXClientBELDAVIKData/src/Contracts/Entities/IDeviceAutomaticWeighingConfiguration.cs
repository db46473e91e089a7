/*
 * Automatic weighing setup of one device, holding its type, class, lane count, conveyors per lane,
 * lane width, maximum belt speed and a bidirectional flag. It also holds units for mass, speed
 * length, speed time and length. Child configurations are kept as a single JSON string.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDeviceAutomaticWeighingConfiguration : IEntity, IEntity<IDeviceAutomaticWeighingConfiguration>
    {
        long? ServerId { get; set; }
        IDevice Device { get; set; }
        IAutomaticWeighingType AutomaticWeighingType { get; set; }
        int NumberOfLanes { get; set; }
        string ConfigurationName { get; set; }
        int WeighingConveyorsPerLanes { get; set; }
        IAutomaticWeighingClass Class { get; set; }
        IUnitOfMeasure Mass { get; set; }
        ISpeedLengthUnitOfMeasure SpeedLength { get; set; }
        ISpeedTimeUnitOfMeasure SpeedTime { get; set; }
        ILengthUnitOfMeasure Length { get; set; }
        bool DataHasChanged { get; set; }
        string ChildConfigurationsJson { get; set; }
        decimal LaneWidth { get; set; }
        decimal MaxBeltSpeed { get; set; }
        bool IsBidirectional { get; set; }
    }
}
