/*
 * A plain property bag for one temperature setting linked to a model weighing configuration; the
 * order, time interval, target and tolerances are whole numbers (long) read in the unit given by
 * UnitOfMeasure.
 */
using System;
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind ITemperature; Validate accepts every instance.
    /// </summary>
    internal class Temperature : EntityBase<ITemperature>, ITemperature
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // No property is checked here, so a null Configuration or UnitOfMeasure, or a negative
            // tolerance, still passes validation.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region ITemperature Members

        public IModelWeighingConfiguration Configuration { get; set; }
        public long Order { get; set; }
        public long TimeInterval { get; set; }
        public long TargetTemp { get; set; }
        /// <summary>
        /// Above and below are kept as two separate values, so the band around TargetTemp need not
        /// be symmetric.
        /// </summary>
        public long ToleranceAbove { get; set; }
        public long ToleranceBelow { get; set; }
        public ITemperatureUnitOfMeasure UnitOfMeasure { get; set; }

        #endregion ITemperature Members
    }
}
