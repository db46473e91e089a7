/*
 * Declares a localization record that combines ILocalization with a reference to the
 * ITestSampleLeadMaterial it belongs to.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TestSampleLeadMaterialLocalization entity.
    /// </summary>
    public interface ITestSampleLeadMaterialLocalization : ILocalization, IEntity, IEntity<ITestSampleLeadMaterialLocalization>
    {
        ITestSampleLeadMaterial TestSampleLeadMaterial { get; set; }
    }
}
