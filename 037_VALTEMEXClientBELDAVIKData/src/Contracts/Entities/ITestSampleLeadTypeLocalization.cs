/*
 * Declares a localization record that combines ILocalization with a reference to the
 * ITestSampleLeadType it belongs to.
 */
using VALTEMEX.Data.Core.DomainDriven;
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    /// <summary>
    /// Contract of the TestSampleLeadTypeLocalization entity.
    /// </summary>
    public interface ITestSampleLeadTypeLocalization : ILocalization, IEntity, IEntity<ITestSampleLeadTypeLocalization>
    {
        ITestSampleLeadType TestSampleLeadType { get; set; }
    }
}
