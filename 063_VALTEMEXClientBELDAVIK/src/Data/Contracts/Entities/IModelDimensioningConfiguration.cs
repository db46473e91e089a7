using VALTEMEX.Core;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Dimensioning defaults for a model, which a device-level dimensioning configuration can
    /// follow.
    /// </summary>
    public interface IModelDimensioningConfiguration : IEntity, IEntity<IModelDimensioningConfiguration>
    {
        string Name { get; set; }
        IModel Model { get; set; }

        /// <summary>
        /// Size of the camera’s field of vision, that will be covered at least partially by the minimum sized object. Without this 
        /// minimum coverage the object will not be seen by the equipment.
        /// </summary>
        Dimension Tolerance { get; set; }
        Dimension MinObjectSize { get; set; }
        Dimension MaxObjectSize { get; set; }

        /// <summary>
        /// Minimum dimension of an object outside the tolerance, which the equipment is able to dimension correctly.
        /// </summary>
        Dimension Readability { get; set; }

        ILengthUnitOfMeasure UnitOfMeasure { get; set; }
        /// <summary>
        /// Null means no maximum conveyor speed is set.
        /// </summary>
        double? MaxConveyorSpeed { get; set; }
        ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure { get; set; }
        IDimensionerType DimensionerType { get; set; }
        bool DataHasChanged { get; set; }
        string ApprovalNumber { get; set; }
    }
}
