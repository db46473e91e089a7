/*
 * Data contract for one size of a test-sample lead material; each size row names its parent
 * material.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TestSampleLeadMaterialSize entity.
    /// </summary>
    public interface ITestSampleLeadMaterialSize : IEntity, IEntity<ITestSampleLeadMaterialSize>
    {
        string Size { get; set; }
        ITestSampleLeadMaterial TestSampleLeadMaterial { get; set; }
    }
}
