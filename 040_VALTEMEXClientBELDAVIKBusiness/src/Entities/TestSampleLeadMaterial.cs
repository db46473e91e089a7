/*
 * Internal entity describing a test sample lead material by code and description. Validation
 * always succeeds.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class TestSampleLeadMaterial : EntityBase<ITestSampleLeadMaterial>, ITestSampleLeadMaterial
    {
        public string Code { get; set; }
        public string Description { get; set; }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
