/*
 * Associates a service provider and an equipment weight class with two decimal figures,
 * Coefficient and Maximum. No relation between them is computed here, and Validate returns valid
 * even when Maximum is zero or negative.
 */
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;
using VALTEMEX.Business.Core;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class BestMeasurementCapability : EntityBase<IBestMeasurementCapability>, IBestMeasurementCapability
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult
            {
                IsValid = true,
            };
        }

        #region IBestMeasurementCapability Members

        public string ServiceProvider { get; set; }

        public IEquipmentClass WeightClass { get; set; }

        public decimal Coefficient { get; set; }

        public decimal Maximum { get; set; }
        #endregion
    }
}
