/*
 * Per-model dimensioning setup. It holds tolerance, minimum and maximum object size and
 * readability as Dimension values, all with one shared length unit. It also has an optional
 * maximum conveyor speed with its own speed unit, the dimensioner type and an approval number.
 */
using System;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class ModelDimensioningConfiguration : DataEntityBase<IModelDimensioningConfiguration>, IModelDimensioningConfiguration
    {
        #region Properties

        public virtual string Name { get; set; }

        public virtual IModel Model
        {
            get;
            set;
        }

        /// <summary>
        /// The four Dimension members share the single UnitOfMeasure below; there is no per-member
        /// unit.
        /// </summary>
        public virtual Dimension Tolerance { get; set; }

        public virtual Dimension MinObjectSize { get; set; }

        public virtual Dimension MaxObjectSize { get; set; }

        public virtual Dimension Readability { get; set; }

        public virtual ILengthUnitOfMeasure UnitOfMeasure { get; set; }

        /// <summary>
        /// Nullable, so the speed can stay unset rather than 0; its unit is
        /// ConveyorSpeedUnitOfMeasure.
        /// </summary>
        public virtual Nullable<double> MaxConveyorSpeed { get; set; }

        public virtual ISpeedUnitOfMeasure ConveyorSpeedUnitOfMeasure { get; set; }

        public virtual IDimensionerType DimensionerType { get; set; }

        public virtual string ApprovalNumber { get; set; }

        #endregion

        #region Hide Not implemented properties or parts of the Complex Property (not possible to hide it with Fluent NHibernate)
        public virtual bool DataHasChanged { get; set; }
        #endregion
    }
}
