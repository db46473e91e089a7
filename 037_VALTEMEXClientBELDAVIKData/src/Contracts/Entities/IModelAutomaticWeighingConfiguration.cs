/*
 * Declares the automatic weighing configuration of a model: its type, class and lane layout, the
 * units for mass, speed and length, lane width and belt speed, and nested child configurations.
 */
using System;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the ModelAutomaticWeighingConfiguration entity.
    /// </summary>
    public interface IModelAutomaticWeighingConfiguration : IEntity, IEntity<IModelAutomaticWeighingConfiguration>
    {
        IModel Model { get; set; }
        IAutomaticWeighingType AutomaticWeighingType { get; set; }
        int NumberOfLanes { get; set; }
        /// <summary>
        /// Nullable, so a configuration can exist without a server id.
        /// </summary>
        Nullable<int> ServerId { get; set; }
        int WeighingConveyorsPerLanes { get; set; }
        IAutomaticWeighingClass Class { get; set; }
        IUnitOfMeasure Mass { get; set; }
        ISpeedLengthUnitOfMeasure SpeedLength { get; set; }
        ISpeedTimeUnitOfMeasure SpeedTime { get; set; }
        ILengthUnitOfMeasure Length { get; set; }
        bool DataHasChanged { get; set; }
        /// <summary>
        /// Child configurations are held as serialized JSON text, not as typed entities.
        /// </summary>
        string ChildConfigurationsJson { get; set; }
        string Name { get; set; }
        decimal LaneWidth { get; set; }
        decimal MaxBeltSpeed { get; set; }
        bool IsBidirectional { get; set; }
    }
}
