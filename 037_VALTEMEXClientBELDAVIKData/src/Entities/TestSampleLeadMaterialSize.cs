/*
 * One size value, kept as a string, for a test sample lead material.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TestSampleLeadMaterialSize : DataEntityBase<ITestSampleLeadMaterialSize>, ITestSampleLeadMaterialSize
    {
        public virtual string Size { get; set; }

        public virtual ITestSampleLeadMaterial TestSampleLeadMaterial { get; set; }
    }
}
