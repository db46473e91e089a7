/*
 * Holds the sensitivity settings for one weighing configuration: reference weight, drift with its
 * own unit of measure, tolerance, a weight class string and an optional method number.
 */
using System.Diagnostics.Contracts;
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    /// <summary>
    /// Business entity behind ISensitivity; Validate accepts every instance.
    /// </summary>
    internal class Sensitivity : EntityBase<ISensitivity>, ISensitivity
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Nothing is checked, so a null Configuration or a zero tolerance passes.
            return new ValidationResult() { IsValid = true };
        }

        #endregion IValidate members

        #region ISensitivity Members

        public IModelWeighingConfiguration Configuration { get; set; }
        public decimal ReferenceWeight { get; set; }
        public decimal SensitivityDrift { get; set; }
        public decimal Tolerance { get; set; }
        public string WeightClass { get; set; }
        /// <summary>
        /// Drift has its own unit property, apart from the configuration's unit of measure.
        /// </summary>
        public ISensitivityDriftUnitOfMeasure SensitivityDriftUnitOfMeasure { get; set; }
        /// <summary>
        /// Nullable, so it may stay unset.
        /// </summary>
        public int? SensMethode { get; set; }

        #endregion ISensitivity Members
    }
}
