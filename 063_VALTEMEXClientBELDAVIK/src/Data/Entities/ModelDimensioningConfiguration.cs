/*
 * Holds a model's dimensioning settings: four Dimension values, a length unit, an optional
 * conveyor speed with its own unit, a dimensioner type and a change flag. It mirrors
 * DeviceDimensioningConfiguration, with Model and Name in place of Device and ServerId, and keeps
 * no logic.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelDimensioningConfiguration : DataEntityBase<IModelDimensioningConfiguration>, IModelDimensioningConfiguration
    {
        #region Implementation of IModelDimensioningConfiguration

        public virtual string Name
        {
            get;
            set;
        }

        public virtual IModel Model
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

        public virtual ILengthUnitOfMeasure UnitOfMeasure
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so the speed may be absent; its unit is held separately in
        /// ConveyorSpeedUnitOfMeasure and never applied here.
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

        public virtual IDimensionerType DimensionerType
        {
            get;
            set;
        }

        /// <summary>
        /// Plain flag; callers must set it themselves when they change any setting.
        /// </summary>
        public virtual bool DataHasChanged
        {
            get;
            set;
        }

        #endregion
    }
}
