/*
 * Records a capability value per service provider and weight class: a provider string, an
 * equipment class reference and two decimals, Coefficient and Maximum, all plain auto-properties.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BestMeasurementCapability : EntityBase<IBestMeasurementCapability>, IBestMeasurementCapability
    {
        #region IValidate members

        /// <inheritdoc/>
        public override ValidationResult Validate()
        {
            // Returns valid for every instance, so a null WeightClass or a zero or negative
            // Coefficient or Maximum is accepted.
            return new ValidationResult { IsValid = true };
        }

        #endregion IValidate members

        #region IBestMeasurementCapability Members

        /// <inheritdoc/>
        public string ServiceProvider { get; set; }

        /// <inheritdoc/>
        public IEquipmentClass WeightClass { get; set; }

        /// <inheritdoc/>
        public decimal Coefficient { get; set; }

        /// <inheritdoc/>
        public decimal Maximum { get; set; }

        #endregion IBestMeasurementCapability Members
    }
}
