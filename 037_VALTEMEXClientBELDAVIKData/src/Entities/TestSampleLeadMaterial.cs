/*
 * Lookup row for a test sample lead material, a Code and a Description.
 */
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;
using VALTEMEX.Data.Core.DomainDriven;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TestSampleLeadMaterial : DataEntityBase<ITestSampleLeadMaterial>, ITestSampleLeadMaterial
    {
        #region Properties

        public virtual string Code{ get; set; }

        public virtual string Description{ get; set; }

        #endregion
    }
}
