using System;
using VALTEMEX.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Dimensioning setup for a single device, with the same sizing fields as the model-level
    /// dimensioning configuration.
    /// </summary>
    public interface IDeviceDimensioningConfiguration : IEntity<IDeviceDimensioningConfiguration>
    {
        long? ServerId { get; set; }
        IDevice Device { get; set; }

        /// <summary>
        /// Size of the camera’s field of vision, that will be covered at least partially by the minimum sized object. Without this 
        /// minimum coverage the object will not be seen by the equipment.
        /// </summary>
        Dimension Tolerance { get; set; }
        /// <summary>
        /// The object size limits and readability are measured in UnitOfMeasure, while conveyor
        /// speed has its own unit.
        /// </summary>
        Dimension MinObjectSize { get; set; }
        Dimension MaxObjectSize { get; set; }

        /// <summary>
        /// Minimum dimension of an object outside the tolerance, which the equipment is able to dimension correctly.
        /// </summary>
        Dimension Readability { get; set; }

        ILengthUnitOfMeasure UnitOfMeasure { get; set; }
        /// <summary>
        /// Null means no maximum conveyor speed has been given.
        /// </summary>
        double? MaxConveyorSpeed { get; set; }
        ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure { get; set; }
        bool DataHasChanged { get; set; }
        IDimensionerType Type { get; set; }
    }
}
