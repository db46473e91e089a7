/*
 * Internal unit of measure for sensitivity drift, known only by its Name; Validate reports every
 * instance as valid without checking the name.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class SensitivityDriftUnitOfMeasure : EntityBase<ISensitivityDriftUnitOfMeasure>, ISensitivityDriftUnitOfMeasure
    {
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }

        public string Name { get; set; }
    }
}
