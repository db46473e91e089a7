/*
 * Contract for a per-device dimensioning configuration: size tolerance and limits as Dimension
 * values next to one length unit, plus an optional maximum conveyor speed with its own speed unit.
 */
using System;
using VALTEMEX.Core;
using System.ServiceModel;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    /// <summary>
    /// Refers to its device by the raw DeviceId number, not by an IDevice reference as the barcode
    /// configuration does.
    /// </summary>
    public interface IDeviceDimensioningConfiguration : IEntity<IDeviceDimensioningConfiguration>
    {
        // ServerId
        Nullable<long> ServerId { get; set; }

        // DeviceId
        long DeviceId { get; set; }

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

        /// <summary>
        /// A plain string, whereas the model-level configuration refers to an IDimensionerType
        /// entity.
        /// </summary>
        string Type { get; set; }
    }
}
