/*
 * Internal entity giving one available size for a test sample lead material. It links the size
 * text to its material, and Validate accepts every instance.
 */
using VALTEMEX.Business.Core;
using VALTEMEX.Client.BELDAVIK.Business.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Business.Entities
{
    internal class TestSampleLeadMaterialSize : EntityBase<ITestSampleLeadMaterialSize>, ITestSampleLeadMaterialSize
    {
        public string Size { get; set; }
        public ITestSampleLeadMaterial TestSampleLeadMaterial { get; set; }

        public override ValidationResult Validate()
        {
            return new ValidationResult { IsValid = true };
        }
    }
}
