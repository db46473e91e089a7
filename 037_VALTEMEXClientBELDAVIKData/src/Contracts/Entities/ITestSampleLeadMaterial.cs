/*
 * Data contract for a test-sample lead material, a code and description pair that material sizes
 * point to.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TestSampleLeadMaterial entity.
    /// </summary>
    public interface ITestSampleLeadMaterial : IEntity, IEntity<ITestSampleLeadMaterial>
    {
        string Code { get; set; }
        string Description { get; set; }
    }
}
