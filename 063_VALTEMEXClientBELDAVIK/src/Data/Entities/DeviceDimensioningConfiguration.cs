/*
 * Holds a device's dimensioning settings: four Dimension values, a length unit, an optional
 * conveyor speed with its own unit, a dimensioner type and a change flag. It matches
 * ModelDimensioningConfiguration member for member, except that it has Device and ServerId where
 * that class has Model and Name.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class DeviceDimensioningConfiguration : DataEntityBase<IDeviceDimensioningConfiguration>, IDeviceDimensioningConfiguration
    {
        #region Implementation of IDeviceDimensioningConfiguration

        public virtual IDevice Device
        {
            get;
            set;
        }

        /// <summary>
        /// A single length unit for the whole configuration; the class itself does no conversion of
        /// the Dimension values.
        /// </summary>
        public virtual ILengthUnitOfMeasure UnitOfMeasure
        {
            get;
            set;
        }

        public virtual long? ServerId
        {
            get;
            set;
        }

        public virtual Dimension Tolerance
        {
            get;
            set;
        }

        public virtual Dimension MinObjectSize
        {
            get;
            set;
        }

        public virtual Dimension MaxObjectSize
        {
            get;
            set;
        }

        public virtual Dimension Readability
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so the speed may be absent; it is kept apart from ConveyorSpeedUnitOfMeasure
        /// and never converted here.
        /// </summary>
        public virtual double? MaxConveyorSpeed
        {
            get;
            set;
        }

        public virtual ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure
        {
            get;
            set;
        }

        /// <summary>
        /// Plain flag that no code in this class sets.
        /// </summary>
        public virtual bool DataHasChanged
        {
            get;
            set;
        }

        public virtual IDimensionerType Type
        {
            get;
            set;
        }

        #endregion
    }
}
