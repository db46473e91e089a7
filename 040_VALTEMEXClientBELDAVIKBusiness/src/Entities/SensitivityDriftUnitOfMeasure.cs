/*
 * Internal entity that names one sensitivity drift unit of measure. Validate reports every
 * instance as valid.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class SensitivityDriftUnitOfMeasure : EntityBase<ISensitivityDriftUnitOfMeasure>, ISensitivityDriftUnitOfMeasure
    {
       
        public string Name { get; set; }
        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
