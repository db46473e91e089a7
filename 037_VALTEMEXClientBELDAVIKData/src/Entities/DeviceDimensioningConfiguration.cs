/*
 * Dimensioning configuration for one device. It holds tolerance, minimum size, maximum size and
 * readability as Dimension values measured in one length unit, an optional maximum conveyor speed
 * with its own speed unit, the dimensioner type and an approval number.
 */
namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    using VALTEMEX.Client.BELDAVIK.Data.Contracts;
    using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
    using VALTEMEX.Data.Core.DomainDriven;

    using System;

    public class DeviceDimensioningConfiguration
        : DataEntityBase<IDeviceDimensioningConfiguration>, IDeviceDimensioningConfiguration
    {
        #region Public Properties

        public virtual IDevice Device { get; set; }

        public virtual ILengthUnitOfMeasure UnitOfMeasure { get; set; }

        public virtual long? ServerId { get; set; }

        /// <summary>
        /// These four Dimension values share the length unit given in UnitOfMeasure.
        /// </summary>
        public virtual Dimension Tolerance { get; set; }

        public virtual Dimension MinObjectSize { get; set; }

        public virtual Dimension MaxObjectSize { get; set; }

        public virtual Dimension Readability { get; set; }

        /// <summary>
        /// A null value means no maximum speed is recorded; a set value is read in
        /// ConveyorSpeedUnitOfMeasure.
        /// </summary>
        public virtual Double? MaxConveyorSpeed { get; set; }

        public virtual ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure { get; set; }

        public virtual bool DataHasChanged { get; set; }

        public virtual IDimensionerType Type { get; set; }

        public virtual string ApprovalNumber { get; set; }

        #endregion
    }
}
