/*
 * Localized data for one contract coverage, linked back to it through ContractCoverage.
 */
using VALTEMEX.Core;

namespace VALTEMEX.Client.BELDAVIK.Data.Contracts.Entities
{
    public interface IContractCoverageLocalization :ILocalization, IEntity, IEntity<IContractCoverageLocalization>
    {
        IContractCoverage ContractCoverage { get; set; }
    }
}
