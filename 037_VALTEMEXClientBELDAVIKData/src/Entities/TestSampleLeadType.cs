/*
 * Lookup row for a test sample lead type, a Code and a Description.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities;

namespace VALTEMEX.Client.BELDAVIK.Data.Entities
{
    public class TestSampleLeadType : DataEntityBase<ITestSampleLeadType>, ITestSampleLeadType
    {
        #region Properties

        public virtual string Code { get; set; }

        public virtual string Description { get; set; }

        #endregion
    }
}
