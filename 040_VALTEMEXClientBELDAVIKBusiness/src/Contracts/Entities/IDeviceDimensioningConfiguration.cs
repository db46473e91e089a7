namespace VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities
{
    using VALTEMEX.Core;
    using VALTEMEX.Data.Core.DomainDriven;

    /// <summary>
    /// Dimensioning configuration interface.
    /// </summary>
    public interface IDeviceDimensioningConfiguration : IEntity<IDeviceDimensioningConfiguration>
    {
        /// <summary>
        /// Nullable: null until the configuration has a server-side id.
        /// </summary>
        long? ServerId
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets deviceID.
        /// </summary>
        long DeviceId
        {
            // Raw id rather than an IDevice reference, unlike the barcode and weighing
            // configurations.
            get; set;
        }

        /// <summary>
        /// Gets or sets tolerance.
        /// </summary>
        Dimension Tolerance
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets min bject size.
        /// </summary>
        Dimension MinObjectSize
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets max object size.
        /// </summary>
        Dimension MaxObjectSize
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets readability.
        /// </summary>
        Dimension Readability
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets length unit.
        /// </summary>
        ILengthUnitOfMeasure UnitOfMeasure
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets maximum conveyor speed.
        /// </summary>
        double? MaxConveyorSpeed
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets unit of speed.
        /// </summary>
        ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets dimensioner type.
        /// </summary>
        string Type
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets approval number.
        /// </summary>
        string ApprovalNumber
        {
            get; set;
        }
    }
}
