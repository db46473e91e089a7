using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TestSampleLeadMaterialLocalization entity, written from the members of Entities/TestSampleLeadMaterialLocalization.cs.
    /// </summary>
    public interface ITestSampleLeadMaterialLocalization : ILocalization, IEntity, IEntity<ITestSampleLeadMaterialLocalization>
    {
        ITestSampleLeadMaterial TestSampleLeadMaterial { get; set; }
    }
}
