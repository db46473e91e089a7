/*
 * Dimensioning setup of one device. Tolerance, minimum and maximum object size and readability are
 * Dimension values sharing one length unit, and a dimensioner type and an approval number complete
 * it.
 */
using VALTEMEX.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IDeviceDimensioningConfiguration : IEntity, IEntity<IDeviceDimensioningConfiguration>
    {
        long? ServerId { get; set; }
        IDevice Device { get; set; }
        Dimension Tolerance { get; set; }
        Dimension MinObjectSize { get; set; }
        Dimension MaxObjectSize { get; set; }
        Dimension Readability { get; set; }
        ILengthUnitOfMeasure UnitOfMeasure { get; set; }
        /// <summary>
        /// Nullable double with its own speed unit, so the conveyor speed may be left unset.
        /// </summary>
        double? MaxConveyorSpeed { get; set; }
        ISpeedUnitOfMeasure  ConveyorSpeedUnitOfMeasure { get; set; }
        bool DataHasChanged { get; set; }
        IDimensionerType Type { get; set; }
        string ApprovalNumber { get; set; }
    }
}
