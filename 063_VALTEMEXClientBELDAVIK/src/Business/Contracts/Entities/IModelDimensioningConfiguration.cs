/*
 * Contract for a named, model-level dimensioning configuration with the same size and conveyor
 * fields as the per-device one, plus a reference to an IDimensionerType entity.
 */
using System;
using VALTEMEX.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Refers to its model as an IModel object; Tolerance, the object size limits and Readability
    /// are Dimension values, and MaxConveyorSpeed may be null.
    /// </summary>
    public interface IModelDimensioningConfiguration : IEntity<IModelDimensioningConfiguration>
    {
        // Name
        string Name { get; set; }

        // Model
        IModel Model { get; set; }

        // Tolerance
        Dimension Tolerance { get; set; }

        // MinObjectSize
        Dimension MinObjectSize { get; set; }

        // MaxObjectSize
        Dimension MaxObjectSize { get; set; }

        // Readability
        Dimension Readability { get; set; }

        // UnitOfMeasure
        ILengthUnitOfMeasure UnitOfMeasure { get; set; }

        // MaxConveyorSpeed
        Nullable<double> MaxConveyorSpeed { get; set; }

        // ConveyorSpeedUnitOfMeasure
        ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure { get; set; }

        // DimensionerType
        IDimensionerType DimensionerType { get; set; }

    }
}
